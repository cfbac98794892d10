// The engine's part for the start: builds scene 0 (the menu) and every level (build index 1 and up) in code
// from the real scripts, with the values that the inspector would hold, whenever a scene loads; fires the
// animation clips' events; turns typed lines into keys, frames and button clicks; and prints a status.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Object = UnityEngine.Object;

public static class Game
{
    public static GameObject Tube, A, B, Soldier, Patroller, Buster, Door, BeamDoor, OrangeComputer, GreenComputer, Exit, Camera, MainMenu;
    public static Image Fade;
    public static Button[] LevelButtons;
    static Dictionary<(Object, string), int> onFor = new Dictionary<(Object, string), int>();

    static Game()
    {
        Engine.SceneLoader = Build;
        Engine.AfterFrame = PlayEvents;
    }

    /// <summary>Loads a scene and steps its first frame.</summary>
    public static void Open(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>A KeyCode name is held down for one frame, a number steps that many frames, "click NAME" clicks a button.</summary>
    public static void Play(string line)
    {
        if (int.TryParse(line, out int frames))
            for (int i = 0; i < frames; i++) Engine.Step();
        else if (line.StartsWith("click ")) Click(line.Substring(6));
        else if (Enum.TryParse(line, out KeyCode key))
        {
            Engine.Press(key);
            Engine.Step();
        }
        else Console.WriteLine("no such key: " + line);
    }

    static void Click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (!button) Console.WriteLine("no button " + name + " on screen");
        else if (!button.interactable) Console.WriteLine(name + " is locked");
        else
        {
            button.onClick();
            Engine.Step();
        }
    }

    static void PlayEvents()
    {
        foreach (var s in Object.FindObjectsOfType<SoldierShoot>())
            Event(s, "Shoot", () => s.GetComponent<Animator>().GetBool("Shoot"), () => { s.Shoot(); s.BackToIdle(); });
        foreach (var d in Object.FindObjectsOfType<DoorScript>()) Event(d, "StayOpen", () => d.GetComponent<Animator>().GetBool("IsOpening"), d.StayOpen);
        foreach (var e in Object.FindObjectsOfType<EndLevelScript>()) Event(e, "EndLevel", () => e.GetComponent<Animator>().GetBool("Open"), e.EndLevel);
        foreach (var f in Object.FindObjectsOfType<FlameScript>()) Event(f, "PossessionEnd", () => f.anim.GetBool("IsPossessing"), f.PossessionEnd);
        foreach (var d in Object.FindObjectsOfType<DestroyScript>()) Event(d, "Destroy", () => true, d.Destroy);
        foreach (var s in Object.FindObjectsOfType<SparkScript>()) Event(s, "Destroy", () => true, s.Destroy);
        foreach (var b in Object.FindObjectsOfType<BeamScript>()) Event(b, "BeamOff", () => !b.GetComponent<DoorScript>().beam.activeSelf, b.BeamOff);
    }

    /// <summary>A clip's event fires the frame after its parameter turned on, once each time it turns on.</summary>
    static void Event(Object clip, string name, Func<bool> on, Action fire)
    {
        int frames = clip && on() ? onFor.GetValueOrDefault((clip, name)) + 1 : 0;
        if (frames == 2)
        {
            Console.WriteLine($"event {name} on {clip.name}");
            try { fire(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!on()) frames = 0;
        }
        onFor[(clip, name)] = frames;
    }

    static void Build(int scene)
    {
        onFor.Clear();
        if (scene == 0) BuildMenu();
        else BuildLevel();
    }

    static void BuildMenu()
    {
        var canvas = Obj("Canvas", 0, 0);
        Fade = Overlay(canvas);
        MainMenu = Obj("Main Menu", 0, 0, canvas);
        var levelSelect = Obj("Level Select", 0, 0, canvas);
        levelSelect.SetActive(false);
        var fader = canvas.AddComponent<SceneFader>();
        var levels = canvas.AddComponent<LevelManager>();
        fader.img = levels.img = Fade;
        fader.fadeCurve = levels.fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        fader.mainMenu = MainMenu;
        fader.levelSelectMenu = levelSelect;
        MainMenu.AddComponent<PressAnyKey>().sceneFader = fader;
        AddButton(MainMenu, "Start", canvas.AddComponent<ButtonManager>().StartGame);
        AddButton(MainMenu, "Leave", levels.LeaveGame);
        fader.levelButtons = LevelButtons = new[] { 1, 2, 3 }.Select(n => AddButton(levelSelect, "Level " + n, () => levels.LoadScene(n))).ToArray();
        AddButton(levelSelect, "Reset", levels.ResetData);
    }

    static void BuildLevel()
    {
        Camera = Obj("Camera", 0, 0);
        Camera.AddComponent<CameraFollow>();
        var fade = Obj("Fade", 0, 0).AddComponent<FadeToBlack>();
        fade.img = Fade = Overlay(fade.gameObject);
        fade.fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);

        var spark = Prefab("Spark");
        Obj("Spark Anim", 0, 0, spark).AddComponent<SparkScript>();
        var bullet = Prefab("Bullet");
        Box(bullet, 0.2f, 0.2f);
        bullet.AddComponent<Rigidbody2D>();
        var shot = bullet.AddComponent<BulletScript>();
        shot.Spark = spark;
        shot.SparkPoint = Obj("Spark Point", 0.1f, 0, bullet).transform;
        var body = DeathBody("Body");
        Obj("Dying Flame", 0, 0, body).AddComponent<DestroyScript>();

        Tube = Human("Tube", 0, 2, 3.6f, true);
        Tube.AddComponent<PlatformerCharacter2D>();
        var kill = Tube.AddComponent<KillTube>();
        kill.keyprompt = Tube.GetComponent<SwitchTrigger>().EnterKey;
        kill.FirstScientist = A = Scientist("A", 2, ScientistScript.ScientistColor.orange, body);
        B = Scientist("B", -1.5f, ScientistScript.ScientistColor.green, body);
        Soldier = Armed(Human("S", 5, 0, 6), bullet, body);
        Patroller = Armed(Human("P", 9.5f, 0, 6), bullet, body);
        Patroller.AddComponent<WaypointMovement>().waypoints = new[] { Obj("Waypoint R", 10.5f, 0).transform, Obj("Waypoint L", 8.5f, 0).transform };

        Buster = Obj("G", 6.5f, 0);
        Box(Buster, 0.8f, 0.8f);
        Buster.AddComponent<Rigidbody2D>();
        Buster.AddComponent<GhostbusterScript>().deathAnimation = DeathBody("Husk");
        var halo = Obj("Halo", 6.5f, 0).AddComponent<Rotate>();
        halo.target = Buster.transform;
        halo.rotationSpeed = 90;

        Door = DoorObject("Door", 15, DoorScript.DoorType.door);
        BeamDoor = DoorObject("Beam Door", 16, DoorScript.DoorType.beam);
        var beams = Obj("Beams", 0, 0, BeamDoor);
        BeamDoor.GetComponent<DoorScript>().beam = Obj("Beam", 0, 0, beams);
        BeamDoor.AddComponent<BeamScript>().beams = beams;
        OrangeComputer = Computer("Orange Computer", 0.25f, 4.4f, ComputerScript.ComputerColor.orange, Door);
        GreenComputer = Computer("Green Computer", -1.5f, 1, ComputerScript.ComputerColor.green, BeamDoor);

        Solid("Ground", 7.5f, -1, 30, 1).tag = "Ground";
        Solid("Barrier", -1, 1.2f, 0.2f, 1.2f).tag = "Barrier";
        Box(Obj("Hexagon", 8, 0), 0.6f, 1, true).gameObject.AddComponent<HexagonScript>();
        Exit = Obj("Exit", 11, 0);
        Box(Exit, 0.6f, 1, true);
        Exit.AddComponent<Animator>();
        Exit.AddComponent<AudioSource>();
        var end = Exit.AddComponent<EndLevelScript>();
        end.fadeToBlack = fade;
        Inspector(end, "sceneToLoad", 0);
    }

    /// <summary>A possessable body: range trigger, body collider (none on the tube), prompt and flame.</summary>
    static GameObject Human(string name, float x, float y, float range, bool possessed = false)
    {
        var h = Obj(name, x, y);
        h.tag = possessed ? "Possessed" : "UnPossessed";
        var trigger = Box(h, range, 4, true);
        h.AddComponent<Rigidbody2D>();
        h.AddComponent<Animator>();
        h.AddComponent<Platformer2DUserControl>().enabled = possessed;
        var st = h.AddComponent<SwitchTrigger>();
        st.CollidersToChange = new Collider2D[] { possessed ? trigger : Box(h, 0.8f, 0.8f) };
        st.EnterKey = Obj("EnterKey", 0, 1, h);
        st.EnterKey.AddComponent<Animator>().SetBool("Enabled", true);
        st.EnterKey.AddComponent<EnterScript>().triggerScript = st;
        st.EnterKey.SetActive(false);
        st.Flame = Obj("Flame", 0, 0, h);
        st.Flame.SetActive(false);
        st.Flame.AddComponent<FlameScript>().anim = st.Flame.AddComponent<Animator>();
        st.Flame.SetActive(possessed);
        return h;
    }

    static GameObject Scientist(string name, float x, ScientistScript.ScientistColor color, GameObject body)
    {
        var h = Human(name, x, 0, 6);
        var s = h.AddComponent<ScientistScript>();
        s.scientistColor = color;
        s.deathAnimation = body;
        return h;
    }

    static GameObject Armed(GameObject h, GameObject bullet, GameObject body)
    {
        var gun = h.AddComponent<SoldierShoot>();
        gun.bullet = bullet;
        gun.BulletSpeed = 500;
        gun.muzzle = Obj("Muzzle", 0.6f, 0.1f, h).transform;
        gun.deathAnimation = body;
        gun.gunSound = h.AddComponent<AudioSource>();
        return h;
    }

    static GameObject Computer(string name, float x, float width, ComputerScript.ComputerColor color, GameObject door)
    {
        var c = Obj(name, x, 0);
        Box(c, width, 1, true);
        c.AddComponent<Animator>().SetBool("Enabled", true);
        c.AddComponent<AudioSource>();
        var script = c.AddComponent<ComputerScript>();
        script.computerColor = color;
        var prompt = Obj("Key Prompt", 0, 1, c);
        prompt.AddComponent<Animator>();
        prompt.SetActive(false);
        Inspector(script, "doorToOpen", door);
        Inspector(script, "keyPrompt", prompt);
        return c;
    }

    static GameObject DoorObject(string name, float x, DoorScript.DoorType type)
    {
        var d = Solid(name, x, 0, 0.5f, 3);
        d.AddComponent<Animator>();
        d.AddComponent<AudioSource>();
        d.AddComponent<DoorScript>().doorType = type;
        return d;
    }

    static Image Overlay(GameObject parent)
    {
        var img = Obj("Overlay", 0, 0, parent).AddComponent<Image>();
        img.color = new Color(0, 0, 0, 1);
        img.gameObject.SetActive(false);
        return img;
    }

    static Button AddButton(GameObject menu, string name, Action onClick)
    {
        var b = Obj(name, 0, 0, menu).AddComponent<Button>();
        b.onClick = onClick;
        return b;
    }

    /// <summary>A death body prefab; with no gravity, its collider is tall enough to touch the ground below a body.</summary>
    static GameObject DeathBody(string name)
    {
        var d = Prefab(name);
        Box(d, 1, 1.4f);
        d.AddComponent<Rigidbody2D>();
        d.AddComponent<BodyGravity>();
        return d;
    }

    static GameObject Prefab(string name)
    {
        var p = Obj(name, 0, -20);
        p.SetActive(false);
        return p;
    }

    static GameObject Solid(string name, float x, float y, float width, float height)
    {
        var g = Obj(name, x, y);
        Box(g, width, height);
        return g;
    }

    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
    static void Inspector(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>What the screen shows, in words.</summary>
    public static string Status()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        string s = $"[scene {scene}] fade {Fade.color.a:F2} | levelReached {PlayerPrefs.GetInt("levelReached", 1)}";
        if (scene == 0)
            return s + $" | {(MainMenu.activeSelf ? "main menu" : "level select")} | locked: " +
                string.Join(", ", LevelButtons.Where(b => !b.interactable).Select(b => b.name));
        var possessed = GameObject.FindGameObjectWithTag("Possessed");
        var selected = possessed ? possessed.GetComponent<SwitchTrigger>()?.Selected : null;
        s += $" | possessed {(possessed ? possessed.name : "none")}, selected {(selected ? selected.name : "none")}";
        if (selected)
        {
            var st = selected.GetComponent<SwitchTrigger>();
            s += $" (prompt {(st.EnterKey.activeSelf ? "shown" : "hidden")}, Enabled {st.EnterKey.GetComponent<Animator>().GetBool("Enabled")})";
        }
        s += $" | camera {Camera.transform.position}\n  ";
        s += string.Join(", ", new[] { OrangeComputer, GreenComputer }.Select(c => c.transform.Find("Key Prompt").gameObject).Select(p =>
            $"{p.transform.parent.name} prompt {(p.activeSelf ? "shown, Enabled " + p.GetComponent<Animator>().GetBool("Enabled") : "hidden")}"));
        s += $" | Door {(Door.GetComponent<BoxCollider2D>().enabled ? "shut" : "open")}, Beam Door {(BeamDoor.GetComponent<BoxCollider2D>().enabled ? "shut" : "open")}";
        s += $" (beams {(BeamDoor.transform.Find("Beams").gameObject.activeSelf ? "on" : "off")}) | Exit {(Exit.GetComponent<Animator>().GetBool("Open") ? "open" : "shut")}\n  alive: ";
        s += string.Join(" ", new[] { A, B, Soldier, Patroller, Buster }.Where(g => g).Select(g =>
            g == Patroller ? $"P(x {g.transform.position.x:F2}, {(g.GetComponent<Animator>().GetBool("Moving") ? "walking" : "waiting")})" : g.name));
        var bodies = Object.FindObjectsOfType<BodyGravity>();
        s += $" | bodies {bodies.Length} ({bodies.Count(b => b.transform.Find("Dying Flame"))} with flame)";
        var halo = Object.FindObjectsOfType<Rotate>().FirstOrDefault();
        s += $" | halo {(halo ? $"at {halo.transform.position}, {halo.transform.rotation.eulerAngles.z:F0} deg" : "gone")}";
        return s + " | sounds: " + string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.name));
    }
}
