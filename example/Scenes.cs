/*
 * Builds each scene in code and registers the builders by name in Engine.scenes, along with the
 * objects made once at start. Builders create objects through UI, which always puts a
 * RectTransform first, and attach game components with Add, which sets their fields by name
 * through reflection. Convert unfolds nested object[] values into the arrays, lists, structs and
 * classes those fields declare. Enemies, command icons and effects are built once as static
 * prefabs and taken out of the scene with Engine.Asset. Gauge and Sound look up AudioManager by
 * name, so KeptObjects has to run before any scene is built.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Shapes2D;
using static commandType;

// The scenes, composed from the game's classes as their scene files would be; art and sound are blank placeholders.
public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly int[] SoundIds = { 1, 2, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
    /// <summary>
    /// There is one prefab per commandType name, in the order Enum.GetNames returns them, which is
    /// by ascending value.
    /// </summary>
    static readonly GameObject[] Icons = Enum.GetNames(typeof(commandType)).Select(n => Engine.Asset(UI("Icon_" + n, null, 0, 0, typeof(Image)))).ToArray();
    static readonly GameObject[] Effects = Enum.GetNames(typeof(commandType)).Select(n => Engine.Asset(UI("Effect_" + n, null, 0, 0, typeof(Image), typeof(MagicEffect)))).ToArray();
    /// <summary>
    /// This must be declared after Icons: static fields are initialised in text order, and
    /// EnemyPrefab reads Icons. Slime has speed 50, power 10 and one command set, A then B.
    /// </summary>
    static readonly GameObject Slime = EnemyPrefab("Slime", 50, 10, new[] { A, B });
    static readonly GameObject Bat = EnemyPrefab("Bat", 70, 10, new[] { Up }, new[] { Down, X });
    static readonly GameObject Golem = EnemyPrefab("Golem", 30, 20, new[] { A, B, X }, new[] { Y, Y }, new[] { Left, Right });

    /// <summary>
    /// Menu and Play take a BGM id. Each Play phase lists its bosses first, then any number of
    /// enemy combinations.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["TitleScene"] = Title;
        Engine.scenes["StaffCredit"] = () => Menu<StaffCredit_OP>(1);
        Engine.scenes["GameOver"] = () => Menu<GameOverOP>(5);
        Engine.scenes["GameClear"] = () => Menu<GameOC_OP>(6);
        Engine.scenes["PlayScene_A"] = () => Play(2, Phase(new[] { Golem }, new[] { Slime }, new[] { Slime, Bat }));
        Engine.scenes["PlayScene_B"] = () => Play(3, Phase(new GameObject[0], new[] { Bat, Bat }), Phase(new[] { Golem }, new[] { Slime, Bat }));
        Engine.scenes["PlayScene_C"] = () => Play(4, Phase(new[] { Golem }, new[] { Bat, Slime }), Phase(new[] { Golem, Golem }, new[] { Slime }));
        Engine.scenes["GamePadTest"] = GamePad;
        Engine.scenes["SoundTest"] = Sound;
        Engine.scenes["LifeTest"] = Life;
        Engine.scenes["DragCamera"] = Drag;
    }

    public static void KeptObjects()
    {
        var audio = new GameObject("AudioManager").AddComponent<Audio_Player>();
        audio.BGMSource = UI("BGM", audio.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        audio.SESource = UI("SE", audio.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
        // There are seven BGM entries, ids 0 to 6, matching the ids the scenes here ask for, each
        // at volume 0.5. SE entries follow SoundIds at volume 0.8.
        audio.BGM = Enumerable.Range(0, 7).Select(id => new Audio_Player.BGM_Info { id = id, BGMClip = new AudioClip { name = "bgm" + id }, volume = 0.5f }).ToArray();
        audio.SE = SoundIds.Select(id => new Audio_Player.SE_Info { id = id, SEClip = new AudioClip { name = "se" + id }, volume = 0.8f }).ToArray();
        new GameObject("OptionBoolManager", typeof(OptionBoolManager));
        var overlay = UI("Transition", null, 960, 540, typeof(Image), typeof(Shape));
        overlay.tag = "Transition";
        overlay.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // Each inner pair becomes one element of the field's element type: either an array or list
        // of the two colours, or a struct or class whose first two fields take them.
        Add<Transition>(overlay, "gradientColors", new object[]
        {
            new object[] { new Color(1, 0.5f, 0.8f), new Color(0.4f, 0.2f, 1) },
            new object[] { new Color(0.2f, 0.9f, 1), new Color(0.1f, 0.3f, 0.6f) },
            new object[] { new Color(1, 0.9f, 0.3f), new Color(1, 0.3f, 0.1f) },
        });
        overlay.AddComponent<TransitionDDOL>();
    }

    static void Title()
    {
        var canvas = UI("Canvas", null, 960, 540);
        // The entries sit 120 apart starting at y 500 (500, 380, 260), each with a CursorPosition
        // child 200 to its left. Each element is an {Image, Transform} pair that Convert fits to
        // Title_OP's element type.
        var elements = new[] { "Start", "Staff credit", "Quit" }.Select((name, i) =>
        {
            var element = UI(name, canvas.transform, 960, 500 - 120 * i, typeof(Image));
            return (object)new object[] { element.GetComponent<Image>(), UI("CursorPosition", element.transform, 760, 500 - 120 * i).transform };
        }).ToArray();
        Add<Title_OP>(canvas, "Cursor", Img("Cursor", canvas.transform, 760, 500), "elements", elements);
        UI("Character", canvas.transform, 1500, 500, typeof(Image), typeof(CharacterRotaion));
        Music(0);
    }

    static void Menu<T>(int bgm)
    {
        new GameObject(typeof(T).Name, typeof(T));
        Music(bgm);
    }

    static void Music(int id) => Add<BGMPlayer>(new GameObject("BGMPlayer"), "bgmID", id);

    static void Play(int bgm, params object[] phases)
    {
        var canvas = UI("Canvas", null, 960, 540).transform;
        var life = Gauge(canvas);
        var player = UI("Player", canvas, 960, 540, typeof(Image), typeof(Animator));
        player.tag = "Player";
        // Gauge is built first because hpVar takes its Player_Life. The nine state sprites are
        // blank and named state0 to state8.
        var character = Add<CharacterManager>(player, "stateSprite", Enumerable.Range(0, 9).Select(i => new Sprite { name = "state" + i }).ToArray(), "hpVar", life);
        Add<MagicCommandManager>(new GameObject("MagicCommandManager"), "originCommandIcon", Icons, "MagicEffect", Effects, "canvas", canvas,
            "originOfGeneratedCommandIcon", UI("CommandOrigin", canvas, 200, 120).transform, "commandBace", Img("CommandBase", canvas, 200, 120),
            "CharacterAnimator", player.GetComponent<Animator>(), "characterManager", character);
        var label = UI("StageLabel", canvas, 960, 800, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        Add<EnemyManager>(new GameObject("EnemyManager"), "canvas", canvas, "interval", 2f, "phase", phases, "label", label);
        Music(bgm);
    }

    /// <summary>
    /// Shapes a phase the way Convert expects: first the combinations, each wrapped as a one-field
    /// object holding its enemy array, then the bosses. For example, Phase(new[] { Golem }, new[] {
    /// Slime }) gives { [ { [Slime] } ], [Golem] }.
    /// </summary>
    static object Phase(GameObject[] bosses, params GameObject[][] combinations) =>
        new object[] { combinations.Select(enemies => (object)new object[] { enemies }).ToArray(), bosses };

    static GameObject EnemyPrefab(string name, float speed, int power, params commandType[][] sets)
    {
        // The root carries a Rigidbody and the Enemy tag. Its command icons are held 90 above it,
        // and its 120 by 120 image has sprite bounds of 1 by 1.2.
        var enemy = UI(name, null, 0, 0, typeof(Rigidbody));
        enemy.tag = "Enemy";
        var icons = UI("CommandIcons", enemy.transform, 0, 90);
        var image = Img("Image", enemy.transform, 0, 0);
        image.sprite = new Sprite { name = name, bounds = new Bounds { size = new Vector3(1, 1.2f) } };
        image.rectTransform.sizeDelta = new Vector2(120, 120);
        Add<Enemy>(enemy, "speed", speed, "power", power, "commandIcon", Icons, "commandIconParent", icons.transform,
            "myCommands", sets.Select(set => (object)new object[] { set.Cast<object>().ToArray() }).ToArray());
        return Engine.Asset(enemy);
    }

    static Player_Life Gauge(Transform canvas)
    {
        var hp = UI("HP", canvas, 300, 1000);
        return Add<Player_Life>(hp, "RedGauge", Img("RedGauge", hp.transform, 300, 1000), "GreenGauge", Img("GreenGauge", hp.transform, 300, 1000),
            "HPGauge", Img("HPGauge", hp.transform, 300, 1000), "Audio", GameObject.Find("AudioManager").GetComponent<Audio_Player>());
    }

    static void GamePad()
    {
        var canvas = UI("Canvas", null, 960, 540).transform;
        // These fields are public, so they are set directly. As with Add, the tester's Awake has
        // already run before they are set.
        var tester = canvas.gameObject.AddComponent<GamePadInputTester>();
        tester.L_Stick_Parent = UI("L_Stick", canvas, 600, 300).transform;
        tester.L_Stick_Image = Img("L_Stick_Image", tester.L_Stick_Parent, 600, 300);
        tester.R_Stick_Parent = UI("R_Stick", canvas, 1300, 300).transform;
        tester.R_Stick_Image = Img("R_Stick_Image", tester.R_Stick_Parent, 1300, 300);
        tester.ABXY_Image = Images(canvas, 600, "A", "B", "X", "Y");
        tester.D_Pad_Image = Images(canvas, 700, "Up", "Right", "Down", "Left");
        tester.Trigger_Image = Images(canvas, 800, "L_Trigger", "R_Trigger");
        tester.Trigger_Slider = new[] { "L_Slider", "R_Slider" }.Select((name, i) => UI(name, canvas, 200 + 150 * i, 900, typeof(Slider)).GetComponent<Slider>()).ToArray();
        tester.Behind_Image = Images(canvas, 1000, "LB", "RB");
        tester.Menu_Image = Images(canvas, 500, "BACK", "START");
    }

    /// <summary>
    /// Lays the images out in a row from x 200 in steps of 150, so A, B, X and Y sit at 200, 350,
    /// 500 and 650.
    /// </summary>
    static Image[] Images(Transform parent, float y, params string[] names) => names.Select((name, i) => Img(name, parent, 200 + 150 * i, y)).ToArray();

    static void Sound()
    {
        var audio = GameObject.Find("AudioManager");
        Add<BGM_Test>(new GameObject("BGM_Test"), "AudioPlayer", audio);
        Add<SE_Test>(new GameObject("SE_Test"), "AudioPlayer", audio);
    }

    static void Life()
    {
        var hp = Gauge(UI("Canvas", null, 960, 540).transform).gameObject;
        Add<Damage>(new GameObject("Damage"), "HP", hp);
        Add<Heel>(new GameObject("Heel"), "HP", hp);
    }

    static void Drag()
    {
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(DragCamera)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = 7.35f;
    }

    static GameObject UI(string name, Transform parent, float x, float y, params Type[] components)
    {
        // The GameObject constructor adds the other components and runs their Awake before the
        // parent and position are set below.
        var made = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // The parent is set first, so the position that follows is in world coordinates.
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y);
        return made;
    }

    static Image Img(string name, Transform parent, float x, float y) => UI(name, parent, x, y, typeof(Image)).GetComponent<Image>();

    // Sets a field as the inspector would: an object[] stands for an array, a list, or a struct or class field by field.
    static T Add<T>(GameObject target, params object[] fields) where T : Component
    {
        // Awake runs inside AddComponent when the object is active, so it sees the fields before
        // they are set below. Start, run on a later Frame, sees them set.
        var component = target.AddComponent<T>();
        // Fields come as name, value pairs. A name T does not have makes GetField return null, and
        // the SetValue call then throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            var field = typeof(T).GetField((string)fields[i], Fields);
            field.SetValue(component, Convert(fields[i + 1], field.FieldType));
        }
        return component;
    }

    static object Convert(object value, Type type)
    {
        // Values that are not object[], or that the field type already accepts (such as object or
        // object[]), pass through unchanged.
        if (!(value is object[] items) || type.IsInstanceOfType(value)) return value;
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
            return array;
        }
        if (typeof(IList).IsAssignableFrom(type))
        {
            // The list type needs a public parameterless constructor, and its first generic
            // argument gives the element type.
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items) list.Add(Convert(item, type.GetGenericArguments()[0]));
            return list;
        }
        // Any other type is created even through a non-public constructor and filled field by
        // field in GetFields order. Fewer items leave the remaining fields at their defaults; more
        // items than fields throw.
        var made = Activator.CreateInstance(type, true);
        var fields = type.GetFields(Fields);
        for (int i = 0; i < items.Length; i++) fields[i].SetValue(made, Convert(items[i], fields[i].FieldType));
        return made;
    }
}
