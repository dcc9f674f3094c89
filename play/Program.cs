// The start: does the engine's part for the scripts of src/ on the stand-ins of stubs/. It builds the
// Menu and Level scenes in code (no art), loads one, runs the frame loop and takes typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game scripts headlessly from standard input: Main loads the scene named by the first
/// argument, or Menu, then hands each input line to Command until input ends. Nothing advances on
/// its own, since every frame comes from Start or from a command, and each Engine.Frame is one
/// fixed step. Start registers the Menu and Level builders with SceneManager. Each builder makes
/// its objects with Make, sets the fields a designer would set, and takes prefab templates out of
/// the scene with Engine.Prefab before any frame runs. Show prints the live objects so a run can be
/// inspected.
/// </summary>
public static class Play
{
    public static void Main(string[] args)
    {
        // With no argument the Menu scene loads. For a name with no registered builder, LoadScene
        // only logs and returns, so the scene stays empty.
        Start(args.Length > 0 ? args[0] : "Menu");
        // Runs until input ends. Each line is handled in full before the next is read, and no
        // frames pass between lines except those the commands run.
        for (string line; (line = Console.ReadLine()) != null;)
            Command(line);
    }

    // Registers the scenes, loads one and runs its first frame.
    public static void Start(string scene)
    {
        // float.Parse in Command and Mouse reads the current culture, so this makes "0.5" parse as
        // one half on any machine and keeps printed numbers with a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The builders must be in this table before LoadScene, which looks the name up here and
        // runs the builder after clearing the old scene. Later loads of Menu or Level go through
        // the same table.
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Level"] = Level;
        SceneManager.LoadScene(scene);
        // One frame at once, so the new objects' Start methods run before the first command.
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries lets words be split by several spaces. A blank line gives no words,
        // which the empty case ignores.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                // Two frames. The first has the button held, so Engine.Mouse sends OnMouseDown to
                // the object under the point. The second has it up, which sends OnMouseUp.
                case "click":
                    Mouse(words, true);
                    Mouse(words, false);
                    break;
                case "press":
                // One held frame. The first held frame counts as the button going down, and each
                // later one sends OnMouseDrag to the pressed object, so a drag is a press, then
                // drag lines with new points, then release.
                case "drag":
                    Mouse(words, true);
                    break;
                case "release":
                    Mouse(words, false);
                    break;
                case "wait":
                    // Seconds become whole fixed frames of Time.deltaTime: wait 1 runs 50 frames
                    // and wait 0.5 runs 25. A zero or negative time runs none.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); i > 0; i--)
                        Engine.Frame();
                    break;
                case "send":
                    // The fourth word, or null when there is none, goes to the named method as its
                    // argument. The frame after it runs whether or not the object was found.
                    GameObject g = GameObject.Find(words[1]);
                    if (g == null)
                        Console.WriteLine("No object named " + words[1]);
                    else
                        g.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                    Engine.Frame();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Cannot read: " + line);
        }
    }

    // One frame with the button held or not, at the point that the command names, if it names one.
    static void Mouse(string[] words, bool held)
    {
        // Without coordinates the mouse stays where the last command put it. A single coordinate
        // makes words[2] fail, which Command reports as unreadable.
        if (words.Length > 1)
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
        // Engine.Frame compares held with its value in the frame before, which is how it tells a
        // press from a drag and a release.
        Input.held = held;
        Engine.Frame();
    }

    static void Show()
    {
        foreach (GameObject g in Engine.Live())
        {
            string line = g.name + " [" + g.tag + "] at " + g.transform.position;
            // With no MainCamera, s is zero, and its z of 0 skips the screen part, as does a point
            // level with or behind the camera. In Level the Player at the origin is 22.6 units
            // straight ahead of the camera at (0, 16, -16) tilted 45 degrees, so it prints as
            // screen 400 300.
            Vector3 s = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(g.transform.position);
            if (s.z > 0 && !(g.transform is RectTransform))
                line += " screen " + Math.Round(s.x) + " " + Math.Round(s.y);
            Animator a = g.GetComponent<Animator>();
            if (a != null && a.state != null)
                line += " playing " + a.state;
            Text t = g.GetComponent<Text>();
            if (t != null)
                line += " text " + t.text;
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The component types go to the GameObject constructor, and the parent is set before the
    /// position.
    /// </summary>
    static GameObject Make(string name, string tag, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.tag = tag;
        g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    static void Menu()
    {
        Make("Main Camera", "MainCamera", null, new Vector3(0, 1, -10), typeof(Camera));
        Make("Ad", "Untagged", null, Vector3.zero, typeof(MainMenuAd));
        Music music = Make("Music", "Untagged", null, Vector3.zero, typeof(Music)).GetComponent<Music>();
        music.ac1 = new AudioClip("theme");
        music.ac2 = new AudioClip("click");
        music.vol = 0.5f;
        // The SoundButton hangs under Music and gets only the click clip.
        Make("SoundButton", "Untagged", music.transform, Vector3.zero, typeof(Music2)).GetComponent<Music2>().ac2 = new AudioClip("click");
        Make("PlayButton", "Untagged", null, Vector3.zero, typeof(OnButtonsClick));
    }

    // A villager, knight or warrior: its script and body, and child 0 with its HP and animator.
    static GameObject Character(string name, string tag, Transform parent, Vector3 position, Type script)
    {
        // The attack clip lasts 1 second, which is 50 frames. When it ends, the animator sends
        // Kick to the Body object, not to the character's root.
        GameObject g = Make(name, tag, parent, position, script, typeof(Rigidbody), typeof(CapsuleCollider), typeof(PKick));
        Make("Body", "Untagged", g.transform, position, typeof(HPup), typeof(Animator)).GetComponent<Animator>().AddClip("attack", 1f, "Kick");
        return g;
    }

    // A village turned to face one way, with its home as child 0 and two villagers under the home.
    static void Village(Transform villages, int number, Vector3 position, float turn)
    {
        Transform village = Make("Village" + number, "Untagged", villages, position).transform;
        village.rotation = Quaternion.Euler(0, turn, 0);
        Transform home = Make("Home", "Untagged", village, position).transform;
        for (int i = 0; i < 2; i++)
        {
            // Villagers are numbered on from the village number: village 1 holds Villager1 and
            // Villager2, and village 2 holds Villager3 and Villager4, half a unit to either side
            // of the home.
            Humans villager = Character("Villager" + (number * 2 - 1 + i), "Human", home, position + new Vector3(i - 0.5f, 0, 0), typeof(Humans)).GetComponent<Humans>();
            villager.speed = 2;
            villager.walk = 0.5f;
            villager.postRange = 2;
        }
    }

    static void Level()
    {
        GameObject cam = Make("Main Camera", "MainCamera", null, new Vector3(0, 16, -16), typeof(Camera), typeof(CamShaking));
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);
        // The ground box is 100 by 1 by 100 and sits half a unit down, so its top face is at y =
        // 0. The wall spans y 0 to 2.
        Make("Ground", "Ground", null, new Vector3(0, -0.5f, 0), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        Make("Wall", "Wall", null, new Vector3(-9, 1, -4), typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(1, 2, 4);

        GameObject player = Make("Player", "Player", null, Vector3.zero, typeof(PlayerController), typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(ActionWithEnemy), typeof(Health));
        // Both clips send their events to the Player's own object once their length has passed:
        // Attack after 50 frames, Jump after 25.
        player.GetComponent<Animator>().AddClip("Attack", 1f, "ShakeCam", "Kick", "StopEating");
        player.GetComponent<Animator>().AddClip("Jump", 0.5f, "EndJump");
        PlayerController controller = player.GetComponent<PlayerController>();
        controller.velocity = 0.1f;
        controller.camShaking = cam.GetComponent<CamShaking>();
        controller.positionCursor = Make("Cursor", "Untagged", null, new Vector3(0, 0, 100), typeof(SpriteRenderer));
        controller.botBound = Make("BotBound", "Untagged", null, new Vector3(-12, 0, -12)).transform;
        controller.topBound = Make("TopBound", "Untagged", null, new Vector3(12, 0, 12)).transform;
        // The PowerKick sits on the Hand: the Attack clip's Kick event reaches every behaviour of the
        // Player, and PlayerController.Kick hands it on, so a PowerKick there would kick twice.
        controller.hand = Make("Hand", "Untagged", player.transform, new Vector3(0, 1, 0.5f), typeof(PowerKick)).transform;
        controller.powerKick = controller.hand.GetComponent<PowerKick>();

        Transform knights = Make("Knights", "Untagged", null, Vector3.zero).transform;
        for (int i = 1; i <= 3; i++)
        {
            // The knights stand at x = -2, 0 and 2 on z = -3. The warriors below stand at x = 6, 7
            // and 8 on z = 7.
            Knights knight = Character("Knight" + i, "Knight", knights, new Vector3(i * 2 - 4, 0, -3), typeof(Knights)).GetComponent<Knights>();
            knight.range = 2;
            knight.rangeMax = 1;
            knight.postRange = 3;
        }
        Transform warriors = Make("Warriors", "Untagged", null, new Vector3(7, 0, 7)).transform;
        for (int i = 1; i <= 3; i++)
        {
            Warriors warrior = Character("Warrior" + i, "Warrior", warriors, new Vector3(5 + i, 0, 7), typeof(Warriors)).GetComponent<Warriors>();
            warrior.rangeMax = 1;
            warrior.postRange = 2;
        }
        Transform villages = Make("Villages", "Untagged", null, Vector3.zero).transform;
        Village(villages, 1, new Vector3(-7, 0, 7), 90);
        Village(villages, 2, new Vector3(7, 0, -7), 270);
        // Portal 1 beside the first village, portal 0 beside the second.
        for (int i = 0; i < 2; i++)
        {
            // Portal 0 is at (7, 0, -2) and portal 1 at (-7, 0, 2). Each is a 2-unit trigger box
            // under Villages.
            BoxCollider portal = Make(i.ToString(), "Untagged", villages, new Vector3(7 - 14 * i, 0, 4 * i - 2), typeof(MeshRenderer), typeof(BoxCollider), typeof(Teleport)).GetComponent<BoxCollider>();
            portal.size = new Vector3(2, 2, 2);
            portal.isTrigger = true;
        }
        Make("Post", "Untagged", null, Vector3.zero, typeof(Post));

        Archer archer = Make("Archer", "Untagged", null, new Vector3(8, 5, 0), typeof(Archer)).GetComponent<Archer>();
        archer.target = player.transform;
        archer.damage = 10;
        // Engine.Prefab takes the arrow out of the scene before any frame, so the template never
        // starts or moves. Resources.Load("Arrow") gives this template for copying.
        GameObject arrow = Engine.Prefab(Make("Arrow", "Untagged", null, Vector3.zero, typeof(Rigidbody), typeof(SphereCollider), typeof(Arrow)));
        arrow.GetComponent<SphereCollider>().radius = 0.1f;
        Resources.Register("Arrow", arrow);

        GameObject canvas = Make("Canvas", "Untagged", null, Vector3.zero, typeof(RectTransform), typeof(AlliesIndicator), typeof(HumanWayMarks));
        RectTransform rect = canvas.GetComponent<RectTransform>();
        // With the 800 by 600 screen, this rect starts at x -400 and y -300, centring the screen
        // on the canvas origin. The halves use integer division.
        rect.rect = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        HumansLeftShower shower = Make("HumanCountText", "Untagged", rect, Vector3.zero, typeof(Text), typeof(HumansLeftShower)).GetComponent<HumansLeftShower>();
        shower.text = shower.GetComponent<Text>();
        shower.winPanel = Make("WinPanel", "Untagged", rect, Vector3.zero);
        // Inactive panels are left out of Engine.Live, so no frame runs them and Show does not
        // list them.
        shower.winPanel.SetActive(false);
        AlliesIndicator allies = canvas.GetComponent<AlliesIndicator>();
        allies.loosePanel = Make("LoosePanel", "Untagged", rect, Vector3.zero);
        allies.loosePanel.SetActive(false);
        allies.canvas = rect;
        allies.player = controller;
        allies.prefab = Engine.Prefab(Make("Indicator", "Untagged", null, Vector3.zero, typeof(RectTransform), typeof(Image)));
        HumanWayMarks marks = canvas.GetComponent<HumanWayMarks>();
        marks.canvas = canvas;
        marks.humanMark = Engine.Prefab(Make("Mark", "Untagged", null, Vector3.zero, typeof(RectTransform), typeof(Image)));

        GameObject personage = Make("Personage", "Untagged", null, new Vector3(4, 0, -6), typeof(PersonageController), typeof(LineRenderer), typeof(CapsuleCollider));
        personage.GetComponent<PersonageController>().linerederer = personage.GetComponent<LineRenderer>();
    }
}
