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
        // Reloads the current scene by name, resetting all scene state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void PauseGame()
    {
    }

    public void ResumeGame()
    {
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
