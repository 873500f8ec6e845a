// The start: plays Unity's part for the game's scripts. It loads the language assets, builds the
// three scenes in code, runs the frames and turns typed commands into the input a player gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length of every simulated frame in seconds; each "key" or "button" command runs exactly one
    /// frame of it, and "wait 1" runs about sixty.
    /// </summary>
    private const float c_frame = 1 / 60f;

    /// <summary>
    /// Name to object for the open scene, filled by Make and emptied by the Register wrapper before
    /// each build; a second object made with the same name replaces the first here, so names must
    /// differ for Find to reach both, while objects switched off stay findable.
    /// </summary>
    private static readonly Dictionary<string, GameObject> m_objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Last text reported for each text component, so ReportChanges prints only texts that changed
    /// since the previous command; emptied when the scene changes.
    /// </summary>
    private static readonly Dictionary<TMP_Text, string> m_shownTexts = new Dictionary<TMP_Text, string>();
    private static readonly StringBuilder m_output = new StringBuilder();
    /// <summary>
    /// Starts null, so the first ReportChanges always prints the opening scene.
    /// </summary>
    private static string m_shownScene;
    /// <summary>
    /// Starts at None, the enum's default, so a cursor left at None is never reported and only a
    /// change away from the last printed mode is.
    /// </summary>
    private static CursorLockMode m_shownCursor;

    /// <summary>
    /// L'asset de langues, partagé par toutes les scènes.
    /// </summary>
    public static DictionaryManager Languages { get; private set; }

    /// <summary>
    /// Prints the menu's first frame, then follows one command per line of standard input until it
    /// ends.
    /// </summary>
    public static void Main()
    {
        Console.Write(Start());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    /// <summary>
    /// Charge les langues, enregistre les scènes, ouvre le menu et joue sa première image.
    /// </summary>
    public static string Start()
    {
        // Makes float.Parse in commands and Convert.ChangeType in Call read "0.05" with a point,
        // and numbers print with a point, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Each language file is read from a Languages folder beside the executable and written
        // into the asset's serialized field; a missing file throws here, outside Run's catch, so
        // Start fails.
        Languages = ScriptableObject.CreateInstance<DictionaryManager>().Set("m_languages", new Dictionary<DictionaryManager.Language, Dictionary>
        {
            [DictionaryManager.Language.FRENCH] = LoadLanguage("French"),
            [DictionaryManager.Language.ENGLISH] = LoadLanguage("English"),
        });
        // English is the starting language; the tests expect the menu to say "Press Start" after
        // Start.
        Languages.SetEnglish();

        Register("Menu", BuildMenu);
        Register("Game", BuildGame);
        Register("Credits", BuildCredits);
        // Input is static and Start runs again for each test, so a joystick added by an earlier
        // run would otherwise still be connected at the next Awake.
        Input.Joysticks.Clear();
        // Load only marks the scene as pending; OpenPendingScene builds it now so its objects
        // exist before the first frame runs.
        Host.Load("Menu");
        Host.OpenPendingScene();
        // One frame lets the menu's scripts run Awake, Start and Update, so the returned text
        // already holds "scene Menu" and the menu texts.
        return Run("wait " + c_frame);
    }

    /// <summary>
    /// Suit une commande tapée et rend ce qui a changé.
    /// </summary>
    public static string Run(string p_line)
    {
        // Empty entries are dropped, so a blank line gives null as the first word, runs nothing
        // and still reports changes.
        string[] words = p_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "key":
                    // The key is down for this one frame only, since RunFrame clears the set at
                    // its end; a name that is not a KeyCode member throws and is reported.
                    Input.KeysDown.Add(Enum.Parse<KeyCode>(words[1]));
                    Host.RunFrame(c_frame);
                    break;
                case "button":
                    // The name is what Input.GetButtonDown is asked for, as in "button Start".
                    Input.ButtonsDown.Add(words[1]);
                    Host.RunFrame(c_frame);
                    break;
                case "wait":
                    // The bound is parsed again on each check and frames run while the summed time
                    // is below it, so "wait 0" runs no frame.
                    for (float waited = 0; waited < float.Parse(words[1]); waited += c_frame)
                        Host.RunFrame(c_frame);
                    break;
                case "call":
                    // At most four words, so the last one keeps its spaces: "call
                    // InteractionAction DisplayCustomMessage CAN Open the door" gives the method
                    // "CAN Open the door". No frame runs, so effects that wait for Update show
                    // only after a later command.
                    Call(p_line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries));
                    break;
                case "move":
                    // Sets the world position with no frame run; children follow, as their
                    // position is derived from the parent's.
                    Find(words[1]).transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
                    break;
                case "joystick":
                    // Only connects a joystick; it is seen at the next Awake that reads the
                    // joystick names, as when "button Start" opens the game.
                    Input.Joysticks.Add(words[1]);
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                default:
                    throw new ArgumentException("no such command");
            }
        }
        catch (Exception e)
        {
            // Reflection wraps what an invoked method throws, so the inner exception's message is
            // the one shown; anything the command changed before failing stays changed.
            m_output.AppendLine($"cannot follow \"{p_line}\": {(e.InnerException ?? e).Message}");
        }

        // Changes are reported even after a failure, and the buffer is emptied so each call
        // returns only its own lines, events printed during its frames included.
        ReportChanges();
        string output = m_output.ToString();
        m_output.Clear();
        return output;
    }

    /// <summary>
    /// Donne l'objet de ce nom dans la scène ouverte, actif ou non.
    /// </summary>
    public static GameObject Find(string p_name)
    {
        // An unknown name throws, which Run reports as "cannot follow"; objects of a scene that
        // has been left are no longer in the table.
        return m_objects.TryGetValue(p_name, out GameObject found) ? found : throw new ArgumentException($"no object {p_name}");
    }

    private static Dictionary LoadLanguage(string p_name)
    {
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Languages", p_name + ".json"));
        // IncludeFields makes the serializer fill the public fields of the language data, not only
        // its properties.
        return JsonSerializer.Deserialize<Dictionary>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    // Calls a public method of a component, as the scene's events or the player's interaction
    // would; the last argument takes the rest of the line.
    private static void Call(string[] p_words)
    {
        // Components are tried in the order they were added and the first with a public method of
        // that name is used; GetMethod throws AmbiguousMatchException for an overloaded name,
        // which Run reports.
        foreach (var component in Find(p_words[1]).GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethod(p_words[2]);
            if (method == null)
                continue;

            ParameterInfo[] parameters = method.GetParameters();
            // The split keeps the rest in the last argument: for two parameters, "CAN Open the
            // door" gives "CAN" and "Open the door". A parameterless method ignores any extra
            // words; too few words throw an index error, which is reported.
            string[] arguments = parameters.Length == 0 ? new string[0] : p_words[3].Split(' ', parameters.Length);
            // Enum parameters are parsed by member name and the rest converted from text, so
            // "true" becomes a bool and "0.5" a float.
            method.Invoke(component, parameters.Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, arguments[i])
                : Convert.ChangeType(arguments[i], p.ParameterType)).ToArray());
            return;
        }

        throw new ArgumentException($"no method {p_words[2]} on {p_words[1]}");
    }

    // What a player sees or hears of the object.
    private static void Show(GameObject p_object)
    {
        Transform transform = p_object.transform;
        // The position is local, relative to the parent, and activity counts the parents too.
        m_output.AppendLine($"{p_object.name}: {(p_object.activeInHierarchy ? "active" : "inactive")}, position {transform.localPosition}, " +
            $"scale {transform.localScale}, parent {(transform.parent ? transform.parent.name : "none")}");
        foreach (var component in p_object.GetComponents<Component>())
        {
            // Only texts, images, lights, sounds and particles are described; every other
            // component gives null and is skipped.
            string state = component switch
            {
                TMP_Text text => $"text \"{text.text}\" {text.color}",
                Image image => $"image {(image.enabled ? "shown" : "hidden")}, sprite {(image.sprite ? image.sprite.name : "none")} {image.color}",
                Light light => $"{light.type} light {(light.enabled ? "on" : "off")}",
                AudioSource audio => $"sound {(audio.isPlaying ? "playing" : "stopped")} at volume {audio.volume:0.00}{(audio.clip ? ", clip " + audio.clip.name : "")}",
                ParticleSystem particles => particles.emission.enabled ? "particles emitting" : "no particles",
                _ => null,
            };
            if (state != null)
                m_output.AppendLine("  " + state);
        }
    }

    private static void ReportChanges()
    {
        // A new scene empties the shown texts so that every text of that scene is reported afresh.
        if (Host.SceneName != m_shownScene)
        {
            m_shownScene = Host.SceneName;
            m_shownTexts.Clear();
            m_output.AppendLine("scene " + m_shownScene);
        }

        if (Cursor.lockState != m_shownCursor)
        {
            m_shownCursor = Cursor.lockState;
            m_output.AppendLine("cursor " + m_shownCursor);
        }

        // Only active objects are searched, so a text changed while hidden is reported once its
        // object is shown again.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            // A text that no script has set yet is not shown.
            if (m_shownTexts.GetValueOrDefault(text) != text.text)
            {
                m_shownTexts[text] = text.text;
                m_output.AppendLine($"{text.name}: {text.text}");
            }
        }
    }

    private static void Register(string p_scene, Action p_build)
    {
        Host.Register(p_scene, () =>
        {
            // Emptied first, so Find sees only the objects of the scene being built.
            m_objects.Clear();
            p_build();
        });
    }

    /// <summary>
    /// A child made with a parent keeps its world position, the origin, so its local position
    /// starts at zero when the parent is at the origin too.
    /// </summary>
    private static GameObject Make(string p_name, GameObject p_parent = null)
    {
        var made = new GameObject(p_name);
        if (p_parent)
            made.transform.SetParent(p_parent.transform);
        m_objects[p_name] = made;
        return made;
    }

    /// <summary>
    /// Writes the event's name into the output, so tests can count how often an event fired in what
    /// Run returns.
    /// </summary>
    private static UnityAction Print(string p_event)
    {
        return () => m_output.AppendLine(p_event);
    }

    private static void BuildMenu()
    {
        // The switcher comes first so that the texts show a new language in the same frame.
        Make("LanguageSwitcher").AddComponent<LanguageSwitcher>().Set("m_dictionaryManager", Languages);
        Make("MenuManager").AddComponent<MenuManager>().Set("m_dictionaryManager", Languages)
            .Set("m_text1", Make("StartText1").AddComponent<TextMeshProUGUI>())
            .Set("m_text2", Make("StartText2").AddComponent<TextMeshProUGUI>());
    }

    private static void BuildGame()
    {
        Make("LanguageSwitcher").AddComponent<LanguageSwitcher>().Set("m_dictionaryManager", Languages);

        GameObject player = Make("Player");
        player.transform.position = new Vector3(0, 1, 0);
        GameObject torch = Make("Torch");
        torch.transform.position = new Vector3(0.3f, 1.2f, 0.5f);
        // The torch is given to the player script as a Grabbable; Grab keeps the torch's world
        // place, so the offset of 0.3 in x from the player stays, and moving the player to x 5
        // puts the torch at 5.3.
        player.AddComponent<PlayerTorchAutoGrab>().Set("m_torchInstance", torch.AddComponent<Grabbable>());
        Make("GameManager").AddComponent<GameManager>().Set("m_player", player);

        MakePanel<FirstDoorMessage>();
        MakePanel<PaperMessage>();
        MakePanel<PlantInfoPaper>();
        MakePanel<SurchauffeDoorMessage>();
        MakePanel<EndMessage>();

        Make("InteractionTooltip").AddComponent<InteractionTooltip>()
            .Set("m_interactionAction", MakeLayout("InteractionAction", false))
            .Set("m_useAction", MakeLayout("UseAction", true))
            .Set("m_interactMouseKeyboardButtonSprite", new Sprite { name = "InteractMouseKeyboard" })
            .Set("m_useMouseKeyboardButtonSprite", new Sprite { name = "UseMouseKeyboard" })
            .Set("m_interactGamepadButtonSprite", new Sprite { name = "InteractGamepad" })
            .Set("m_useGamepadButtonSprite", new Sprite { name = "UseGamepad" });
        Make("InputDeviceChecker").AddComponent<InputDeviceChecker>();

        GameObject chimney = Make("Chimney");
        ParticleSystem particles = chimney.AddComponent<ParticleSystem>();
        ParticleSystem.EmissionModule emission = particles.emission;
        // A struct returned by a property cannot have a member assigned directly in C#, so the
        // handle is copied into a local first; the chimney starts with no particles.
        emission.enabled = false;
        Chimney chimneyScript = chimney.AddComponent<Chimney>()
            .Set("m_particleSystem", particles)
            .Set("m_audioSource", chimney.AddComponent<AudioSource>());
        GameObject thermostat = Make("Thermostat");
        thermostat.AddComponent<Thermostat>().Set("m_chimney", chimneyScript).Set("m_text", thermostat.AddComponent<TextMeshPro>())
            .NegativeTemperatureEvent.AddListener(Print("NegativeTemperatureEvent"));

        GameObject plant = Make("Plant");
        Transform herb = Make("Herb", plant).transform;
        herb.localPosition = new Vector3(0, 1, 0);
        herb.localScale = 0.2f * Vector3.one;
        // The herb sits one unit above the pot at a fifth of its size; the tests expect scale 0.5
        // after the piano and 1 after the guitar, and the pot shakes through its ObjectShake.
        plant.AddComponent<Plant>().Set("m_herb", herb).Set("m_pot", Make("Pot", plant).AddComponent<ObjectShake>())
            .GrowCompletionEvent.AddListener(Print("GrowCompletionEvent"));

        foreach (string name in new[] { "Light1", "Light2" })
        {
            GameObject lamp = Make(name);
            // type is a public field, so Set accepts it; only these two point lights get a switch,
            // the directional Sun gets none.
            lamp.AddComponent<LightSwitch>().Set("m_light", lamp.AddComponent<Light>().Set("type", LightType.Point));
        }
        Make("Sun").AddComponent<Light>().type = LightType.Directional;
        GameObject indicator = Make("SurchauffeIndicator");
        indicator.AddComponent<SurchauffeIndicator>().Set("m_dictionaryManager", Languages).Set("m_text", indicator.AddComponent<TextMeshPro>())
            .SurchauffeEvent.AddListener(Print("SurchauffeEvent"));
    }

    /// <summary>
    /// The object is named after the panel's type, so tests find it as "PaperMessage" and so on.
    /// </summary>
    private static void MakePanel<T>() where T : MonoBehaviour, new()
    {
        GameObject panel = Make(typeof(T).Name);
        panel.AddComponent<TextMeshPro>();
        panel.AddComponent<T>().Set("m_dictionaryManager", Languages);
    }

    // A layout with its text and button image as children.
    private static InteractionActionLayout MakeLayout(string p_name, bool p_isUseLayout)
    {
        // Children are named after the layout, such as "InteractionActionText" and
        // "InteractionActionButton", which the tests look up.
        GameObject layout = Make(p_name);
        layout.AddComponent<HorizontalLayoutGroup>();
        return layout.AddComponent<InteractionActionLayout>().Set("m_dictionaryManager", Languages).Set("m_isUseLayout", p_isUseLayout)
            .Set("m_textMesh", Make(p_name + "Text", layout).AddComponent<TextMeshProUGUI>())
            .Set("m_button", Make(p_name + "Button", layout).AddComponent<Image>());
    }

    private static void BuildCredits()
    {
        // The rewind speed is negative so that the rewind ends; the whole runs in about 2 s.
        RectTransform text = Make("CreditsText").AddComponent<RectTransform>();
        // The text starts 400 units up, the same height as the normal end height set below.
        text.localPosition = new Vector3(0, 400, 0);
        GameObject credits = Make("CreditsManager");
        // One audio source plays both clips; the tests tell the phases apart by the clip's name,
        // "Rewind" or "Music".
        credits.AddComponent<CreditsManager>().Set("m_audioSource", credits.AddComponent<AudioSource>()).Set("m_text", text)
            .Set("m_image", Make("Overlay").AddComponent<Image>())
            .Set("m_rewindSound", new AudioClip { name = "Rewind" }).Set("m_normalSound", new AudioClip { name = "Music" })
            .Set("m_rewindScrollSpeed", -100f).Set("m_normalScrollSpeed", 200f).Set("m_normalEndHeight", 400f);
    }
}
