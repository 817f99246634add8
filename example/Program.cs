// The host's part: builds the level whenever a scene loads, and plays it from typed lines.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.Console;

/// <summary>
/// Shared by Main, the tests and Status: Build fills the static fields below again on each scene
/// load, and LoadScene first clears every engine object, so after a reload the fields point at the
/// new level.
/// </summary>
public static class Program
{
    public static GameObject player, camera, background;
    public static SequenceManager manager;
    public static StaticFunctions functions;

    /// <summary>
    /// Build is hooked before LoadScene so that the first load also builds the level; the loop then
    /// stops at end of input or once Application.isPlaying turns false, as Application.Quit does.
    /// </summary>
    public static void Main()
    {
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene("Game");
        string line;
        while (Application.isPlaying && (line = ReadLine()) != null)
        {
            Play(line);
            WriteLine(Status());
        }
    }

    /// <summary>
    /// The Vector2 position converts to a Vector3 with z = 0, and the new() constraint is there
    /// because AddComponent demands it.
    /// </summary>
    static T Add<T>(string name, float x, float y, string tag = "Untagged") where T : Component, new()
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector2(x, y);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// The collider is centred on (x, y), so it spans x ± width/2 and y ± height/2; colliders that
    /// are not triggers are what falling bodies land on, while triggers only raise enter and exit
    /// messages.
    /// </summary>
    public static BoxCollider2D Box(string name, float x, float y, float width, float height, bool trigger, string tag = "Untagged")
    {
        var box = Add<BoxCollider2D>(name, x, y, tag);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // The level: ground, player, water, a sequence spot, the camera and the UI.
    public static void Build(Scene scene)
    {
        // Centre -0.5 and height 1 put the ground's top at y = 0, and width 200 spans x from -60
        // to 140.
        Box("Ground", 40, -0.5f, 200, 1, false, "Ground");

        var body = Add<Rigidbody2D>("Player", 0, 3, "Player");
        // Rigidbody2D.AddForce divides by mass, so a force on this body changes its velocity 20
        // times as much as it would at mass 1.
        body.mass = 0.05f;
        player = body.gameObject;
        // The capsule is 2 high, so once it lands its centre rests at y = 0 + 1 = 1.
        player.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        controller.speed = 5;

        // This is made at world (0, 2) before it gets its parent, and SetParent keeps the world
        // position, so it stays 1 below the player's centre at y 3, which is the capsule's bottom
        // edge.
        var feet = Box("GroundCheck", 0, 2, 0.8f, 0.2f, true);
        feet.transform.SetParent(player.transform);
        feet.gameObject.AddComponent<GroundCollider>().player = player;
        controller.groundCheck = feet.gameObject;

        // The water trigger spans x 6 to 12 and y 0 to 2; Instantiate names copies of the Splash
        // object "Splash(Clone)", which is the name Splashes counts.
        Box("Water", 9, 1, 6, 2, true, "Water").gameObject.AddComponent<WaterCollider>().splash = new GameObject("Splash");

        manager = new GameObject("SequenceManager").AddComponent<SequenceManager>();
        manager.player = player;
        manager.acertosText = new GameObject("Acertos").AddComponent<Text>();
        manager.errosText = new GameObject("Erros").AddComponent<Text>();
        manager.panel = new GameObject("Panel");
        manager.panel.SetActive(false);
        manager.parent = new GameObject("Arrows");
        // These four prototype names are also the keys of the tests' map from arrow to KeyCode.
        manager.sequenceItem = new[] { "ArrowUp", "ArrowLeft", "ArrowRight", "ArrowBottom" }.Select(n => new GameObject(n)).ToArray();
        // The sequence trigger covers x 2.5 to 3.5.
        Box("Sequence", 3, 1, 1, 2, true).gameObject.AddComponent<TriggerSequence>().sequenceManager = manager;

        var view = Add<Camera>("Camera", 0, 0);
        view.transform.position = new Vector3(0, 0, -10);
        // Orthographic size 5 is half the view's height; with the 1920 by 1080 screen, half the
        // width is 5 × 1920 / 1080 ≈ 8.89.
        view.orthographicSize = 5;
        camera = view.gameObject;
        camera.AddComponent<CameraFollow>().target = player;
        // These camera bounds span x -10 to 50 and y -5 to 11.
        Box("CameraBounds", 20, 3, 60, 16, true).gameObject.AddComponent<CameraBounds>().linkedCamera = view;

        background = Add<ScrollingBackground>("Background", 0, 0).gameObject;
        background.GetComponent<ScrollingBackground>().speed = 0.1f;
        functions = new GameObject("StaticFunctions").AddComponent<StaticFunctions>();
    }

    // A StaticFunctions call with its argument, or the keys held, *N for N frames.
    public static void Play(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Only public instance methods declared on StaticFunctions itself can match, so inherited
        // members such as StartCoroutine are not reachable, and the name has to match exactly,
        // case included.
        var method = words.Length > 0 ? typeof(StaticFunctions).GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) : null;
        if (method != null)
        {
            // The remaining words go in as strings, so "PlayScene Other" passes "Other"; if the
            // count or types do not fit the parameters, Invoke throws.
            method.Invoke(functions, words.Skip(1).ToArray<object>());
            return;
        }
        int frames = 1;
        var keys = new List<KeyCode>();
        foreach (var word in words)
        {
            // If several *N words appear, the last one wins; Enum.IsDefined turns away numeric
            // words such as "5", which TryParse would otherwise accept.
            if (word.StartsWith("*") && int.TryParse(word.Substring(1), out int n)) frames = n;
            else if (System.Enum.TryParse(word, out KeyCode key) && System.Enum.IsDefined(key)) keys.Add(key);
            else WriteLine("unknown: " + word);
        }
        // Input.held carries over from one call to the next, so after "D *5" a further "D *5" has
        // no frame where D counts as newly pressed.
        for (int i = 0; i < frames; i++) Engine.Frame(keys.ToArray());
    }

    public static string[] Arrows() =>
        Object.FindObjectsOfType<Transform>().Where(t => t.parent == manager.parent.transform).Select(t => t.gameObject.name).ToArray();

    public static int Splashes() => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Splash(Clone)");

    public static string Status()
    {
        var p = player.transform.position;
        var v = player.GetComponent<Rigidbody2D>().velocity;
        var controller = player.GetComponent<PlayerController>();
        return $"t={Time.time:0.00} player=({p.x:0.00}, {p.y:0.00}) v=({v.x:0.00}, {v.y:0.00}) AnimState={player.GetComponent<Animator>().GetInteger("AnimState")}"
            + $" grounded={controller.isGrounding} swimming={controller.isSwimming} controller={controller.enabled}"
            + $" camera=({camera.transform.position.x:0.00}, {camera.transform.position.y:0.00}) background={background.transform.position.x:0.00}"
            + $" | {manager.acertosText.text} {manager.errosText.text} arrows=[{string.Join(" ", Arrows())}] splashes={Splashes()} panel={manager.panel.activeSelf} scene={SceneManager.GetActiveScene().name}";
    }
}
