/*
 * Drives the game's scenes through a scripted host and checks what they log, draw and hold. Each
 * test starts a scene by index with Host.Start, then feeds text commands ("tap x y", "hold x y",
 * "move dx dy", "release", "wait seconds", "back") through Host.Run. The helpers then query shared
 * static state: Engine.Lines for the log, Engine.Objects for scene objects and GUI.Drawn for draw
 * records. Tests run one at a time because they share this static host, engine, time-scale and
 * preference state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Screen points of the scenes' buttons, as a player taps them.
    const string World1 = "tap 115 475", NeedCoins = "tap 285 90", RemoveAds = "tap 115 90", HowTo = "tap 455 90", RateUs = "tap 115 270";
    /// <summary>
    /// Right and Left are holds, so they stay pressed until a "release", while Jump and Fire are
    /// single taps.
    /// </summary>
    const string Right = "hold 220 80", Left = "hold 80 80", Jump = "tap 1060 80", Fire = "tap 1200 80";
    const string Restart = "tap 640 475", Home = "tap 640 375", Rate = "tap 640 275";

    /// <summary>
    /// Stub hit receiver that sums every damage amount it gets, so a test can count hits on one
    /// object.
    /// </summary>
    class Target : MonoBehaviour, ITakeDamage
    {
        public int Damage;
        public void TakeDamage(int damage, GameObject instigator) => Damage += damage;
    }

    /// <summary>
    /// Counts respawn calls; the death test parents it under the checkpoint and expects exactly one
    /// call after a respawn.
    /// </summary>
    class Listener : MonoBehaviour, IPlayerSpawnListener
    {
        public int Told;
        public void OnPlayerRespawnInThisCheckPoint(Checkpoint checkpoint, Player player) => Told++;
    }

    /// <summary>
    /// A later Play in the same test starts afresh: the exact-list asserts show Engine.Lines then
    /// holds only lines logged since this start.
    /// </summary>
    static void Play(int scene, params string[] lines)
    {
        Host.Start(scene);
        Run(lines);
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Host.Run(line);
    }

    /// <summary>
    /// Returns the first component of type T across all engine objects; First throws if no object
    /// has one.
    /// </summary>
    static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    /// <summary>
    /// Matches the exact name and skips inactive objects, so pooled shots that were switched off
    /// are not counted.
    /// </summary>
    static GameObject[] Active(string name) => Engine.Objects.Where(o => o.name == name && o.activeSelf).ToArray();
    /// <summary>
    /// Substring match on draw records, so a test can check part of a label such as its text or
    /// position.
    /// </summary>
    static bool Drawn(string text) => GUI.Drawn.Any(d => d.Contains(text));
    /// <summary>
    /// Prefix match, so "URL opened" counts any opened URL whatever follows.
    /// </summary>
    static int Logged(string line) => Engine.Lines.Count(l => l.StartsWith(line));

    /// <summary>
    /// Each pass deals damage equal to the current health, which is lethal whatever health is left.
    /// The 2.5 s wait outlasts the roughly 2 s respawn seen in the death test, and the third death
    /// leaves the game-over screen up.
    /// </summary>
    static void GameOver(Player player)
    {
        for (var death = 0; death < 3; death++)
        {
            player.TakeDamage(player.Health, null);
            Run("wait 2.5");
        }
    }

    [Fact]
    public void SplashStartsTheAdSessionAndOpensTheMenuAfterFourSeconds()
    {
        // At 3.9 s only the splash load and the ad session are logged; 0.2 s more crosses the
        // four-second mark and the menu loads.
        Play(0, "wait 3.9");
        Assert.Equal(new[] { "scene loaded: Splash", "ad session started: YOUR_ADTAPSY_APP_ID" }, Engine.Lines);
        Run("wait 0.2");
        Assert.Equal(1, Logged("scene loaded: SelectWorld"));
    }

    [Fact]
    public void WorldButtonLoadsItsMapAfterTheTouchSoundButNotUnderTheShop()
    {
        // The shop overlay is opened first, so the world tap underneath must load nothing.
        Play(1, NeedCoins, World1, "wait 1");
        Assert.Equal(0, Logged("scene loaded: World1"));
        // After 0.3 s only the touch sound has played; the map loads between 0.3 and 0.4 s after
        // the tap.
        Play(1, World1, "wait 0.3");
        Assert.Equal(new[] { "scene loaded: SelectWorld", "sound played: touchSound" }, Engine.Lines);
        Run("wait 0.1");
        Assert.Equal(1, Logged("scene loaded: World1"));
    }

    [Fact]
    public void ShopAsksTheStoreForEachPackAndCloseRestoresTheMenu()
    {
        // Taps the four pack buttons from top to bottom; the assert expects the purchase requests
        // in that same order.
        Play(1, NeedCoins, "tap 889 620", "tap 889 540", "tap 889 460", "tap 889 380");
        var world1 = Find<GUITexture>();
        Assert.False(world1.enabled);
        Assert.Equal(new[] { "1500", "3200", "5200", "7000" }.Select(n => $"purchase asked: {n}_gold_coins"),
            Engine.Lines.Where(l => l.StartsWith("purchase")));
        // Closing the shop reloads the menu scene, so its load line appears twice.
        Run("tap 1015 280");
        Assert.True(world1.enabled);
        Assert.Equal(2, Logged("scene loaded: SelectWorld"));
    }

    [Fact]
    public void RemoveAdsAsksTheStoreAndStaysClosedOnceAdsAreRemoved()
    {
        Play(1, RemoveAds, "tap 810 380");
        var world1 = Find<GUITexture>();
        Assert.Equal(1, Logged("purchase asked: no_advertisement"));
        Assert.False(world1.enabled);
        Run("tap 965 265", "wait 0.1");
        Assert.True(world1.enabled);
        Assert.False(Drawn("Remove Ads"));

        // Restarts without Play so the removal flag can be stored before the tap; with the flag
        // set the remove-ads overlay stays hidden.
        Host.Start(1);
        PlayerPrefs.SetString("no_advertisement", "ad_is_removed");
        Run(RemoveAds);
        Assert.False(WpRemoveAds.show);
        Assert.True(Find<GUITexture>().enabled);
    }

    [Fact]
    public void RateUsOpensTheMarketButNotUnderAnOverlay()
    {
        Play(1, RateUs);
        // Only the prefix is checked, not the id after it.
        Assert.Equal(1, Logged("URL opened: market://details?id="));
        // With the remove-ads overlay open, the same rate tap opens nothing.
        Play(1, RemoveAds, RateUs);
        Assert.Equal(0, Logged("URL opened"));
    }

    [Fact]
    public void HowToPlayOpensAndClosesAndTheWorldsTakeNoTapMeanwhile()
    {
        Play(1, HowTo);
        Assert.True(Drawn("the jump button to jump"));
        Run(World1, "wait 0.5");
        Assert.Equal(0, Logged("scene loaded: World1"));
        Run("tap 965 345", "wait 0.1");
        Assert.False(Drawn("the jump button to jump"));
        Assert.True(Find<GUITexture>().enabled);
    }

    [Fact]
    public void BackKeyLeavesAMapForTheMenuAndQuitsFromTheMenu()
    {
        // The 0.1 s wait lets the scene start before the back key is read.
        Play(2, "wait 0.1", "back");
        Assert.Equal(1, Logged("scene loaded: SelectWorld"));
        Play(1, "wait 0.1", "back");
        Assert.Equal(1, Logged("quit"));
    }

    [Fact]
    public void MapDragMovesTheCameraGlidesAfterAFastReleaseAndStaysInBounds()
    {
        // Dragging 60 px left and 30 px up moves the camera to (1, −0.5): it moves against the
        // finger by 1/60 unit per pixel.
        Play(2, "wait 0.1", "hold 640 360", "move -60 30");
        var camera = Find<Camera>().transform;
        Assert.Equal(1, camera.position.x, 3);
        Assert.Equal(-0.5, camera.position.y, 3);
        Run("release", "wait 1.5");
        // The glide after the fast release ends at the bounds, x = 30 − 5·1280/720 ≈ 21.11 and y =
        // −15.
        Assert.Equal((30 - 5 * 1280 / 720f, -15), (camera.position.x, camera.position.y));

        // A one-pixel slow drag moves the camera back by 1/60 unit with no glide, leaving the
        // clamped edge.
        Run("hold 640 360", "move 1 0", "release", "wait 1");
        Assert.Equal(30 - 5 * 1280 / 720f - 1 / 60f, camera.position.x, 3);

        // With two touches down, a 36-pixel move raises y by only 0.5 from −15.
        Run("hold 600 360", "hold 680 360", "move 0 -36", "release");
        Assert.Equal(-14.5, camera.position.y, 3);
    }

    [Fact]
    public void RightButtonRunsThePlayerAndLeftTurnsItRound()
    {
        // The 0.5 s wait lets the player settle before any input.
        Play(5, "wait 0.5", Right, "wait 1");
        var player = Find<Player>();
        Assert.True(player.transform.position.x > 5);
        Assert.True((float)player.Animator.parameters["Speed"] > 0.9f);
        Run("release", "wait 1");
        Assert.True((float)player.Animator.parameters["Speed"] < 0.01f);
        Run(Left, "wait 0.5");
        Assert.True(player.transform.localScale.x < 0);
        Assert.True(Find<CharacterController2d>().Velocity.x < -5);

        // Right is held and a second touch is added and released; the asserts expect speed back
        // near zero and the right button texture back to its unpressed frame.
        Run("release", Right, "hold 1200 80", "release", "wait 1");
        Assert.True((float)player.Animator.parameters["Speed"] < 0.01f);
        Assert.Equal("button_right_0", player.guiRight.texture.name);
    }

    [Fact]
    public void JumpLiftsThePlayerOnceUntilItLands()
    {
        // 0.2 s after the tap the body is airborne and above 1.5.
        Play(5, "wait 0.5", Jump, "wait 0.2");
        var player = Find<Player>();
        var controller = Find<CharacterController2d>();
        Assert.False(controller.State.IsGrounded);
        Assert.True(player.transform.position.y > 1.5);
        // A jump press while airborne leaves the button on its unpressed frame, and the body lands
        // back at y = 0.5.
        Run("hold 1060 80");
        Assert.Equal("button_jump_0", player.guiJump.texture.name);
        Run("release", "wait 1.5");
        Assert.True(controller.State.IsGrounded);
        Assert.Equal(0.5, player.transform.position.y, 3);
    }

    [Fact]
    public void FireSendsOnePooledShotTheWayThePlayerFacesForItsTimeToLive()
    {
        Play(5, "wait 0.5", Fire);
        var shot = Assert.Single(Active("Shot(Clone)")).transform;
        var x = shot.position.x;
        Run("wait 0.5");
        Assert.True(shot.position.x > x + 5);
        // By 2 s after firing the shot is inactive, so its lifetime falls between 0.5 and 2 s.
        Run("wait 1.5");
        Assert.Empty(Active("Shot(Clone)"));

        // Holding Left turns the player round, so the next shot travels to negative x.
        Run(Left, "release", Fire, "wait 0.5");
        Assert.True(Assert.Single(Active("Shot(Clone)")).transform.position.x < -5);

        // With the fire effect cleared, firing still spawns a shot.
        Host.Start(5);
        Find<Player>().FireProjectileEffect = null;
        Run("wait 0.5", Fire);
        Assert.Single(Active("Shot(Clone)"));
    }

    [Fact]
    public void FireRateAndThePoolLimitTheShots()
    {
        // A second tap in the same instant is refused by the fire rate. Shots 0.5 s apart are
        // allowed, but a fourth is refused while three are live.
        Play(5, "wait 0.5", Fire, Fire);
        Assert.Single(Active("Shot(Clone)"));
        Run("wait 0.5", Fire, "wait 0.5", Fire);
        Assert.Equal(3, Active("Shot(Clone)").Length);
        Run("wait 0.5", Fire);
        Assert.Equal(3, Active("Shot(Clone)").Length);
    }

    [Fact]
    public void ShotDamagesWhatItMeetsOnce()
    {
        Play(5, "wait 0.5");
        var target = new GameObject("Target");
        // Placed 4 units ahead at the player's height, in the path of the first shot.
        target.transform.position = new Vector3(4, 0.5f, 0);
        target.AddComponent<BoxCollider2D>();
        var damage = target.AddComponent<Target>();
        Run(Fire, "wait 1");
        // One shot deals 10 and is switched off on the hit.
        Assert.Equal(10, damage.Damage);
        Assert.Empty(Active("Shot(Clone)"));
    }

    [Fact]
    public void WithoutCollisionsTheBodyFallsThroughTheGround()
    {
        Play(5, "wait 0.5");
        Find<CharacterController2d>().HandleCollisions = false;
        Run("wait 1");
        Assert.True(Find<Player>().transform.position.y < -2);
    }

    [Fact]
    public void ProjectileSpawnSwitchesOneOnEachFireRateAndSkipsWhenAllAreOn()
    {
        // The first enemy shot shows at 2.1 s and a second by 4.1 s. By 8.1 s only three are
        // active, as the spawner skips once all its projectiles are on.
        Play(5, "wait 2.1");
        Assert.Single(Active("EnemyShot(Clone)"));
        Run("wait 2");
        Assert.Equal(2, Active("EnemyShot(Clone)").Length);
        Run("wait 4");
        Assert.Equal(3, Active("EnemyShot(Clone)").Length);
    }

    [Fact]
    public void DamageAndHealthShowFloatingTextOverThePlayer()
    {
        Play(5, "wait 0.5");
        var player = Find<Player>();
        // 100 − 30 = 70, with the hit sound logged once.
        player.TakeDamage(30, null);
        Assert.Equal(1, Logged("sound played: PlayerHitSound"));
        Assert.Equal(70, player.Health);
        Run("wait 0.1");
        Assert.True(Drawn("Label \"-30!\" at (616, "));
        Run("wait 3");
        Assert.False(Drawn("-30!"));
        Assert.Empty(Active("Floating Text"));

        // 70 + 50 would be 120, but health stops at 100.
        player.GiveHealth(50, null);
        Run("wait 0.1");
        Assert.True(Drawn("\"+50!\""));
        Assert.Equal(100, player.Health);
    }

    [Fact]
    public void DeathRespawnsThePlayerAtTheCheckpointWithOneLifeLess()
    {
        Play(5, "wait 0.5");
        var player = Find<Player>();
        var music = Find<LevelManager>().bgMusic;
        var listener = new GameObject("Listener").AddComponent<Listener>();
        listener.transform.parent = Find<Checkpoint>().transform;
        // One second after lethal damage the player is dead, the music is off and the body has
        // dropped below 0. About 2 s in, it respawns with full health, Life at 2 and the listener
        // told once.
        player.TakeDamage(100, null);
        Run("wait 1");
        Assert.True(player.IsDead);
        Assert.False(music.enabled);
        Assert.True(player.transform.position.y < 0);
        Run("wait 1.1");
        Assert.False(player.IsDead);
        Assert.Equal((100, 2, 1), (player.Health, player.Life, listener.Told));
        Assert.True(music.enabled);
        Assert.True(player.transform.position.y > 0);
    }

    [Fact]
    public void ThirdDeathPausesOnGameOverWhoseButtonsActOnlyThen()
    {
        Play(5, "wait 0.5");
        // Opening the popup directly, before any game over, must leave its buttons inert: only the
        // level load line is logged.
        PopUpScreen.Instance.Open();
        Run(Rate, Restart, Home);
        Assert.Single(Engine.Lines);

        // Game over freezes time and pauses audio. Restart loads the level again and sets the time
        // scale back to 1.
        GameOver(Find<Player>());
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(Drawn("G A M E    O V E R !"));
        Run(Rate, Restart);
        Assert.Equal(1, Logged("URL opened: market://details?id="));
        Assert.Equal(2, Logged("scene loaded: Level1"));
        Assert.Equal(1, Time.timeScale);

        Run("wait 0.5");
        GameOver(Find<Player>());
        Run(Home);
        Assert.Equal(1, Logged("scene loaded: SelectWorld"));

        // Back from the game-over screen goes to the menu, where a world tap loads World1 as
        // usual.
        Play(5, "wait 0.5");
        GameOver(Find<Player>());
        Run("back", World1, "wait 0.5");
        Assert.Equal(1, Logged("scene loaded: World1"));
    }

    [Fact]
    public void BackKeyLeavesTheLevelForTheMenu()
    {
        Play(5, "wait 0.1", "back");
        Assert.Equal(1, Logged("scene loaded: SelectWorld"));
    }

    [Fact]
    public void FinishLevelStopsInputMovementAndCollider()
    {
        Play(5, "wait 0.5");
        var player = Find<Player>();
        // After FinishLevel a held Right no longer moves the body, and its collider is off.
        player.FinishLevel();
        var x = player.transform.position.x;
        Run(Right, "wait 1");
        Assert.Equal(x, player.transform.position.x);
        Assert.False(player.collider2D.enabled);
    }
}
