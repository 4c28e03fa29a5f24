// The start. It does Unity's part: builds the assets once, the Home and Game scenes in code, runs
// frames of 1/60 s through the stand-in's loop and reads typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Drives the game from a console. Start registers the scene builders and loads Home. Run turns
/// each typed command into a click, a key or input press, or a number of frames. Show prints the
/// current actors and canvas. The assets root is built on the first Home load and reused after
/// that.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame advances the loop by exactly this step, and Wait turns seconds into a frame
    /// count with it; for example, 0.5 s becomes 30 frames.
    /// </summary>
    public const float frame = 1 / 60f;
    private const string help = "commands: click NAME, key Space|Escape, button Cast, axis X Z, wait SECONDS, show, quit";
    /// <summary>
    /// Built on the first Home load and kept across scene loads, so later Home builds reuse its
    /// children as prefabs.
    /// </summary>
    private static GameObject assets;
    /// <summary>
    /// Set by BuildHome and BuildGame and read only by Show.
    /// </summary>
    private static string scene;

    public static void Main()
    {
        Start();
        Console.WriteLine(help);
        string line;
        // The body is empty because Run does each pass's work inside the condition. The loop stops
        // when Loop.quit is set, when ReadLine returns null at end of input, or when Run returns
        // false for quit.
        while (!Loop.quit && (line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Registers the scenes and loads Home, from a fresh loop.</summary>
    public static void Start()
    {
        Loop.Reset();
        // MakeActor reads this entry for each actor's layer, so it must be set before the Game
        // scene is built.
        LayerMask.layers["Actor"] = 8;
        // Builders are looked up by name, so LoadScene("Home") below runs BuildHome, and loading
        // "Game" later runs BuildGame.
        SceneManager.builders["Home"] = BuildHome;
        SceneManager.builders["Game"] = BuildGame;
        SceneManager.LoadScene("Home");
        // Runs two frames so the newly built Home scene updates before the first command is read.
        Wait(2 * frame);
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so a blank line gives an empty array. FirstOrDefault then
        // returns null, and the default branch prints the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // The null-conditional covers two cases, a missing object and an object without a
                // Button, and both print the message below.
                Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("no button " + words[1]);
                    break;
                }
                // Invoking onClick runs the listeners added by the scene builders directly. For
                // example, Restart calls controller.Restart and then hides the panel.
                button.onClick.Invoke();
                // Each click, key or button command runs two frames, so its effects appear before
                // the next command is read.
                Wait(2 * frame);
                break;
            case "key":
                // Enum.Parse matches the member name, so "key Space" presses KeyCode.Space.
                Loop.PressKey(Enum.Parse<KeyCode>(words[1]));
                Wait(2 * frame);
                break;
            case "button":
                CrossPlatformInputManager.SetButtonDown(words[1]);
                Wait(2 * frame);
                break;
            case "axis":
                // The invariant culture makes "0.5" parse the same on any system locale. No frames
                // run here; the axes act during a later wait.
                CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                CrossPlatformInputManager.SetAxis("Vertical", float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine(help);
                break;
        }
        return true;
    }

    /// <summary>Runs frames for that long, until the game quits.</summary>
    public static void Wait(float seconds)
    {
        // The count is seconds divided by frame, rounded, with a minimum of one. So "wait 0" still
        // runs one frame and "wait 0.1" runs 6. Loop.quit can end the loop early.
        for (int i = 0; i < Math.Max(1, Math.Round(seconds / frame)) && !Loop.quit; i++)
        {
            Loop.Step(frame);
        }
    }

    private static void Show()
    {
        Console.WriteLine("scene: " + scene);
        // If no Actors object exists, as in Home, the empty array means nothing is printed. The
        // true argument includes inactive actors.
        foreach (Actor a in GameObject.Find("Actors")?.GetComponentsInChildren<Actor>(true) ?? new Actor[0])
        {
            // Lists the class name of each PropEffect component on the actor, separated by spaces.
            string effects = string.Join(" ", a.GetComponents<PropEffect>().Select(e => e.GetType().Name));
            // Depends on the Locked child that MakeActor gives every actor.
            string locked = a.transform.Find("Locked").gameObject.activeSelf ? " locked" : "";
            // type is stored as an int and cast back to ActorType so its name prints. The dying
            // and dead flags are appended only when set.
            Console.WriteLine($"actor {a.nickname}: {(ActorType)a.type} health {a.health}/{a.maxHealth} kills {a.kills} prop {a.propType?.Name ?? "-"} effects [{effects}] at {a.transform.position}{locked}{(a.dying ? " dying" : "")}{(a.dead ? " dead" : "")}");
        }
        if (Camera.main != null)
        {
            Console.WriteLine($"camera at {Camera.main.transform.position} angles {Camera.main.transform.eulerAngles}");
        }
        GameObject canvas = GameObject.Find("Canvas");
        // Lists only direct children that are active themselves. In Home this prints Play, while
        // the hidden Guide1 is left out.
        Console.WriteLine("canvas: " + string.Join(" ", Enumerable.Range(0, canvas.transform.childCount).Select(canvas.transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name)));
        // The false argument skips inactive objects. The canvas itself comes first in the result,
        // and Skip(1) drops it.
        foreach (Transform t in canvas.GetComponentsInChildren<Transform>(false).Skip(1))
        {
            string path = t.name;
            // Builds a slash path relative to the canvas by walking up the parents, for example
            // Leaderboard/Record/Rank/Text.
            for (Transform up = t.parent; up != canvas.transform; up = up.parent)
            {
                path = up.name + "/" + path;
            }
            if (t.GetComponent<Text>() != null)
            {
                Console.WriteLine($"  {path}: \"{t.GetComponent<Text>().text}\"");
            }
            if (t.GetComponent<Image>() is Image image)
            {
                // The cast to RectTransform holds because MakeUI gives every UI object a
                // RectTransform.
                Console.WriteLine($"  {path}: image {image.sprite?.name ?? "-"} fill {image.fillAmount:F2} width {((RectTransform)t).sizeDelta.x:F0} {image.color}");
            }
            if (t.GetComponent<PropButton>() != null)
            {
                // Depends on the Icon child that BuildGame creates under the PropButton.
                Console.WriteLine($"  {path}: scale {t.localScale}, icon rotation {t.Find("Icon").eulerAngles}");
            }
        }
    }

    private static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // Passing false keeps the local position, rotation and scale instead of the world ones.
        // With a null parent the object stays at the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// RectTransform is put first so the object gets it in place of a plain Transform before the
    /// other components are added.
    /// </summary>
    private static GameObject MakeUI(string name, Transform parent, params Type[] types) => Make(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

    private static GameObject Trigger(GameObject go)
    {
        // The object must already have a SphereCollider; otherwise GetComponent returns null and
        // this line throws.
        go.GetComponent<SphereCollider>().isTrigger = true;
        return go;
    }

    /// <summary>Icons, sounds, materials and prefabs, under one inactive root kept across scenes.</summary>
    private static void BuildAssets()
    {
        assets = Make("Assets", null);
        // Objects under an inactive root stay inactive. DontDestroyOnLoad keeps the prefabs valid
        // across scene loads.
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        Transform states = MakeUI("PropStates", assets.transform).transform;
        // Creates one state per concrete PropEffect subclass in the assembly, named after its
        // class. Actor.CreatePropState then finds each one by effect name.
        foreach (Type effect in typeof(PropEffect).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(PropEffect)) && !t.IsAbstract))
        {
            GameObject state = MakeUI(effect.Name, states, typeof(PropState));
            MakeUI("Timer", state.transform, typeof(Image));
            // Stays hidden until Actor.CreatePropState activates it.
            state.SetActive(false);
        }
        MakeUI("Nickname", assets.transform, typeof(Text));
        GameObject bar = MakeUI("HealthBar", assets.transform, typeof(HealthBar));
        HealthBar healthBar = bar.GetComponent<HealthBar>();
        healthBar.highHealthColor = new Color(0.2f, 0.8f, 0.2f);
        healthBar.lowHealthColor = new Color(0.9f, 0.2f, 0.2f);
        healthBar.hurtHealthColor = new Color(1, 0.6f, 0);
        healthBar.healHealthColor = new Color(0.6f, 1, 0.6f);
        // The bar and both of its fill images share the same 200 by 20 size.
        foreach (GameObject part in new[] { bar, MakeUI("SecondaryBar", bar.transform, typeof(Image)), MakeUI("PrimaryBar", bar.transform, typeof(Image)) })
        {
            ((RectTransform)part.transform).sizeDelta = new Vector2(200, 20);
        }
        GameObject prop = Make("Prop", assets.transform, typeof(Prop), typeof(Rigidbody), typeof(SpriteRenderer), typeof(SphereCollider));
        Trigger(prop);
        Make("Trail", prop.transform, typeof(TrailRenderer));
        Trigger(Make("Food", assets.transform, typeof(Food), typeof(SphereCollider)));
    }

    /// <summary>The home screen: the game manager, the play button and the guide.</summary>
    private static void BuildHome()
    {
        // Home can be built more than once, but the assets are made only on the first pass.
        if (assets == null)
        {
            BuildAssets();
        }
        scene = "Home";
        // A new manager is made on every Home build, but GameManager.Awake keeps only the first
        // one and later ones destroy themselves.
        GameManager manager = Make("GameManager", null, typeof(GameManager), typeof(AudioSource)).GetComponent<GameManager>();
        manager.nicknamePrefab = assets.transform.Find("Nickname").gameObject;
        manager.propStatesPrefab = assets.transform.Find("PropStates").gameObject;
        manager.healthBarPrefab = assets.transform.Find("HealthBar").gameObject;
        manager.propPrefab = assets.transform.Find("Prop").gameObject;
        manager.foodPrefab = assets.transform.Find("Food").gameObject;
        // Makes one sprite per PropState, named after its effect class, so GetPropIcon(type.Name)
        // finds an icon for each effect.
        manager.propIcons = assets.transform.Find("PropStates").GetComponentsInChildren<PropState>(true).Select(s => new Sprite { name = s.name }).ToArray();
        // Clips are named so PlaySound can find them by name.
        manager.sounds = new[] { "hit", "hurt", "die", "get_prop", "cast_prop", "win", "lose" }.Select(s => new AudioClip { name = s }).ToArray();
        manager.sneakMaterials = new[] { new Material { name = "sneak" } };
        manager.poisonMaterials = new[] { new Material { name = "poison" } };
        Transform canvas = MakeUI("Canvas", null).transform;
        MakeUI("Play", canvas, typeof(Button), typeof(PlayButton));
        GameObject guide = MakeUI("Guide1", canvas);
        // The listener goes through GameManager.instance, which is the kept manager, not the local
        // one made above.
        MakeUI("Go", guide.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => GameManager.instance.LoadScene("Game"));
        guide.SetActive(false);
        Make("HomeController", null, typeof(HomeController));
    }

    /// <summary>The map: camera, canvas, controller, the player and three rivals, prop boxes.</summary>
    private static void BuildGame()
    {
        scene = "Game";
        GameObject camera = Make("Main Camera", null, typeof(Camera));
        // Places the camera 10 up and 8 back, tilted down 50 degrees toward the actors near the
        // origin.
        camera.transform.position = new Vector3(0, 10, -8);
        camera.transform.eulerAngles = new Vector3(50, 0, 0);
        Transform canvas = MakeUI("Canvas", null).transform;
        foreach (string parent in new[] { "Nicknames", "PropStates", "HealthBars" })
        {
            MakeUI(parent, canvas);
        }
        Leaderboard leaderboard = MakeUI("Leaderboard", canvas, typeof(Leaderboard)).GetComponent<Leaderboard>();
        Transform record = MakeUI("Record", leaderboard.transform, typeof(Image)).transform;
        Transform rank = MakeUI("Rank", record).transform;
        MakeUI("Image", rank, typeof(Image));
        MakeUI("Text", rank, typeof(Text));
        MakeUI("Name", record, typeof(Text));
        MakeUI("Kills", record, typeof(Text));
        MakeUI("Icon", MakeUI("PropButton", canvas, typeof(PropButton)).transform, typeof(Image));
        GameObject panel = MakeUI("GameOverPanel", canvas);
        Make("FlyingProps", null);
        Make("Foods", null);
        GameController controller = Make("GameController", null, typeof(GameController)).GetComponent<GameController>();
        // Each button calls the controller and then hides the panel.
        MakeUI("Restart", panel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => { controller.Restart(); panel.SetActive(false); });
        MakeUI("Revive", panel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => { controller.Revive(); panel.SetActive(false); });
        panel.SetActive(false);
        Transform actors = Make("Actors", null).transform;
        leaderboard.playerParent = actors;
        // The cast holds because Player is the first type passed, and GetComponent<Actor> returns
        // it as an Actor subclass.
        controller.player = (Player)MakeActor(actors, "Player", ActorType.Rock, new Vector3(0, 0, 0), new Color(1, 1, 0.3f), typeof(Player), typeof(PlayerMove), typeof(PlayerCast));
        MakeActor(actors, "Blade", ActorType.Scissors, new Vector3(5, 0, 0), new Color(0.3f, 0.6f, 1), typeof(Actor));
        MakeActor(actors, "Sheet", ActorType.Paper, new Vector3(0, 0, 10), new Color(1, 0.4f, 0.8f), typeof(Actor));
        MakeActor(actors, "Stone", ActorType.Rock, new Vector3(-10, 0, 0), new Color(1, 0.5f, 0.2f), typeof(Actor));
        Transform spawner = Make("PropSpawner", null, typeof(PropSpawner)).transform;
        foreach (float x in new[] { 0f, 4f, -4f })
        {
            // Places three boxes at x = 0, 4 and -4, all at z = -4, under the spawner.
            Trigger(Make("PropBox", spawner, typeof(PropBox), typeof(SphereCollider))).transform.position = new Vector3(x, 0, -4);
        }
    }

    private static Actor MakeActor(Transform parent, string nickname, ActorType type, Vector3 position, Color color, params Type[] types)
    {
        // A SphereCollider is appended so that Trigger below finds one.
        GameObject go = Make(nickname, parent, types.Append(typeof(SphereCollider)).ToArray());
        go.layer = LayerMask.layers["Actor"];
        go.transform.position = position;
        Trigger(go);
        Actor actor = go.GetComponent<Actor>();
        actor.nickname = nickname;
        // Stored as an int; Actor.SetType later wraps any value into the range 0 to 2.
        actor.type = (int)type;
        actor.color = color;
        // Gives each body its own material named after the actor. Actor.OnAwake records these as
        // the materials to restore.
        Make("Body", go.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().materials = new[] { new Material { name = nickname } };
        foreach (string mark in new[] { "Fast", "Healing", "Shield", "Slow", "Locked" })
        {
            // Starts every mark hidden. Actor.SetEffectActive and SetLocked find them by these
            // names.
            Make(mark, go.transform).SetActive(false);
        }
        return actor;
    }
}
