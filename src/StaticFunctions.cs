/*
 * Public wrappers for UI events: load a scene by name or reload the active one, pause via
 * Time.timeScale 0, resume at 1, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StaticFunctions : MonoBehaviour
{
    public void PlayScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
