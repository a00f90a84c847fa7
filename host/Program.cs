// The start: does the engine's part for the stand-in in stubs/UnityEngine. It builds each scene in code,
// runs the frame loop and turns typed lines into touches and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Build indices follow this order: Start(0) opens Splash, and LoadLevel by name looks its
    /// index up here, so any other name is only logged.
    /// </summary>
    static readonly string[] scenes = { "Splash", "SelectWorld", "World1", "World2", "World3", "Level1" };
    /// <summary>
    /// Touches that outlast one command: a hold stays here as Stationary until release ends it.
    /// </summary>
    static readonly List<Touch> fingers = new List<Touch>();

    public static void Main()
    {
        Engine.Printed = Console.WriteLine;
        Start(0);
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Load indexes Scenes and calls Build, so both are set first; fingers are cleared so no touch
    /// carries into the new run.
    /// </summary>
    public static void Start(int scene)
    {
        Engine.Scenes = scenes;
        Engine.Build = Build;
        Engine.Reset();
        fingers.Clear();
        Engine.Load(scene);
    }

    /// <summary>One typed command: tap X Y, hold X Y, release, move DX DY, back, wait S or look.</summary>
    public static void Run(string line)
    {
        // An empty line has no first word and falls to the help text; a missing or non-numeric
        // number throws out of Run.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "tap":
            case "hold":
                // A new Touch has phase Began, the enum's first value, so tap 100 450 gives a
                // Began frame and then an Ended frame at the same point.
                fingers.Add(new Touch { position = new Vector2(Number(1), Number(2)) });
                Frame();
                if (words[0] == "tap")
                {
                    // The new touch is still last, since Frame only drops Ended touches and keeps
                    // the order; the rebuilt Touch also has zero delta.
                    fingers[^1] = new Touch { position = fingers[^1].position, phase = TouchPhase.Ended };
                    Frame();
                }
                break;
            case "release":
                // Ended touches reach one more frame, where GUI.Button reacts to them, and Frame
                // drops them afterwards.
                Each((ref t) => t.phase = TouchPhase.Ended);
                Frame();
                break;
            case "move":
                var delta = new Vector2(Number(1), Number(2));
                // Every finger moves together for one frame: a finger at (100, 200) after move 30
                // 0 is at (130, 200), Moved, with deltaPosition (30, 0).
                Each((ref t) => { t.position += delta; t.deltaPosition = delta; t.deltaTime = 1 / 60f; t.phase = TouchPhase.Moved; });
                Frame();
                break;
            case "back":
                // Escape counts as pressed for this one frame only, because Frame clears keysDown
                // after it.
                Input.keysDown.Add(KeyCode.Escape);
                Frame();
                break;
            case "wait":
                // S seconds at 60 frames a second, rounded: wait 2 runs 120 frames and wait 0.001
                // runs none; game time per frame is still scaled by timeScale.
                for (var n = (int)Math.Round(Number(1) * 60); n > 0 && !Engine.Quit; n--)
                    Frame();
                break;
            case "look":
                // Shows what OnGUI drew in the last frame, since Engine clears GUI.Drawn just
                // before OnGUI, then every active object.
                Console.WriteLine("scene " + Application.loadedLevelName);
                foreach (var drawn in GUI.Drawn)
                    Console.WriteLine("  gui " + drawn);
                foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
                {
                    var texture = o.GetComponent<GUITexture>();
                    var shown = texture != null && texture.enabled ? $" shows {texture.texture.name} in {texture.pixelInset}" : "";
                    Console.WriteLine($"  {o.name} at {o.transform.position}{shown}");
                }
                break;
            default:
                Console.WriteLine("commands: tap X Y, hold X Y, release, move DX DY, back, wait S, look");
                break;
        }
    }

    /// <summary>
    /// Touch is a struct, so a change needs a ref parameter, which Action&lt;T&gt; cannot take.
    /// </summary>
    delegate void Change(ref Touch touch);

    static void Each(Change change)
    {
        // The list indexer returns a copy, so each touch is taken out, changed and written back.
        for (var i = 0; i < fingers.Count; i++)
        {
            var touch = fingers[i];
            change(ref touch);
            fingers[i] = touch;
        }
    }

    /// <summary>
    /// One engine frame with the current fingers, then the bookkeeping that makes Began, Moved and
    /// Ended last one frame: keys cleared, ended touches dropped, the rest Stationary with no
    /// delta.
    /// </summary>
    static void Frame()
    {
        Input.touches = fingers.ToArray();
        Engine.Frame();
        Input.keysDown.Clear();
        fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
        Each((ref t) => { t.deltaPosition = Vector2.zero; t.phase = TouchPhase.Stationary; });
    }

    static GameObject Make(string name, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Touch positions and pixelInset share bottom-left screen pixels, as HitTest compares them
    /// directly: tap 100 450 hits world1 at (40, 400, 150, 150).
    /// </summary>
    static GUITexture Button(string name, float x, float y, float width, float height)
    {
        var button = Make(name).AddComponent<GUITexture>();
        button.texture = new Texture2D { name = name };
        button.pixelInset = new Rect(x, y, width, height);
        return button;
    }

    static void LoadOnTap(GUITexture button, string scene, AudioClip touchSound)
    {
        var handler = button.gameObject.AddComponent<StaticButtonClickHandler>();
        handler.guiButton = button;
        handler.SceneToLoad = scene;
        handler.touchSound = touchSound;
    }

    /// <summary>Sets the inspector fields that a scene file would: each named after the value's object.</summary>
    static T Wire<T>(T target, params UnityEngine.Object[] values)
    {
        // Only public fields match; a value whose name matches no field is skipped, and a field of
        // another type makes SetValue throw.
        foreach (var value in values)
            typeof(T).GetField(value.name)?.SetValue(target, value);
        return target;
    }

    static void Build(int index)
    {
        // One sound object serves every button in the scene; its name makes Wire put it in fields
        // called touchSound.
        var touch = new AudioClip { name = "touchSound" };
        switch (scenes[index])
        {
            case "Splash":
                Make("Splash").AddComponent<SplashScript>();
                break;
            case "SelectWorld":
                // The order is relied on below: 0 to 2 are the worlds, 3 rateUs, 4 removeAds, 5
                // needCoins and 6 howToPlay.
                GUITexture[] menu =
                {
                    Button("world1", 40, 400, 150, 150), Button("world2", 210, 400, 150, 150), Button("world3", 380, 400, 150, 150),
                    Button("rateUs", 40, 220, 150, 100), Button("removeAds", 40, 40, 150, 100),
                    Button("needCoins", 210, 40, 150, 100), Button("howToPlay", 380, 40, 150, 100)
                };
                for (var i = 0; i < 3; i++)
                    LoadOnTap(menu[i], "World" + (i + 1), touch);
                // Every panel is offered all seven textures and the sound; Wire fills only the
                // fields named like them, so HowToPlay receives world1 to rateUs and touchSound.
                var settings = menu.Append<UnityEngine.Object>(touch).ToArray();
                var removeAds = Wire(Make("WpRemoveAds").AddComponent<WpRemoveAds>(), settings);
                // No value is named guiButton, so each panel's own button is set by hand after
                // Wire.
                removeAds.guiButton = menu[4];
                var buyCoins = Wire(Make("WpBuyCoins").AddComponent<WpBuyCoins>(), settings);
                buyCoins.guiButton = menu[5];
                buyCoins.WpRemoveAds = removeAds;
                Wire(Make("HowToPlay").AddComponent<HowToPlay>(), settings).guiButton = menu[6];
                Wire(Make("WpRateUs").AddComponent<WpRateUs>(), settings).guiButton = menu[3];
                break;
            case "Level1":
                Make("Main Camera", 0, 2).AddComponent<Camera>();
                Make("Ground", 0, -1).AddComponent<BoxCollider2D>().size = new Vector2(200, 2);
                // The ground box, 200 by 2 at y -1, has its top at y 0, and the player's default 1
                // by 1 box at y 1 has its bottom at 0.5, so the player falls half a unit onto the
                // ground.
                var body = Make("Player", 0, 1);
                body.AddComponent<BoxCollider2D>();
                body.AddComponent<CharacterController2d>();
                var player = Wire(body.AddComponent<Player>(),
                    Button("guiLeft", 20, 20, 120, 120), Button("guiRight", 160, 20, 120, 120),
                    Button("guiJump", 1000, 20, 120, 120), Button("guiFire", 1140, 20, 120, 120),
                    new AudioClip { name = "PlayerHitSound" }, new AudioClip { name = "PlayerShootSound" }, new AudioClip { name = "PlayerHealthSound" });
                foreach (var button in new[] { "left", "right", "fire", "jump" })
                    Wire(player, new Texture2D { name = $"button_{button}_0" }, new Texture2D { name = $"button_{button}_1" });
                player.Animator = body.AddComponent<Animator>();
                player.ProjectileFireLocation = Make("FireLocation", 0.8f, 1).transform;
                // Parenting keeps the world position, so FireLocation ends at local (0.8, 0) and
                // moves with the player.
                player.ProjectileFireLocation.parent = body.transform;
                // Inactive, so Engine neither wakes nor updates these objects.
                player.FireProjectileEffect = Make("MuzzleFlash", active: false);
                player.objectToInstantiate = Make("Shot", active: false);
                player.Projectile = player.objectToInstantiate.AddComponent<SimpleProjectile>();
                player.poolSize = 3;
                player.FireRate = 0.5f;
                var spawn = Make("ProjectileSpawn", 8, 1).AddComponent<ProjectileSpawn>();
                spawn.objectToInstantiate = Make("EnemyShot", 8, 1, false);
                spawn.poolSize = 3;
                spawn.FireRate = 2;
                spawn._origin = spawn.transform;
                var level = Make("LevelManager").AddComponent<LevelManager>();
                level.Player = player;
                level.Checkpoint = Make("Checkpoint", 0, 1).AddComponent<Checkpoint>();
                level.bgMusic = level.gameObject.AddComponent<AudioSource>();
                Make("PopUpScreen").AddComponent<PopUpScreen>()._thisLevel = "Level1";
                break;
            default:
                // Builds World1, World2 and World3 alike: a camera with a SwipeManager and a play
                // button at the bottom right that loads Level1.
                Make("Main Camera").AddComponent<Camera>().gameObject.AddComponent<SwipeManager>();
                LoadOnTap(Button("play", 1100, 40, 140, 100), "Level1", touch);
                break;
        }
    }
}
