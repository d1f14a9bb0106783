/*
 * Runs the game headless from a text script on standard input. Start prepares the engine and asks
 * for the first scene. After that, each line that is not blank and does not start with '#' does
 * one of three things: it dumps the live object tree, clicks an object by name, or holds keys and
 * axes for some seconds at 60 frames per second. Everything shown goes through Engine.Print.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Shapes2D;

// The host's part: the kept objects, the scenes (Scenes.cs), input read a line a step, and the frames.
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "TitleScene");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Step(line);
    }

    public static void Start(string scene)
    {
        Engine.Reset();
        Scenes.Register();
        Scenes.KeptObjects();
        // LoadScene only records the name, so two frames are needed: the first Frame builds the
        // scene at its end, and the second gives the new scripts their Start.
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    public static void Step(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // A line such as "0.5 A;Horizontal=1" holds key A and axis Horizontal at 1 for 30 frames.
        // A first word that is not a number makes float.Parse throw.
        if (words[0] == "dump") Dump();
        else if (words[0] == "click") Click(words[1], words.Length > 2 ? int.Parse(words[2]) : null);
        else Hold(float.Parse(words[0], CultureInfo.InvariantCulture), string.Join(" ", words.Skip(1)));
    }

    static void Hold(float seconds, string inputs)
    {
        // Parts are split on ';' only, so a key name may contain spaces, as in "mouse 0", which
        // GetMouseButtonDown(0) reads.
        foreach (var input in inputs.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var pair = input.Split('=');
            if (pair.Length == 1) Input.keys.Add(input);
            else if (pair[0] == "mousePosition") Input.mousePosition = new Vector3(Number(pair[1].Split(',')[0]), Number(pair[1].Split(',')[1]));
            else Input.axes[pair[0]] = Number(pair[1]);
        }
        // Seconds are rounded to whole frames: 0.5 gives 30, and 0 gives none. Application.Quit
        // ends the hold early.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !Engine.quit; i--) Engine.Frame();
        // Held input ends with its line. On the first frame of the next hold, a mouse button held
        // before reads as GetMouseButtonUp. mousePosition is not cleared and keeps its last value.
        Input.keys.Clear();
        Input.axes.Clear();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Click(string name, int? number)
    {
        // Only the first live, active object with that exact name is clicked. Each of its scripts
        // that has a public OnClick gets the number as its only argument, or no argument at all.
        var target = GameObject.Find(name);
        if (target == null) Engine.Print($"click: no active object {name}");
        else foreach (var script in target.GetComponents<MonoBehaviour>())
            script.GetType().GetMethod("OnClick")?.Invoke(script, number == null ? null : new object[] { number.Value });
    }

    static void Dump()
    {
        Engine.Print($"-- dump at {Time.time:0.00} s in {SceneManager.GetActiveScene().name}");
        foreach (var o in Engine.Live().Where(o => o.transform.parent == null).ToList()) Dump(o.transform, o.name);
    }

    static void Dump(Transform t, string path)
    {
        // Each object gives one line: its path, tag and world transform, then a summary for each
        // component Describe knows. Children follow depth first, and a child with activeSelf off
        // is skipped along with its subtree.
        var parts = new[] { $"{path} [{t.gameObject.tag}] pos {t.position} scale {t.localScale} rot {t.eulerAngles}" }
            .Concat(t.gameObject.GetComponents<Component>().Select(Describe)).Where(p => p != null);
        Engine.Print(string.Join(" | ", parts));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Dump(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }

    /// <summary>
    /// Game scripts are recognised by sharing Title_OP's assembly; they list their public and
    /// [SerializeField] fields whose types pass Plain. Any other component gives null and is left
    /// out of the line.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Image image => $"Image {image.color} fill {image.fillAmount:0.###} sprite {image.sprite?.name}",
        TextMeshProUGUI text => $"Text \"{text.text}\" alpha {text.color.a:0.##}",
        Slider slider => $"Slider {slider.value:0.##}",
        Camera camera => $"Camera size {camera.orthographicSize}",
        Shape shape => $"Shape {shape.settings.fillColor} {shape.settings.fillColor2}",
        Animator animator => $"Animator trigger {animator.trigger}",
        MonoBehaviour script when script.GetType().Assembly == typeof(Title_OP).Assembly =>
            script.GetType().Name + string.Concat(script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Plain(f.FieldType)).Select(f => $" {f.Name}={Show(f.GetValue(script))}")),
        _ => null
    };

    /// <summary>
    /// Plain types are primitives, enums, strings, arrays of plain elements, and generic types such
    /// as List&lt;int&gt; whose first type argument is plain.
    /// </summary>
    static bool Plain(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string)
        || (type.IsArray ? Plain(type.GetElementType()) : type.IsGenericType && Plain(type.GetGenericArguments()[0]));

    static string Show(object value) => value is IEnumerable items && !(value is string) ? "[" + string.Join(", ", items.Cast<object>()) + "]" : value?.ToString();
}
