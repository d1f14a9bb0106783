/*
 * These xUnit tests drive whole scenes through Program.Start and Program.Step. They then read the
 * results back through objects found by name or tag, private fields read by reflection, and the
 * lines collected in Engine.output. Each test calls Run first, which starts a scene. The helpers
 * then feed steps written as a time followed by semicolon-separated inputs, or as a click on a
 * named object. Cast builds on Press and Turn to enter a command and spin the right stick until
 * the game reports a cast. Program and Engine are used as static state shared by every test, so
 * the assembly attribute turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Shapes2D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Maps the pad names used by Press to the input strings each step holds.
    /// </summary>
    static readonly Dictionary<string, string> Pad = new Dictionary<string, string>
    {
        ["A"] = "joystick button 0", ["B"] = "joystick button 1", ["X"] = "joystick button 2", ["Y"] = "joystick button 3",
        ["Down"] = "D_Pad_V=-1", ["Up"] = "D_Pad_V=1", ["Right"] = "D_Pad_H=1", ["Left"] = "D_Pad_H=-1",
    };

    /// <summary>
    /// A test may call Run more than once; each call starts the named scene before stepping.
    /// </summary>
    static void Run(string scene, params string[] lines)
    {
        Program.Start(scene);
        Step(lines);
    }

    static void Step(params string[] lines)
    {
        foreach (var line in lines) Program.Step(line);
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Reads a field whether it is public or private. A misspelt name makes GetField return null,
    /// so the test fails with a NullReferenceException rather than an assertion.
    /// </summary>
    static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    /// <summary>
    /// Counts exact matches only. Tests compare a count before and after some steps to detect one
    /// new event.
    /// </summary>
    static int Count(string line) => Engine.output.Count(l => l == line);
    static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");
    static int Icons(GameObject enemy) => enemy.transform.GetChild(0).childCount;
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// Each press holds the input for 0.1 s and then releases it for 0.05 s. Without the release, a
    /// repeated command would be one held press, which the title menu test shows is counted once.
    /// </summary>
    static void Press(params string[] commands)
    {
        foreach (var command in commands) Step("0.1 " + Pad[command], "0.05");
    }

    /// <summary>
    /// One turn is four 0.02 s steps with the right stick at the four diagonals, in the order
    /// (+,+), (-,+), (-,-), (+,-). That is 0.08 s per turn.
    /// </summary>
    static void Turn(int turns)
    {
        for (int i = 0; i < turns; i++)
            Step("0.02 R_Stick_H=1; R_Stick_V=1", "0.02 R_Stick_H=-1; R_Stick_V=1", "0.02 R_Stick_H=-1; R_Stick_V=-1", "0.02 R_Stick_H=1; R_Stick_V=-1");
    }

    // Enters the commands and turns the stick until the cast is made, as a player would when a 2-second window closes.
    static void Cast(params string[] commands)
    {
        // Waits up to 100 steps of 0.1 s, 10 s in all, for an enemy to appear, since casts are
        // aimed at one.
        for (int i = 0; i < 100 && Enemies().Length == 0; i++) Step("0.1");
        Press(commands);
        int casts = Count("魔法を発動しました。");
        // Turns at most six times and stops as soon as the cast message count rises. This covers
        // the turns needed without spilling into the next window.
        for (int i = 0; i < 6 && Count("魔法を発動しました。") == casts; i++) Turn(1);
    }

    [Fact]
    public void TitleMenuMovesTheCursorAndChoosesStaffCredit()
    {
        // After one D-pad down the cursor sits on index 1 at y 380. The 2 s after A leaves time
        // for the transition before the scene changes.
        Run("TitleScene", "0.1 D_Pad_V=-1", "0.5");
        Assert.Equal(1, Field(Get<Title_OP>("Canvas"), "cursorIndex"));
        Assert.Equal(380, Get<Transform>("Cursor").position.y);
        Step("0.1 joystick button 0", "2");
        Assert.Equal("StaffCredit", Scene);
    }

    [Fact]
    public void TitleMenuStopsAtItsEndsCountsAHeldPadOnceAndQuits()
    {
        // Up at index 0 leaves it at 0. Down held for a whole second still moves it only once, to
        // 1.
        Run("TitleScene", "0.1 D_Pad_V=1", "0.1", "1 D_Pad_V=-1");
        var menu = Get<Title_OP>("Canvas");
        Assert.Equal(1, Field(menu, "cursorIndex"));
        // From 1: down gives 2, and the second down, after a release, stays at 2, the last item. A
        // pressed while B is still held from the line before leaves the game running.
        Step("0.1 D_Pad_V=-1", "0.1", "0.1 D_Pad_V=-1", "0.1 joystick button 1", "0.1 joystick button 1; joystick button 0");
        Assert.Equal(2, Field(menu, "cursorIndex"));
        Assert.False(Engine.quit);
        Step("0.1", "0.1 joystick button 0");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OptionModeBlocksTheMenusUntilStartIsPressedAgain()
    {
        // Button 7 turns option mode on, and the D-pad is then ignored. Pressing 7 again lets it
        // through, and in StaffCredit B does not go back while options are open.
        Run("TitleScene", "1 joystick button 7", "0.1 D_Pad_V=-1");
        Assert.True(Get<OptionBoolManager>("OptionBoolManager").getisOptionMode());
        Assert.Equal(0, Field(Get<Title_OP>("Canvas"), "cursorIndex"));
        Step("0.1 joystick button 7", "0.1 D_Pad_V=-1");
        Assert.Equal(1, Field(Get<Title_OP>("Canvas"), "cursorIndex"));
        Run("StaffCredit", "0.1 joystick button 7", "0.1 joystick button 1");
        Assert.Equal("StaffCredit", Scene);
    }

    [Fact]
    public void StaffCreditGoesBackToTheTitleAtOnce()
    {
        // A single 0.02 s frame is enough here, unlike the 2 s waits after the other menus.
        Run("StaffCredit", "0.02 joystick button 1");
        Assert.Equal("TitleScene", Scene);
    }

    [Theory]
    [InlineData("GameOver")]
    [InlineData("GameClear")]
    public void GameOverAndGameClearGoBackToTheTitle(string scene)
    {
        Run(scene, "0.1 joystick button 1", "2");
        Assert.Equal("TitleScene", Scene);
    }

    [Fact]
    public void TransitionFadesInWaitsLoadsAndFadesOut()
    {
        // 0.5 s into the fade the overlay is partly opaque, and its Shape carries one of the
        // Transition's gradient colour pairs.
        Run("GameOver", "0.5 joystick button 1");
        var overlay = GameObject.FindGameObjectWithTag("Transition");
        var image = overlay.GetComponent<Image>();
        Assert.InRange(image.color.a, 0.5f, 0.95f);
        var shape = overlay.GetComponent<Shape>().settings;
        var pairs = ((System.Collections.IEnumerable)Field(overlay.GetComponent<Transition>(), "gradientColors")).Cast<object>();
        Assert.Contains(pairs, pair => Field(pair, "fillColor").Equals(shape.fillColor) && Field(pair, "fillColor2").Equals(shape.fillColor2));
        // At full opacity the old scene is still loaded. The load comes 0.55 s later, and the
        // overlay then fades back to clear.
        Step("1");
        Assert.Equal(1, image.color.a);
        Assert.Equal("GameOver", Scene);
        Step("0.55");
        Assert.Equal("TitleScene", Scene);
        Step("1");
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void EachSceneStartsItsMusicAndTheKeptObjectsStaySingle()
    {
        Run("StaffCredit", "0.02 joystick button 1", "0.05");
        // StaffCredit starts bgm1 and the title then starts bgm0. Going back to the title creates
        // no second copy of the kept objects.
        Assert.Equal(new[] { "BGM plays bgm1 at volume 0.5", "BGM plays bgm0 at volume 0.5" }, Engine.output.Where(l => l.StartsWith("BGM")));
        foreach (var name in new[] { "AudioManager", "OptionBoolManager", "Transition" })
            Assert.Single(Engine.Live(), o => o.name == name);
    }

    [Fact]
    public void SoundTestPlaysTheChosenSoundsAndLogsAnUnknownId()
    {
        // Id 99 for either kind logs an error line and plays nothing, so only ids 5 and 1 appear
        // as plays lines. The BGM source keeps bgm1 after the unknown id.
        Run("SoundTest", "click SE_Test 5", "click BGM_Test 1", "click BGM_Test 99", "click SE_Test 99");
        Assert.Equal(new[] { "SE plays se5 once at volume 0.8", "BGM plays bgm1 at volume 0.5" }, Engine.output.Where(l => l.Contains(" plays ")));
        Assert.Contains("BGMが存在しません", Engine.output);
        Assert.Contains("SEが存在しません", Engine.output);
        Assert.Equal("bgm1", Get<AudioSource>("BGM").clip.name);
    }

    [Fact]
    public void TitleCharacterRocksBetweenPlusAndMinusFiveDegrees()
    {
        // At 1 s the angle is near +5 degrees and at 2 s near -5, so the character swings from one
        // end to the other each second.
        Run("TitleScene", "1");
        Assert.InRange(Get<Transform>("Character").eulerAngles.z, 4.5f, 5);
        Step("1");
        Assert.InRange(Get<Transform>("Character").eulerAngles.z, -5, -4.5f);
    }

    [Fact]
    public void CommandsShowTheirIconSpriteSoundTriggerAndEffect()
    {
        Run("PlayScene_A");
        Press("A", "Right");
        var manager = Get<MagicCommandManager>("MagicCommandManager");
        // This is the manager's own list, so the later counts read its current contents.
        var icons = (List<GameObject>)Field(manager, "generatedCommandIcon");
        // Two icons are placed 60 apart, and the base measures 150 by 70 while it holds them. A
        // plays se9, Right plays se5, and the last command sets the sprite, trigger and effect.
        Assert.Equal(new[] { 200f, 260f }, icons.Select(i => i.transform.position.x));
        Assert.Equal(new[] { "SE plays se9 once at volume 0.8", "SE plays se5 once at volume 0.8" }, Engine.output.Where(l => l.StartsWith("SE")));
        Assert.Equal("state6", Get<Image>("Player").sprite.name);
        Assert.Equal("B_Right", Get<Animator>("Player").trigger);
        Assert.NotNull(GameObject.Find("Effect_Right(Clone)"));
        Assert.Equal(new Vector2(150, 70), Get<Image>("CommandBase").rectTransform.sizeDelta);
        Press("Left");
        // Pressing Left turns the player to face left by negating the x scale.
        Assert.Equal(-1, Get<Transform>("Player").localScale.x);
        Step("1");
        Assert.Null(GameObject.Find("Effect_A(Clone)"));
        Step("0.1 R_Trigger=1", "0.05");
        // The trigger held for 0.1 s leaves the entered commands unchanged.
        Assert.Equal(new[] { commandType.A, commandType.Right }, (List<commandType>)Field(manager, "command"));
        Assert.Equal(2, icons.Count);
        Step("1 joystick button 3");
        Assert.Equal(3, icons.Count);
        // Three turns with commands entered play se14, se15 and se16, and then the cast sound
        // se13. The commands and icons are cleared, the sprite goes back to state0, and the base
        // is gone 0.05 s later.
        Turn(3);
        Assert.Equal(new[] { "SE plays se14 once at volume 0.8", "SE plays se15 once at volume 0.8", "SE plays se16 once at volume 0.8", "SE plays se13 once at volume 0.8" },
            Engine.output.Where(l => l.StartsWith("SE")).TakeLast(4));
        Assert.Empty((List<commandType>)Field(manager, "command"));
        Assert.Empty(icons);
        Assert.Equal("state0", Get<Image>("Player").sprite.name);
        Step("0.05");
        Assert.Null(GameObject.Find("CommandBase"));
    }

    [Fact]
    public void TurnsCastOnlyWithinOneWindowAndWithACommandEntered()
    {
        Run("PlayScene_A");
        // Without a command, three turns play no se16. Splitting the turns with a 2 s pause also
        // plays none, while se14 is heard three times in all.
        Turn(3);
        Assert.Equal(0, Count("SE plays se16 once at volume 0.8"));
        Press("A");
        Turn(2);
        Step("2");
        Turn(1);
        Assert.Equal(0, Count("SE plays se16 once at volume 0.8"));
        Assert.Equal(3, Count("SE plays se14 once at volume 0.8"));
    }

    [Fact]
    public void EnemyWalksToThePlayerAttacksAndBouncesBack()
    {
        Run("PlayScene_A");
        var enemy = Enemies().Single();
        var player = GameObject.FindGameObjectWithTag("Player").transform.position;
        var spawn = enemy.transform.position;
        // The enemy spawns on an edge of the 1920 by 1080 screen.
        Assert.True(spawn.x % 1920 == 0 || spawn.y % 1080 == 0);
        Step("1");
        // After 1 s it is about 50 units closer to the player. Child 1 is scaled to face the side
        // it is on.
        Assert.InRange(Vector3.Distance(spawn, player) - Vector3.Distance(enemy.transform.position, player), 49, 51);
        Assert.Equal(enemy.transform.position.x > player.x ? 1 : -1, enemy.transform.GetChild(1).localScale.x);
        var life = Get<Player_Life>("HP");
        // Waits up to 1800 frames of 0.02 s, 36 s in all, for the first hit, which takes 10 life.
        for (int i = 0; i < 1800 && life.Life == 100; i++) Step("0.02");
        Assert.Equal(90, life.Life);
        Step("1");
        // After the hit the enemy returns to within 2 units of its spawn. Its two icons sit 24
        // units to each side of it.
        Assert.InRange(Vector3.Distance(enemy.transform.position, spawn), 0, 2);
        Assert.Equal(new[] { -24f, 24f }, Enumerable.Range(0, 2).Select(i => enemy.transform.GetChild(0).GetChild(i).position.x - enemy.transform.position.x));
    }

    [Fact]
    public void CastsTooLongOrDifferentLeaveTheEnemyAndTheWholeSetDestroysIt()
    {
        Run("PlayScene_A");
        var slime = Enemies().Single();
        // Three commands against a two-icon slime, then a different single command, both cast
        // without harming it. The icons stay at 2, and each cast plays se13.
        Cast("A", "B", "X");
        Cast("B");
        Assert.Equal(2, Icons(slime));
        Assert.Equal(2, Count("SE plays se13 once at volume 0.8"));
        // The matching pair destroys the slime within one more frame, and se13 does not play for
        // it.
        Cast("A", "B");
        Step("0.02");
        Assert.True(slime == null);
        Assert.Equal(2, Count("SE plays se13 once at volume 0.8"));
    }

    [Fact]
    public void StageLabelFadesInStaysAndHides()
    {
        // The label is fading in at 1 s, fully shown at 3 s, fading out at 5 s and destroyed by 8
        // s.
        Run("PlayScene_B", "1");
        var label = Get<TextMeshProUGUI>("StageLabel");
        Assert.Equal("～ 第2ステージ ～", label.text);
        Assert.InRange(label.color.a, 0.6f, 0.9f);
        Step("2");
        Assert.Equal(1, label.color.a);
        Step("2");
        Assert.InRange(label.color.a, 0.1f, 0.9f);
        Step("3");
        Assert.Null(GameObject.Find("StageLabel"));
    }

    [Fact]
    public void ClearingStageAThroughItsBossLeadsToStageB()
    {
        // The 8 s wait lets the first enemy spawn. The bat and the golem each show two icons one
        // frame after they appear.
        Run("PlayScene_A", "8");
        Cast("A", "B");
        Cast("Up");
        var bat = Enemies().Single(e => e.name == "Bat(Clone)");
        Step("0.02");
        Assert.Equal(2, Icons(bat));
        Cast("A", "B");
        Cast("Down", "X");
        Cast("A");
        var golem = Enemies().Single();
        Assert.Equal("Golem(Clone)", golem.name);
        Step("0.02");
        Assert.Equal(2, Icons(golem));
        Cast("B", "X");
        Cast("Y", "Y");
        Cast("Left", "Right");
        // 2.5 s after the last kill the clear label shows with life at 100, and 4 s later stage B
        // loads.
        Step("2.5");
        Assert.Equal("STAGE CLEAR", Get<TextMeshProUGUI>("StageLabel").text);
        Assert.Equal(100, Get<Player_Life>("HP").Life);
        Step("4");
        Assert.Equal("PlayScene_B", Scene);
    }

    [Fact]
    public void ClearingTheLastStageLeadsToGameClear()
    {
        Run("PlayScene_C");
        // Each string is split on spaces into the commands for one cast.
        foreach (var cast in new[] { "Up", "A B", "Down X", "A B X", "Y Y", "Left Right", "A B", "A B X", "Y Y", "Left Right" }) Cast(cast.Split(' '));
        Step("10");
        Assert.Equal("GameClear", Scene);
    }

    [Fact]
    public void LifeStaysWithinItsBoundsMovesTheGaugesAndEndsInGameOver()
    {
        Run("PlayScene_A");
        var character = Get<CharacterManager>("Player");
        var life = Get<Player_Life>("HP");
        // Damage moves the HP and green gauges at once, while the red gauge follows over the next
        // second.
        character.getDamage(30);
        Assert.Equal(70, life.Life);
        Assert.Equal(new[] { 0.7f, 0.7f, 1 }, new[] { "HPGauge", "GreenGauge", "RedGauge" }.Select(n => Get<Image>(n).fillAmount));
        Step("1");
        Assert.Equal(0.7f, Get<Image>("RedGauge").fillAmount);
        // Healing 50 from 70 is capped at 100. The green gauge jumps to full and the HP gauge
        // catches up a second later.
        character.getHeal(50);
        Assert.Equal(100, life.Life);
        Assert.Equal(new[] { 0.7f, 1, 1 }, new[] { "HPGauge", "GreenGauge", "RedGauge" }.Select(n => Get<Image>(n).fillAmount));
        Step("1");
        Assert.Equal(1, Get<Image>("HPGauge").fillAmount);
        // Damage plays se1 and healing plays se2.
        Assert.Equal(new[] { "SE plays se1 once at volume 0.8", "SE plays se2 once at volume 0.8" }, Engine.output.Where(l => l.StartsWith("SE")));
        // Down 20 and up 10 nets 90, so the red gauge settles at 0.9. Up 10 to 100 and down 30
        // nets 70, so the HP gauge settles at 0.7.
        character.getDamage(20);
        character.getHeal(10);
        Step("1");
        Assert.Equal(0.9f, Get<Image>("RedGauge").fillAmount);
        character.getHeal(10);
        character.getDamage(30);
        Step("1");
        Assert.Equal(0.7f, Get<Image>("HPGauge").fillAmount);
        // Damage beyond the remaining life clamps it to 0, and GameOver loads after about 2 s.
        character.getDamage(150);
        Assert.Equal(0, life.Life);
        Step("2.1");
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void LifeTestButtonsDamageAndHeal()
    {
        // Each Damage click takes 5, 100 to 95 to 90, and the Heel click gives 5 back.
        Run("LifeTest", "click Damage", "click Damage");
        Assert.Equal(90, Get<Player_Life>("HP").Life);
        Step("click Heel");
        Assert.Equal(95, Get<Player_Life>("HP").Life);
    }

    [Fact]
    public void GamePadTesterShowsHeldInputsAndTheirRelease()
    {
        // While held, A lights its image green and the left stick moves its image 40 to the right
        // of 600. The untouched right stick shows grey, and the half-pulled trigger sets its
        // slider to 0.5. Releasing everything restores each of them.
        Run("GamePadTest", "0.1 joystick button 0; L_Stick_H=1; L_Trigger=0.5; joystick button 9");
        var tester = Get<GamePadInputTester>("Canvas");
        Assert.True(tester.A_Button_Push);
        Assert.Equal(Color.HSVToRGB(1 / 3f, 1, 0.5f), tester.ABXY_Image[0].color);
        Assert.Equal(640, tester.L_Stick_Image.transform.position.x);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), tester.R_Stick_Image.color);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), tester.Trigger_Image[0].color);
        Assert.Equal(0.5f, tester.Trigger_Slider[0].value);
        Step("0.02");
        Assert.False(tester.A_Button_Push);
        Assert.Equal(600, tester.L_Stick_Image.transform.position.x);
        Assert.Equal(Color.white, tester.Trigger_Image[0].color);
        Assert.Equal(0, tester.Trigger_Slider[0].value);
    }

    [Fact]
    public void DragCameraFollowsTheMouseAndZoomsOnAQuickDoubleClick()
    {
        // Dragging from the screen centre by 108 by 54 pixels moves the camera down and to the
        // left, to about (-1.47, -0.74).
        Run("DragCamera", "0.5", "0.1 mouse 0; mousePosition=960,540", "0.5 mouse 0; mousePosition=1068,594");
        var camera = Camera.main;
        Assert.InRange(camera.transform.position.x, -1.48f, -1.46f);
        Assert.InRange(camera.transform.position.y, -0.74f, -0.73f);
        // Two clicks 0.05 s apart set the size to 1, and clicks 0.5 s apart leave it unchanged.
        Step("0.5", "0.05 mouse 0", "0.05", "0.05 mouse 0");
        Assert.Equal(1, camera.orthographicSize);
        Step("0.5", "0.05 mouse 0", "0.5", "0.05 mouse 0");
        Assert.Equal(1, camera.orthographicSize);
        // The last slow click and this one come 0.05 s apart, so they form a quick pair that sets
        // the size to 7.35.
        Step("0.05", "0.05 mouse 0");
        Assert.Equal(7.35f, camera.orthographicSize);
    }
}
