/*
 * Checks the game through the example host: each test drives it with the same typed commands as
 * the console, through Program.Run, then reads the scene's objects by name with Program.Find. The
 * constructor restarts the host on the menu in English, so every test begins from the menu and
 * opens the game with "button Start". Output strings from Run are kept when a test counts events,
 * since each event name is printed once per firing. The host's state is static, hence tests run
 * one at a time.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Language = DictionaryManager.Language;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Un test par tâche du jeu, à travers les scènes de l'exemple, puis les règles dont elles dépendent.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // xUnit makes a new instance for each test, so each one starts from a freshly built menu
        // in English with no joystick.
        Program.Start();
    }

    private static Dictionary Current => Program.Languages.Current;

    /// <summary>
    /// Runs the commands in order and joins their outputs, so event counts span all of them.
    /// </summary>
    private static string Run(params string[] p_commands) => string.Concat(p_commands.Select(Program.Run));

    private static T Get<T>(string p_name) => Program.Find(p_name).GetComponent<T>();

    private static string Text(string p_name) => Get<TMP_Text>(p_name).text;

    /// <summary>
    /// "a X b X" split on "X" gives three parts, so the count is two.
    /// </summary>
    private static int Count(string p_output, string p_event) => p_output.Split(p_event).Length - 1;

    private static string[] Sprites() => new[] { "InteractionActionButton", "UseActionButton" }.Select(n => Get<Image>(n).sprite.name).ToArray();

    [Fact]
    public void MenuShowsStartTextsAndStartOpensGame()
    {
        // Locked beforehand so the check below shows that opening the menu sets the cursor free.
        Cursor.lockState = CursorLockMode.Locked;
        Program.Start();
        Assert.Equal("Press Start", Text("StartText1"));
        Assert.Equal("Keypad 1: French, keypad 2: English", Text("StartText2"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Only the scene line: the game opens at the frame's end and no frame has run in it yet,
        // so none of its texts has been set.
        Assert.Equal("scene Game\n", Run("button Start"));
    }

    [Fact]
    public void KeypadKeysSwitchLanguage()
    {
        // Keypad 1 switches to French and keypad 2 back to English.
        Run("key Keypad1");
        Assert.Equal("Appuyez sur Start", Text("StartText1"));
        Assert.Equal(Language.FRENCH, Program.Languages.GetLanguage());
        Run("key Keypad2");
        Assert.Equal("Press Start", Text("StartText1"));
        Assert.Equal(Language.ENGLISH, Program.Languages.GetLanguage());
    }

    [Fact]
    public void LanguageRules()
    {
        Run("key Keypad1");
        // Both keys down in one frame end in English.
        Input.KeysDown.UnionWith(new[] { KeyCode.Keypad1, KeyCode.Keypad2 });
        Host.RunFrame(0.1f);
        Assert.Equal(Language.ENGLISH, Program.Languages.GetLanguage());

        var french = new Dictionary();
        var unmapped = new Dictionary();
        var manager = ScriptableObject.CreateInstance<DictionaryManager>()
            .Set("m_languages", new System.Collections.Generic.Dictionary<Language, Dictionary> { [Language.FRENCH] = french });
        // The manager maps only French, so switching to English leaves the current data as it was
        // while the language still reads English.
        manager.Current = unmapped;
        manager.SetEnglish();
        Assert.Same(unmapped, manager.Current);
        Assert.Equal(Language.ENGLISH, manager.GetLanguage());
        manager.SetFrench();
        Assert.Equal(Language.FRENCH, manager.GetLanguage());
    }

    [Fact]
    public void FallingOpensCreditsAndROpensMenu()
    {
        Run("button Start", "key R");
        Assert.Equal("Menu", Host.SceneName);
        // A player moved below the level opens the credits once a few frames have run.
        Run("button Start", "move Player 0 -101 0", "wait 0.05");
        Assert.Equal("Credits", Host.SceneName);
    }

    [Fact]
    public void CreditsRewindThenScrollThenFadeThenMenu()
    {
        Run("button Start", "move Player 0 -200 0", "wait 0.05");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Transform text = Program.Find("CreditsText").transform;
        Image overlay = Get<Image>("Overlay");
        AudioSource music = Get<AudioSource>("CreditsManager");
        float y = text.localPosition.y;
        float alpha = overlay.color.a;
        // During the rewind the text moves down, as its speed is negative, and the overlay's alpha
        // changes.
        Run("wait 0.1");
        Assert.True(text.localPosition.y < y);
        Assert.NotEqual(alpha, overlay.color.a);

        // After about 1.3 s the overlay is off and the music clip plays while the text moves up.
        Run("wait 1.2");
        Assert.False(overlay.enabled);
        Assert.Equal("Music", music.clip.name);
        y = text.localPosition.y;
        Run("wait 0.1");
        Assert.True(text.localPosition.y > y);

        // About another second fades the music and returns to the menu.
        Run("wait 1");
        Assert.True(music.volume < 0.05f);
        Assert.Equal("Menu", Host.SceneName);
    }

    [Fact]
    public void PanelsShowTheirTextInTheCurrentLanguage()
    {
        string[] panels = { "FirstDoorMessage", "PaperMessage", "PlantInfoPaper", "SurchauffeDoorMessage", "EndMessage" };
        // A local function, so the expected texts are read again after the language changes.
        string[] Expected() => new[] { Current.misc.FirstDoorMessage, Current.misc.PaperMessage, Current.misc.PlantInfoPaperMessage, Current.misc.DoorSurchauffeMessage, Current.misc.EndMessage };
        Run("button Start", "wait 0.05");
        Assert.Equal(Expected(), panels.Select(Text));
        Run("key Keypad1");
        Assert.Equal("Il fait froid ici", Text("PaperMessage"));
        Assert.Equal(Expected(), panels.Select(Text));
    }

    [Fact]
    public void ActionHintShowsWhatCanAndCannotBeDone()
    {
        Run("button Start", "wait 0.05", "call InteractionAction DisplayCustomMessage CAN Open the door");
        TMP_Text text = Get<TMP_Text>("InteractionActionText");
        GameObject button = Program.Find("InteractionActionButton");
        // A possible action shows in yellow with its button, an impossible one in red without it.
        Assert.Equal(("Open the door", Color.yellow, true), (text.text, text.color, button.activeInHierarchy));
        Run("call InteractionAction DisplayCustomMessage CANNOT Locked");
        Assert.Equal(("Locked", Color.red, false), (text.text, text.color, button.activeInHierarchy));

        Run("call InteractionAction DisplayNoInteractionMessage", "call UseAction DisplayNoInteractionMessage");
        Assert.Equal(Current.interactions.CannotInteract, text.text);
        Assert.Equal(Current.usages.CannotUse, Text("UseActionText"));
        Run("call InteractionAction DisplayCustomMessage CAN Grab", "call InteractionAction DisplayNothing");
        Assert.False(text.gameObject.activeInHierarchy || button.activeInHierarchy);
    }

    [Fact]
    public void CannotMessagesTurnedOffHideTheLayout()
    {
        Run("button Start", "wait 0.05", "call UseAction DisplayCustomMessage CAN Water the plant");
        // Turning the flag off in the running scene makes a CANNOT message hide the text and the
        // button instead of showing them.
        Get<InteractionActionLayout>("UseAction").Set("m_displayCannotMessages", false);
        Run("call UseAction DisplayCustomMessage CANNOT Empty");
        Assert.False(Program.Find("UseActionText").activeInHierarchy || Program.Find("UseActionButton").activeInHierarchy);
    }

    [Fact]
    public void ButtonIconsFollowTheLastDeviceUsed()
    {
        // No joystick is connected, so the icons start on mouse and keyboard.
        Run("button Start", "wait 0.05");
        Assert.Equal(new[] { "InteractMouseKeyboard", "UseMouseKeyboard" }, Sprites());
        Run("key JoystickButton0");
        Assert.Equal(new[] { "InteractGamepad", "UseGamepad" }, Sprites());
        Run("key Mouse0");
        Assert.Equal(new[] { "InteractMouseKeyboard", "UseMouseKeyboard" }, Sprites());
    }

    [Fact]
    public void ButtonIconsStartOnGamepadWithAJoystick()
    {
        // The joystick is connected before the game opens, so it is there when the game's scripts
        // first look for one.
        Run("joystick Pad", "button Start", "wait 0.05");
        Assert.Equal(new[] { "InteractGamepad", "UseGamepad" }, Sprites());
    }

    [Fact]
    public void ChimneyDrivesItsParticlesAndSound()
    {
        Run("button Start", "call Chimney SetState true");
        ParticleSystem particles = Get<ParticleSystem>("Chimney");
        AudioSource sound = Get<AudioSource>("Chimney");
        Assert.True(Get<Chimney>("Chimney").IsOn() && particles.emission.enabled && sound.isPlaying);
        Run("call Chimney SetState false");
        Assert.False(Get<Chimney>("Chimney").IsOn() || particles.emission.enabled || sound.isPlaying);
    }

    [Fact]
    public void ThermostatFallsWithTheChimneyOnAndFiresAtZero()
    {
        // The chimney runs for about a second before the first reading and forty more before the
        // second; the event fires once as the temperature falls below zero.
        Run("button Start", "wait 0.05", "call Chimney SetState true", "wait 1");
        Assert.Equal("22.0°C", Text("Thermostat"));
        Assert.Equal(1, Count(Run("wait 40"), "NegativeTemperatureEvent"));
        Assert.Equal("-10.0°C", Text("Thermostat"));
    }

    [Fact]
    public void ThermostatRisesWithTheChimneyOffAndFiresOnEachFall()
    {
        Run("button Start", "wait 0.05");
        // Both rates are raised to 20 so the temperature crosses zero several times within
        // seconds; the event fires on each fall, twice here.
        Get<Thermostat>("Thermostat").Set("m_chimneyTempDecrement", 20f).Set("m_defaultTempIncrement", 20f);
        string output = Run("call Chimney SetState true", "wait 1.5", "call Chimney SetState false", "wait 0.5");
        Assert.DoesNotContain("-", Text("Thermostat"));
        output += Run("call Chimney SetState true", "wait 0.5");
        Assert.Equal(2, Count(output, "NegativeTemperatureEvent"));
    }

    [Fact]
    public void PlantGrowsWithPianoThenGuitar()
    {
        Run("button Start", "wait 0.05");
        Transform pot = Program.Find("Pot").transform;
        Transform herb = Program.Find("Herb").transform;
        Vector3 rest = pot.localPosition;
        // The piano shakes the pot; a second later it is back at rest and the herb is at half
        // size.
        Run("call Plant GrowFromPiano", "wait 0.1");
        Assert.NotEqual(rest, pot.localPosition);
        Run("wait 1");
        Assert.Equal(rest, pot.localPosition);
        Assert.Equal(0.5f, herb.localScale.x, 2);
        string output = Run("call Plant GrowFromGuitar", "wait 2");
        Assert.Equal(1f, herb.localScale.x, 2);
        Assert.Equal(1, Count(output, "GrowCompletionEvent"));
    }

    [Fact]
    public void TheSameItemAgainShakesNothingAndFiresNothing()
    {
        // Both instruments have been used once, so playing them again shakes nothing and fires no
        // event.
        Run("button Start", "wait 0.05", "call Plant GrowFromPiano", "call Plant GrowFromGuitar", "wait 1");
        Transform pot = Program.Find("Pot").transform;
        Vector3 rest = pot.localPosition;
        string output = Run("call Plant GrowFromGuitar", "call Plant GrowFromPiano", "wait 0.1");
        Assert.Equal(rest, pot.localPosition);
        Assert.Equal(0, Count(output, "GrowCompletionEvent"));
    }

    [Fact]
    public void SwitchingPointLightsOffOverheatsAndLocksTheSwitches()
    {
        // One of the two point lights off gives 50%; the second gives 100% and fires the event
        // once, and switching it again leaves it off, as the switches are then locked.
        Run("button Start", "wait 0.05", "call Light1 Switch", "wait 0.05");
        Assert.Equal(Current.misc.DoorSurchauffePercentageMessage + "50%", Text("SurchauffeIndicator"));
        string output = Run("call Light2 Switch", "wait 0.05", "call Light2 Switch", "wait 0.05");
        Assert.Equal(Current.misc.DoorSurchauffePercentageMessage + "100%", Text("SurchauffeIndicator"));
        Assert.Equal(1, Count(output, "SurchauffeEvent"));
        Assert.False(Get<Light>("Light2").enabled);
    }

    [Fact]
    public void PlayerHoldsTheTorch()
    {
        // The torch keeps its 0.3 offset in x from the player, so it ends at 5.3.
        Run("button Start", "wait 0.05", "move Player 5 1 0");
        Transform torch = Program.Find("Torch").transform;
        Assert.Same(Program.Find("Player").transform, torch.parent);
        Assert.Equal(5.3f, torch.position.x, 3);
    }
}
