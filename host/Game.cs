using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start program's commands: taps, waits, button clicks, typing, scrolling and what the screen shows.
/// </summary>
public static class Game
{
    /// <summary>
    /// Passed to LoadScene and so to the loader; GameScene.Build ignores the name and always builds
    /// the same scene.
    /// </summary>
    public const string SceneName = "Game";

    /// <summary>Registers the scene's loader and loads it, as Unity does at start.</summary>
    public static void Start()
    {
        // Must be set before LoadScene, which outside a frame loads at once and calls this loader.
        SceneManager.loader = GameScene.Build;
        SceneManager.LoadScene(SceneName);
        Settle();
    }

    /// <summary>A loaded scene shows for half a second before the next command, as a player would take.</summary>
    static void Settle()
    {
        // 25 frames of 0.02 s each make the half second.
        for (int i = 0; i < 25; i++) Engine.Frame();
    }

    /// <summary>One frame; when it loads the scene anew, the new scene settles too.</summary>
    static void Frame(Action uiEvents = null)
    {
        // Build makes a new Sphere on every load, so a different object after the frame means the
        // scene was reloaded during it.
        var sphere = GameObject.Find("Sphere");
        Engine.Frame(uiEvents);
        if (GameObject.Find("Sphere") != sphere) Settle();
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps the rest whole, so "type" text may contain
        // spaces.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // A blank line trims to "" and runs no frame.
            case "":
                break;
            case "tap":
                // The press and the release land in separate frames, so GetMouseButtonDown and
                // GetMouseButtonUp are each true for exactly one frame before EndFrame clears
                // them.
                Input.Press();
                Frame();
                Input.Release();
                Frame();
                break;
            case "wait":
                if (!Number(rest, "wait takes seconds, such as: wait 2", out float seconds)) break;
                // The frame count is seconds divided by 0.02 and rounded, so "wait 2" runs 100
                // frames; zero or a negative number runs none.
                for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++) Frame();
                break;
            case "click":
                Click(rest);
                break;
            case "type":
                // The text is set directly, with no typing events, and one frame follows so
                // scripts see it.
                GameObject.Find("nameField").GetComponent<InputField>().text = rest;
                Frame();
                break;
            case "scroll":
                if (!Number(rest, "scroll takes a position from 0 to 1, such as: scroll 0.5", out float position)) break;
                // The value is passed on as given; nothing here limits it to 0–1.
                GameObject.Find("Scroll View").GetComponent<ScrollRect>().horizontalNormalizedPosition = position;
                Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0] + " (tap, wait S, click OBJECT METHOD, type TEXT, scroll X, show)");
                break;
        }
    }

    static bool Number(string word, string usage, out float value)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
        bool ok = float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        if (!ok) Console.WriteLine(usage);
        return ok;
    }

    /// <summary>What a button's OnClick does: a public method of a component on the named object.</summary>
    static void Click(string rest)
    {
        // The split is at the last space, so the object name may contain spaces: "click Main
        // Camera Foo" looks up object "Main Camera" and method "Foo".
        int cut = rest.LastIndexOf(' ');
        if (cut < 0)
        {
            Console.WriteLine("click takes an object and a method, such as: click GameMaster StartGame");
            return;
        }
        string objectName = rest.Substring(0, cut), methodName = rest.Substring(cut + 1);
        var target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("no object named " + objectName + " is up");
            return;
        }
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            // Only public instance methods with no parameters match, and the first component in
            // GetComponents order that has one wins.
            var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (method == null) continue;
            // The click comes in the frame's UI events, before that frame's Updates, as in Unity.
            Frame(() =>
            {
                try
                {
                    // Invoke wraps anything the method throws; the catch logs the inner exception
                    // so the run goes on.
                    method.Invoke(component, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            });
            return;
        }
        Console.WriteLine(objectName + " has no method " + methodName);
    }

    /// <summary>
    /// An active object counts as shown only if its nearest Canvas, found by walking up from
    /// itself, is enabled; with no Canvas above it, it is not shown.
    /// </summary>
    static bool Shows(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        for (var t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() is Canvas canvas) return canvas.enabled;
        return false;
    }

    /// <summary>The canvases and buttons that are up, the words that show, the ball, the sound and the stored state.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        var canvases = UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.gameObject.name);
        s.AppendLine("canvases: " + string.Join(", ", canvases));
        // Only the buttons Build registered are listed, by object name, and only while Shows holds
        // for them.
        s.AppendLine("buttons: " + string.Join(", ", GameScene.Buttons.Where(b => Shows(b.transform)).Select(b => b.name)));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "" && Shows(t)))
            s.AppendLine("  " + text.gameObject.name + ": " + text.text);
        foreach (var card in UnityEngine.Object.FindObjectsOfType<cardSizer>().Where(Shows))
            s.AppendLine("  " + card.gameObject.name + ": scale " + card.transform.localScale.x.ToString("0.00") +
                (card.isEquipped ? ", equipped" : ""));
        var sphere = GameObject.Find("Sphere");
        var ball = sphere.GetComponent<BallController>();
        s.AppendLine("ball: " + sphere.transform.position + (ball.isDead ? " dead" : " alive") +
            ", scale " + sphere.transform.localScale.x.ToString("0.00") +
            ", material " + sphere.GetComponent<MeshRenderer>().sharedMaterial.name.Replace(" (Instance)", "") +
            ", distance " + GameObject.Find("GameMaster").GetComponent<PlayerSpawner>().travelDist);
        // dx is the ball's x minus the object's x, so only objects lying toward lower x and within
        // 20 units are listed, nearest first.
        var ahead = new[] { "cylinder", "powerupbox", "powerballoon", "jumpplatform", "boss" }
            .SelectMany(GameObject.FindGameObjectsWithTag)
            .Select(g => (g.tag, dx: sphere.transform.position.x - g.transform.position.x, g.transform.position.z))
            .Where(g => g.dx > 0 && g.dx < 20).OrderBy(g => g.dx);
        s.AppendLine("ahead: " + string.Join(", ", ahead.Select(g => g.tag + " " + g.dx.ToString("0.0") + " z " + g.z.ToString("0.0"))));
        var audio = GameObject.Find("SoundController").GetComponent<AudioSource>();
        // A source with no clip prints an empty name.
        s.AppendLine("music: " + audio.clip?.name + (audio.isPlaying ? " playing" : " stopped") + ", volume " + audio.volume);
        s.AppendLine("sounds: " + string.Join(", ", audio.oneShots));
        // Clearing after printing means the next show lists only the sounds played since this one.
        audio.oneShots.Clear();
        // A null playerProgress prints nothing after the label.
        s.AppendLine("achievements: " + GameObject.Find("ScoreMaster").GetComponent<ScoreController>().playerProgress?.myUnlockedAchievements);
        var effect = Camera.main.GetComponent<RetroCameraEffect>();
        s.AppendLine("camera effect: chromatic aberration " + effect.appliedChromaticAberration + ", displacement " + effect.appliedDisplacementAmplitude);
        return s.ToString();
    }
}
