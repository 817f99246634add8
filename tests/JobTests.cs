/*
 * These xUnit tests drive the level from example/Program.cs through Play lines and check the
 * player, camera, background, arrow sequence, UI texts and scene through Program's static fields.
 * The static constructor hooks Build once, and each test's constructor reloads "Game", which
 * clears the engine and builds a fresh level. Time.time is not reset by a reload, so each test
 * compares against values it reads after it starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;

// One test a job of ../shared/jobs.md, through the level that example/Program.cs builds and its input lines.
public class JobTests
{
    /// <summary>
    /// This is hooked once for the type, not in each instance, because a second handler would build
    /// the level twice on every load.
    /// </summary>
    static JobTests() => SceneManager.sceneLoaded += Build;

    public JobTests()
    {
        // LoadScene leaves Time.timeScale alone, and a pause can leave it below 1 at the end of a
        // test.
        Time.timeScale = 1;
        SceneManager.LoadScene("Game");
    }

    static PlayerController Controller => player.GetComponent<PlayerController>();
    static Vector3 Position => player.transform.position;
    static Vector2 Velocity => player.GetComponent<Rigidbody2D>().velocity;
    static int AnimState => player.GetComponent<Animator>().GetInteger("AnimState");

    /// <summary>
    /// Maps the arrow prototype names to the KeyCode words that Play accepts.
    /// </summary>
    static readonly Dictionary<string, string> Keys = new Dictionary<string, string>
    {
        ["ArrowUp"] = "UpArrow", ["ArrowLeft"] = "LeftArrow", ["ArrowRight"] = "RightArrow", ["ArrowBottom"] = "DownArrow",
    };

    [Fact]
    public void Walk()
    {
        // Sixty frames of 0.02 s, 1.2 s in all, give the player time to fall from y 3 onto the
        // ground before it walks.
        Play("*60");
        Play("A *5");
        Assert.Equal((-5f, -1f, 1), (Velocity.x, player.transform.localScale.x, AnimState));
        Play("D *5");
        Assert.Equal((5f, 1f, 1), (Velocity.x, player.transform.localScale.x, AnimState));
        Play("");
        Assert.Equal((0f, 0), (Velocity.x, AnimState));
    }

    [Fact]
    public void JumpLandFall()
    {
        Box("Ground", 0, -0.5f, 2, 1, false, "Ground");
        // On the first frame the player is still in the air at y 3, so Space is expected to leave
        // it falling rather than jumping.
        Play("Space");
        Assert.True(Velocity.y < 0);
        bool fell = false;
        for (int i = 0; i < 100 && !Controller.isGrounding; i++)
        {
            Play("");
            fell |= AnimState == 3;
        }
        Assert.True(fell);
        Assert.True(Controller.isGrounding);
        Play("*10");
        Play("Space");
        Assert.True(Velocity.y > 0);
        Play("*10");
        Assert.False(Controller.isGrounding);
        Play("*60");
        Assert.True(Controller.isGrounding);
        // At rest the centre is at the ground top, 0, plus half the capsule's height of 2.
        Assert.Equal(1f, Position.y, 3);
        Play("D *15");
        Play("D Space");
        Assert.True(Velocity.y > 0);
    }

    [Fact]
    public void Swim()
    {
        // Moving right at speed 5 for 1.2 s carries the player about 6 units, into the water at x
        // 6 to 12.
        Play("D *60");
        Assert.True(Controller.isSwimming);
        Assert.Equal(2, AnimState);
        Assert.NotEqual(0, Splashes());
        Play("*55");
        Assert.Equal(0, Splashes());
        Play("D *80");
        Assert.False(Controller.isSwimming);
    }

    [Fact]
    public void CameraFollowsInBounds()
    {
        Play("*60");
        var view = camera.transform;
        Assert.Equal((Position.x, Position.y, -10f), (view.position.x, view.position.y, view.position.z));
        Play("A *40");
        float left = Object.FindObjectsOfType<CameraBounds>()[0].boxCollider.bounds.min.x;
        // The left bound is -10, so the expected camera x is -10 + 8.889 ≈ -1.111.
        Assert.Equal(left + 5f * 1920 / 1080, view.position.x, 3);
        Assert.Equal(Position.y, view.position.y);
    }

    [Fact]
    public void BackgroundScrolls()
    {
        var scrolling = background.GetComponent<ScrollingBackground>();
        float x = scrolling.transform.position.x;
        Play("");
        Assert.Equal(x - scrolling.speed, scrolling.transform.position.x, 4);
        for (int i = 0; i < 1000 && scrolling.transform.position.x >= -43.43757f; i++)
            Play("");
        Play("");
        Assert.Equal(10.17f, scrolling.transform.position.x);
    }

    /// <summary>
    /// Before each press this checks the running score, then presses either the right key or a
    /// wrong one (Up, or Down when Up is right). The empty frame that follows releases the key, so
    /// the next press counts as newly pressed.
    /// </summary>
    static void Answer(string[] shown, bool right)
    {
        for (int i = 0; i < shown.Length; i++)
        {
            Assert.Equal($"Acertos: {(right ? i : 0)} Erros: {(right ? 0 : i)}", manager.acertosText.text + " " + manager.errosText.text);
            Play(Keys[right ? shown[i] : shown[i] == "ArrowUp" ? "ArrowBottom" : "ArrowUp"]);
            Play("");
        }
    }

    [Fact]
    public void ArrowSequence()
    {
        // Thirty frames to the right bring the player to the sequence trigger at x 2.5 to 3.5.
        Play("D *30");
        Assert.False(Controller.enabled);
        Assert.Empty(Object.FindObjectsOfType<TriggerSequence>());
        var shown = Arrows();
        Assert.Single(shown);
        Play("UpArrow");
        Play("*62");
        Assert.Empty(Arrows());
        Assert.True(Controller.enabled);
        Answer(shown, true);
        for (int level = 2; level <= 4; level++)
        {
            shown = Arrows();
            Assert.Equal(level, shown.Length);
            // At level n the wait is 60n + 2 frames, so 62 frames at level 1 and 242 at level 4.
            Play($"*{60 * level + 2}");
            Answer(shown, level < 4);
        }
        Assert.Equal("Erros: 4", manager.errosText.text);
        Assert.True(manager.panel.activeSelf);
        Play("RestartScene");
        Play("D *30");
        shown = Arrows();
        Play("*62");
        Answer(shown, false);
        Assert.Single(Arrows());
    }

    [Fact]
    public void PlayAndRestartScene()
    {
        Play("D *30");
        Play("RestartScene");
        Play("");
        Assert.Equal(0f, Position.x);
        Assert.True(Controller.enabled);
        Assert.Empty(Arrows());
        Assert.Equal("Acertos: 0", manager.acertosText.text);
        Play("PlayScene Other");
        Assert.Equal("Other", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseAndResume()
    {
        Play("*60");
        Play("PauseGame");
        var (x, time) = (Position.x, Time.time);
        Play("D *10");
        // Frame advances Time.time by step × timeScale, so while paused both it and the position
        // stay the same.
        Assert.Equal((x, time), (Position.x, Time.time));
        Play("ResumeGame");
        Play("D *10");
        Assert.True(Position.x > x);
    }

    [Fact]
    public void Quit()
    {
        Play("QuitGame");
        Assert.False(Application.isPlaying);
    }
}
