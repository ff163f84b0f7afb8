/*
 * Builds the game's two scenes as object trees and keeps their parts in static fields, which
 * Program reads to print the state. Register maps each scene name to a builder that Host runs when
 * that scene loads; the game builder captures the keyboard choice, so any reload of GameScene
 * rebuilds the same players. Game wires the clock controller to its camera views, panels and
 * music, and sets up an inactive hole-and-gear template for HoleManager. It then adds two hands
 * and two players, each tied to one hand, whose Drop components share the score text. Each builder
 * replaces Panels, so only the current scene's panels are listed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's two scenes, built in code as the editor would hold them. Art is a
/// blank placeholder object.
/// </summary>
public static class Scenes
{
    public static fadeCopertina Fade;
    public static ClockController Clock;
    public static HoleManager Spawn;
    public static ClockHandBehaviour Corta, Lunga;
    public static GameObject Red, Blue, Keyboard;
    public static Text Score;
    public static AudioManager KeySound;
    public static AudioMangerGame GameSound;
    public static GameObject[] Panels;

    // keyboardPlayer is null, "moveWASD" or "moveWasdAnimatori".
    public static void Register(string keyboardPlayer)
    {
        Host.Scenes["Splash"] = Splash;
        Host.Scenes["GameScene"] = () => Game(keyboardPlayer);
    }

    static void Splash()
    {
        GameObject fade = new GameObject("Fade");
        // The Image goes on the same object as fadeCopertina; Program reads its colour's alpha to
        // report the fade.
        fade.AddComponent<Image>();
        Fade = fade.AddComponent<fadeCopertina>();
        Fade.panelLogo = new GameObject("Logo");
        Fade.panelCopertina = new GameObject("Cover");
        Fade.panelCopertina.SetActive(false);
        Panels = new[] { Fade.panelLogo, Fade.panelCopertina };
    }

    static void Game(string keyboardPlayer)
    {
        // The clock menu and its views.
        GameObject clock = new GameObject("Clock");
        Clock = clock.AddComponent<ClockController>();
        Clock.anim = clock.AddComponent<Animator>();
        Clock.Camera = new GameObject("Main Camera").transform;
        // Pitch, then yaw. VisualeSkin sits at (12, 6, -12), tilted 15 degrees and turned -45
        // degrees about the vertical, so its heading points toward (-1, 0, 1), back across the
        // centre.
        Clock.visualeOrologio = View("VisualeOrologio", new Vector3(0, 10, -20), 20, 0);
        Clock.visualeGioco = View("VisualeGioco", new Vector3(0, 25, -10), 60, 0);
        Clock.visualeSkin = View("VisualeSkin", new Vector3(12, 6, -12), 15, -45);
        Clock.model = new GameObject("ClockModel");
        Clock.Button = new GameObject("Button");
        Clock.MenuOrologio = new GameObject("MenuOrologio");
        Clock.CreditsPanel = new GameObject("CreditsPanel");
        Clock.Image1 = Make("Image1", Vector3.zero, Clock.CreditsPanel);
        Clock.Image2 = Make("Image2", Vector3.zero, Clock.CreditsPanel);
        Clock.TutorialPanel = new GameObject("TutorialPanel");
        Clock.skinMenu = new GameObject("SkinMenu");
        Clock.skinMenu.SetActive(false);
        Clock.MenuSource = Sound(new GameObject("MenuSource"), "menu");
        Clock.LevelSource = Sound(new GameObject("LevelSource"), "level");
        // Play On Awake.
        Clock.MenuSource.Play();
        Clock.ui = new GameObject("UI").AddComponent<UiController>();
        Clock.ui.GamePanel = new GameObject("GamePanel");
        Clock.ui.GamePanel.SetActive(false);
        // Score must be set before Carrier runs, since each Drop takes this Text. It sits under
        // GamePanel, which starts hidden.
        Score = Make("Score", Vector3.zero, Clock.ui.GamePanel).AddComponent<Text>();
        Panels = new[] { Clock.Button, Clock.MenuOrologio, Clock.CreditsPanel, Clock.Image1, Clock.Image2,
            Clock.TutorialPanel, Clock.skinMenu, Clock.model, Clock.ui.GamePanel };

        // The hole prefab: child 0 its mesh, child 1 its gear.
        GameObject hole = new GameObject("Hole") { tag = "Hole" };
        Box(hole, new Vector3(2, 1, 2), true);
        HoleBehaviour holeBehaviour = hole.AddComponent<HoleBehaviour>();
        // The mesh is made first so the gear is child 1. Program looks for it there and reads more
        // than one child as a gear still in place.
        Make("HoleMesh", Vector3.zero, hole);
        GameObject gearObject = Make("Gear", Vector3.zero, hole);
        // PickUp takes an object only when its tag is "gear" and its parent's tag is "Hole", so
        // both tags must stay as spelled.
        gearObject.tag = "gear";
        gearObject.AddComponent<Rigidbody>();
        Box(gearObject, new Vector3(1, 0.5f, 1), true);
        GearBehaviour gear = gearObject.AddComponent<GearBehaviour>();
        gear.clip = Sound(gearObject, "shot").clip;
        // Instantiate maps references inside the copied tree to the copies, so each spawned gear's
        // Owner is its own copied hole, not this template.
        gear.Owner = holeBehaviour;
        gear.particel = Make("Particles", Vector3.zero, gearObject);
        gear.RotationSpeed = 90;
        gear.DistanceFromGround = 2.5f;
        // The template is inactive, so Host.Frame never starts its behaviours. Copies keep that
        // inactive state until something activates them.
        hole.SetActive(false);
        Spawn = new GameObject("SpawnManager").AddComponent<HoleManager>();
        Spawn.HolePrefab = hole;
        Spawn.PoolSize = 20;
        Spawn.SpawnFrequency = 4;
        Spawn.Range = 12;
        Clock.spawnMng = Spawn.gameObject;

        // The hands turn about the clock's centre; their tips meet only when the angles are close.
        Corta = Hand("corta", 90, 6, 3);
        Lunga = Hand("lunga", 0, 4, 4);

        // Fields such as lancetta are bound by name on a dynamic value, so a misspelt name throws
        // a RuntimeBinderException when the scene is built, not at compile time.
        dynamic red = Player<MoveRed>("Red", new Vector3(-6, 2.5f, 0));
        red.lancetta = Corta.transform;
        Red = Carrier(red.gameObject);
        dynamic blue = Player<MoveBlue>("Blue", new Vector3(6, 2.5f, 0));
        blue.lancetta = Lunga.transform;
        Blue = Carrier(blue.gameObject);

        KeySound = new GameObject("AudioManager").AddComponent<AudioManager>();
        KeySound.gameObject.AddComponent<AudioSource>();
        KeySound.Clips = new[] { new AudioClip("key") };
        GameSound = new GameObject("AudioMangerGame").AddComponent<AudioMangerGame>();
        Sound(GameSound.gameObject, "game");
        InvisibleWall.Wall = new GameObject("InvisibleWall");

        // The scripts give a keyboard player no other place, so it joins here when asked for.
        Keyboard = null;
        if (keyboardPlayer != null)
        {
            Vector3 facingCorta = new Vector3(0, 2.5f, -4.5f);
            // The keyboard player starts 4.5 units toward -z from the centre, at the hands'
            // height.
            dynamic keyboard = keyboardPlayer == "moveWASD" ? Player<moveWASD>("Keyboard", facingCorta) : Player<moveWasdAnimatori>("Keyboard", facingCorta);
            keyboard.ModifierKey = KeyCode.LeftShift;
            // Only moveWASD receives the two hand transforms; moveWasdAnimatori gets just the
            // fields set in Player and the modifier key.
            if (keyboard is moveWASD)
            {
                keyboard.corta = Corta.transform;
                keyboard.lunga = Lunga.transform;
            }
            Keyboard = keyboard.gameObject;
        }
    }

    static GameObject Make(string name, Vector3 position, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        // SetParent keeps world position, and the position set after it is world too, so a child
        // given its parent's position sits at local zero.
        o.transform.SetParent(parent?.transform);
        o.transform.position = position;
        return o;
    }

    static Transform View(string name, Vector3 position, float pitch, float yaw)
    {
        Transform view = Make(name, position).transform;
        view.rotation = Quaternion.Euler(pitch, yaw, 0);
        return view;
    }

    static void Box(GameObject o, Vector3 size, bool trigger)
    {
        o.transform.localScale = size;
        o.AddComponent<BoxCollider>().isTrigger = trigger;
    }

    static AudioSource Sound(GameObject o, string clip)
    {
        AudioSource source = o.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    static ClockHandBehaviour Hand(string tag, float angle, float size, float length)
    {
        GameObject hand = Make(tag, new Vector3(0, 2.5f, 0));
        hand.tag = tag;
        hand.transform.rotation = Quaternion.Euler(0, angle, 0);
        // The hand's box is a trigger, while its tip's box is solid. Checker and ClockHand link
        // tip and hand both ways.
        Box(hand, new Vector3(size, 2, size), true);
        ClockHandBehaviour behaviour = hand.AddComponent<ClockHandBehaviour>();
        GameObject tip = Make("ColliderForCheckDistance", Vector3.zero, hand);
        tip.transform.localPosition = new Vector3(0, 0, length);
        Box(tip, new Vector3(1.5f, 1, 1.5f), false);
        behaviour.Checker = tip.AddComponent<ClockHandCheckDistance>();
        behaviour.Checker.ClockHand = behaviour;
        return behaviour;
    }

    // A player's body: no gravity, since there is no floor, and three child objects.
    static dynamic Player<T>(string name, Vector3 position) where T : MonoBehaviour, new()
    {
        GameObject o = Make(name, position);
        o.tag = "Player";
        o.AddComponent<Rigidbody>().useGravity = false;
        Box(o, new Vector3(1, 2, 1), false);
        // A picked-up gear lands after these three children, so adding or removing a part changes
        // the index where it is found.
        foreach (string part in new[] { "Body", "Head", "Feet" })
            Make(part, position, o);
        // Every T passed here must declare animator, ParamNameH, ParamNameV, HSpeed and VSpeed, or
        // these lines throw when the scene is built.
        dynamic move = o.AddComponent<T>();
        move.animator = o.AddComponent<Animator>();
        move.ParamNameH = "Horizontal";
        move.ParamNameV = "Vertical";
        move.HSpeed = 1;
        move.VSpeed = 1;
        return move;
    }

    static GameObject Carrier(GameObject player)
    {
        player.AddComponent<PickUp>();
        Drop drop = player.AddComponent<Drop>();
        drop.clip = Sound(player, "score").clip;
        drop.ScoreText = Score;
        return player;
    }
}
