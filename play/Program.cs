/*
 * Drives a scripted play-through. Main chooses the scene and the script source, Load registers the
 * scenes, seeds Random and loads the scene, and Run replays the script one step at a time. In each
 * step Run releases the inputs held by the previous step and applies the new tokens to Input. It
 * then fires any queued UI pointer events once, advances Host frame by frame and prints a state
 * line. State, TitleState and NightState read live objects by tag, name and component type, and F
 * and V format every number with invariant culture and at most two decimals.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start program: builds the scenes, loads MainMenu (or --scene NAME) and runs an input script
/// (file named by the first argument, else standard input), printing the state after each step.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With no file argument the script comes from standard input, and the scene defaults to
        // MainMenu.
        string file = null, scene = "MainMenu";
        for (int i = 0; i < args.Length; i++)
        {
            // "--scene" uses up the argument after it. Any other argument is taken as the script
            // file, and the last one wins: "a.txt --scene Win" gives file a.txt and scene Win.
            if (args[i] == "--scene" && i + 1 < args.Length)
                scene = args[++i];
            else
                file = args[i];
        }
        // Load has to come before Run, because Run takes the loaded scene's EventSystem as its
        // starting point for spotting scene changes.
        Load(scene);
        Run(file != null ? File.ReadAllText(file) : System.Console.In.ReadToEnd(), System.Console.Out);
    }

    /// <summary>
    /// Registers the scenes and loads the first one, from the same random seed on every run.
    /// </summary>
    public static void Load(string scene)
    {
        // Registration comes first so the scene names added to SceneManager exist when Host loads
        // one.
        Scenes.Register();
        // Seeding before the load means that any Random draws made while the scene is built also
        // repeat.
        Random.InitState(0);
        Host.LoadScene(scene);
    }

    /// <summary>
    /// Runs a script of lines `FRAMES token...` (`#` starts a comment). Axes (NAME=value), buttons
    /// (bare names) and mouse buttons (mouse0, mouse1) are held for the step; mouse=X,Y moves the
    /// pointer; key:NAME is pressed and click:/hover:/leave:NAME fire UI pointer events on the
    /// named active object on the step's first frame. Names with spaces go in quotes.
    /// </summary>
    public static void Run(string script, TextWriter output)
    {
        // A load (or reload) of a scene shows as a new EventSystem, which every scene holds.
        var eventSystem = EventSystem.current;
        // These sets collect every axis and button name ever held, so each later step can zero
        // them. They are never cleared.
        var axes = new HashSet<string>();
        var buttons = new HashSet<string>();
        foreach (string raw in script.Split('\n'))
        {
            // Everything after the first '#' is dropped. Blank and comment-only lines are skipped
            // and use no frames.
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0)
                continue;
            // A token is either a non-space run containing one quoted part, or a plain non-space
            // run. The quotes are then removed, so click:"Main Menu" becomes the single token
            // click:Main Menu.
            var tokens = Regex.Matches(line, "\\S*\"[^\"]*\"\\S*|\\S+").Select(m => m.Value.Replace("\"", "")).ToList();
            // The first token must be an integer frame count. int.Parse throws otherwise, which
            // ends the whole run.
            int frames = int.Parse(tokens[0]);

            // Whatever the previous step held is released unless this step holds it again.
            foreach (string axis in axes)
                Input.SetAxis(axis, 0);
            // Zeroing these values is what makes a hold last a single step unless the next line
            // repeats it.
            foreach (string button in buttons)
                Input.SetButton(button, false);
            // Both mouse buttons are released every step, for the same reason.
            Input.SetMouseButton(0, false);
            Input.SetMouseButton(1, false);
            // Pointer events are only collected during the token loop and fired afterwards, so
            // every axis and button of the line is already set when they run.
            var pointerEvents = new List<string>();
            foreach (string token in tokens.Skip(1))
            {
                // eq > 0 requires a name before '=', so a token that starts with '=' falls through
                // to the later branches.
                int eq = token.IndexOf('=');
                // This is tested before the general '=' rule because "mouse=" also contains '='.
                // For example, mouse=100.5,20 sets the pointer to (100.5, 20, 0).
                if (token.StartsWith("mouse="))
                {
                    var xy = token.Substring(6).Split(',');
                    Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0);
                }
                else if (eq > 0)
                {
                    // The axis name is recorded so the next step can reset it. Horizontal=-1
                    // records "Horizontal" and sets it to -1.
                    axes.Add(token.Substring(0, eq));
                    Input.SetAxis(token.Substring(0, eq), Number(token.Substring(eq + 1)));
                }
                else if (token == "mouse0" || token == "mouse1")
                    Input.SetMouseButton(token[5] - '0', true);
                else if (token.StartsWith("key:"))
                    Input.PressKey(System.Enum.Parse<KeyCode>(token.Substring(4)));
                else if (token.Contains(':'))
                    pointerEvents.Add(token);
                else
                {
                    // A bare name is a button, held for this step's frames.
                    buttons.Add(token);
                    Input.SetButton(token, true);
                }
            }
            foreach (string pointerEvent in pointerEvents)
            {
                // A failed pointer event prints a "-- " line and the script carries on.
                string error = Pointer(pointerEvent);
                if (error != null)
                    output.WriteLine("-- " + error);
            }

            // The frame loop stops as soon as a quit is requested, so the remaining frames of the
            // step are not run.
            for (int i = 0; i < frames && !Application.quitRequested; i++)
            {
                Host.Step();
                // This is checked after every frame, so the reported frame is the first one
                // stepped in the new scene. A reload of the same scene is caught as well.
                if (!ReferenceEquals(EventSystem.current, eventSystem))
                {
                    eventSystem = EventSystem.current;
                    output.WriteLine("-- scene " + SceneManager.GetActiveScene().name + " at frame " + Host.Frame);
                }
            }
            // State is printed once per step, after all of its frames.
            output.WriteLine(State());
            if (Application.quitRequested)
            {
                output.WriteLine("-- quit");
                // Returning here skips the rest of the script once a quit has been requested.
                return;
            }
        }
    }

    /// <summary>
    /// click:NAME invokes the Button.onClick of the active object NAME; hover:/leave:NAME invoke
    /// its EventTrigger PointerEnter/PointerExit. Returns an error text, or null.
    /// </summary>
    static string Pointer(string token)
    {
        // A colon is always present, because Run sends only tokens that contain one. The name is
        // everything after the first colon, so it may hold further colons.
        int colon = token.IndexOf(':');
        string kind = token.Substring(0, colon), name = token.Substring(colon + 1);
        if (kind == "click")
        {
            // FindObjectsOfType skips inactive objects, so a button on a hidden panel counts as
            // missing. When several buttons share a name, the first one returned is used.
            var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
            if (button == null)
                return "no active button " + name;
            // The listeners run directly, with no raycast or selection change.
            button.onClick.Invoke();
        }
        else if (kind == "hover" || kind == "leave")
        {
            var trigger = Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => t.gameObject.name == name);
            if (trigger == null)
                return "no active event trigger " + name;
            // "hover" maps to PointerEnter and "leave" maps to PointerExit.
            trigger.Invoke(kind == "hover" ? EventTriggerType.PointerEnter : EventTriggerType.PointerExit);
        }
        else
            return "unknown token " + token;
        return null;
    }

    /// <summary>
    /// Two lines: frame, scene, timeScale, shown menus, selection and playing sounds (with volume
    /// and pitch when not 1); then the scene's own state: the title buttons, flash and controls
    /// page, or Night_01's room, player, torch, HUD, enemies, items, room progress and camera, with
    /// the world's changeable parts (lamp, obstacle, prompt, doors, exits, effects) when they show.
    /// </summary>
    public static string State()
    {
        string scene = SceneManager.GetActiveScene().name;
        // EventSystem.current can be null, for example with no scene loaded. The selection then
        // prints "-".
        var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        // Only playing sources are listed. Volume and pitch are added only when they differ from
        // exactly 1, so a source at volume 0.5 and pitch 1 prints "walking v0.5". Distinct merges
        // identical descriptions.
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying)
            .Select(a => a.name + (a.volume != 1 ? " v" + F(a.volume) : "") + (a.pitch != 1 ? " p" + F(a.pitch) : "")).Distinct();
        string text = "[" + Host.Frame + "] " + scene + " timeScale " + F(Time.timeScale)
            + " pause " + Tagged("ShowOnPause") + " death " + Tagged("ShowOnDeath") + " controls " + Tagged("Controls")
            + " selected " + (selected != null ? selected.name : "-") + " sounds [" + string.Join(", ", sounds) + "]";
        // GameObject.Find and FindGameObjectWithTag see only active objects. A scene with neither
        // a Start object nor a GameController, such as Win, gets just the first line.
        var start = GameObject.Find("Start");
        var gcObject = GameObject.FindGameObjectWithTag("GameController");
        if (scene == "MainMenu" && start != null)
            return text + "\n  " + TitleState(start);
        if (gcObject != null)
            return text + "\n  " + NightState(gcObject.GetComponent<GameController>());
        return text;
    }

    static string TitleState(GameObject start)
    {
        var menu = GameObject.FindGameObjectWithTag("MenuController");
        // The flash is the menu controller's black object when it has one. Otherwise it is an
        // active object named BlackFlash, and "-" is printed when neither exists.
        var black = menu != null ? menu.GetComponent<PauseMenuController>().black : null;
        var flash = black != null ? black : GameObject.Find("BlackFlash");
        var help = Object.FindObjectOfType<ControlsHelp>();
        // eulerAngles.z lies in 0..360. Angles above 180 are shifted down by 360, so a tilt of 355
        // prints as -5.
        float angle = start.transform.eulerAngles.z;
        return "start alpha " + F(start.GetComponent<Image>().color.a)
            + " x " + F(((RectTransform)start.transform).anchoredPosition.x) + " angle " + F(angle > 180 ? angle - 360 : angle)
            + " flash " + (flash == null ? "-" : (flash.activeSelf ? "on" : "off") + " alpha " + F(flash.GetComponent<Image>().color.a))
            + (help == null ? "" : " page " + help.currentControls + " shown [" + string.Join(",", help.controlsArray.Where(i => i.enabled).Select(i => i.name)) + "]");
    }

    /// <summary>
    /// This expects the player, its components and every tagged UI object built for Night_01 to
    /// exist. A missing one throws instead of being skipped.
    /// </summary>
    static string NightState(GameController gc)
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        var health = player.GetComponent<PlayerHealth>();
        var torch = player.GetComponent<TorchLight>();
        var look = player.GetComponent<PlayerAnimation>();
        var batteries = player.GetComponent<InventoryBattery>().batteryList;
        var torchUi = Object.FindObjectOfType<TorchUiControl>();
        // The order here defines the "ui" number: IndexOf + 1 gives 1 to 6 for a matching sprite,
        // and 0 when the Image shows none of them.
        var torchSprites = new[] { torchUi.firstTorch, torchUi.secondTorch, torchUi.thirdTorch, torchUi.fourthTorch, torchUi.fifthTorch, torchUi.sixthTorch };
        var text = new StringBuilder("room " + gc.currentRoom + " player " + V(player.transform.position)
            + " face " + look.currentFace + (player.GetComponent<Animator>().GetBool("Walking") ? " walking" : "")
            + " health " + F(health.currentHealth) + " hearts " + Object.FindObjectOfType<HealthBar>().heartsArray.Count(h => h.enabled)
            + " battery " + torch.currentBattery + " torch " + (torch.Torch_On ? "on" : "off") + " focus " + (torch.Focus_On ? "on" : "off")
            + " beam " + F(torch.torch_Light.spotAngle) + " ui " + (System.Array.IndexOf(torchSprites, torchUi.GetComponent<Image>().sprite) + 1)
            + " carried " + batteries.Count + " icons " + Object.FindObjectOfType<BatteryIconController>().batteryArray.Count(b => b.GetComponent<SpriteRenderer>().enabled)
            + " text " + GameObject.FindGameObjectWithTag("UI Battery Amount").GetComponent<Text>().text);

        text.Append(" enemies [" + string.Join(", ", GameObject.FindGameObjectsWithTag("Enemy").Select(e =>
        {
            var enemy = e.GetComponent<Enemy>();
            var state = e.GetComponent<EnemyStateController>().currentState;
            // Only direct children are checked, by the "Warning" prefix of their names.
            bool warned = Enumerable.Range(0, e.transform.childCount).Any(i => e.transform.GetChild(i).name.StartsWith("Warning"));
            return e.name + " " + V(e.transform.position) + " " + F(e.GetComponent<EnemyStats>().health) + " " + (state != null ? state.name : "-")
                + " " + e.GetComponent<EnemyAnimation>().currentFace + (enemy.burnPrefab.activeSelf ? " burn" : "")
                + (enemy.burnFocusPrefab.activeSelf ? " focusburn" : "") + (warned ? " warning" : "");
        })) + "]");
        var items = Object.FindObjectsOfType<BatteryItem>().Select(b => "battery " + V(b.transform.position))
            .Concat(Object.FindObjectsOfType<HealthItem>().Select(h => "health " + V(h.transform.position)));
        text.Append(" items [" + string.Join(", ", items) + "]");
        // currentRoom is 1-based and clamped to the handler array. Room 1 maps to index 0, and
        // with two handlers a room of 3 or more maps to index 1.
        var handler = gc.spawnHandler[Mathf.Clamp(gc.currentRoom - 1, 0, gc.spawnHandler.Length - 1)].GetComponent<EnemySpawnHandler>();
        var camera = Camera.main;
        text.Append(" defeated " + handler.EnemiesDefeated + "/" + handler.TotalToDefeat
            + " camera " + (camera != null ? V(camera.transform.position) + " size " + F(camera.orthographicSize) : "-") + " "
            + (gc.cameraFollowing ? "follows" : gc.cutScening ? "pans" : gc.unCutSceneing ? "returns" : "still")
            + " gameover " + F(gc.gameOverText.GetComponent<SpriteRenderer>().color.a)
            + " fade " + F(GameObject.FindGameObjectWithTag("ShowOnTrans").GetComponent<Image>().color.a));

        // The parts of the world that change, shown only while they differ from the start.
        float red = GameObject.FindGameObjectWithTag("Damage").GetComponent<Image>().color.a;
        float dark = Object.FindObjectOfType<HealthDarkness>().canvasGroup.alpha;
        // The prompt is found by name and is expected to exist. It is reported only while its
        // sprite alpha is above 0.
        var prompt = GameObject.Find("Interact Prompt");
        var lamp = GameObject.Find("Light Source");
        var obstacle = Object.FindObjectOfType<Obstacles>();
        var wardrobe = Object.FindObjectOfType<SpriteRenderOrder>();
        // Each exit name is listed only while an active object with that name exists.
        var exits = new[] { "Door Light 1", "Exit 1", "Exit" }.Where(n => GameObject.Find(n) != null);
        // Effects with the same name are listed once, however many copies are alive.
        var effects = Object.FindObjectsOfType<ParticleAutoDestroy>().Select(p => p.name).Distinct();
        text.Append((red > 0 ? " red " + F(red) : "") + (dark > 0 ? " darkness " + F(dark) : "")
            + (prompt.GetComponent<SpriteRenderer>().color.a > 0 ? " prompt " + V(prompt.transform.position) : "")
            + (lamp != null ? " lamp scale " + F(lamp.transform.localScale.x) : "")
            + (obstacle != null && obstacle.childObj != null && !obstacle.childObj.activeSelf ? " rubble gone" : "")
            + (obstacle != null && obstacle.flip ? " rubble timer " + F(obstacle.flipTimer) : "")
            + (wardrobe != null && wardrobe.playerAbove ? " wardrobe in front" : "")
            + " doors " + Tagged("Door") + (exits.Any() ? " exits [" + string.Join(",", exits) + "]" : "")
            + (effects.Any() ? " effects [" + string.Join(",", effects) + "]" : ""));
        return text.ToString();
    }

    static string Tagged(string tag)
    {
        // Gives "[]" when no active object has the tag.
        return "[" + string.Join(",", GameObject.FindGameObjectsWithTag(tag).Select(g => g.name)) + "]";
    }

    static float Number(string text)
    {
        // The invariant culture keeps '.' as the decimal separator whatever the system locale is.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static string F(float value)
    {
        // "0.##" rounds to at most two decimals and drops trailing zeros: 3 prints "3", 0.5 prints
        // "0.5" and 1.256 prints "1.26".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string V(Vector3 v)
    {
        // z is left out, so positions print as "(x,y)".
        return "(" + F(v.x) + "," + F(v.y) + ")";
    }
}
