using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        AudioSource.Played.Clear();
        Application.HasQuit = false;
    }

    /// <summary>
    /// Loads GameScene, with the named keyboard player script when one is given, and runs one frame
    /// before handing back the clock controller.
    /// </summary>
    static ClockController Game(string keyboardPlayer = null)
    {
        Program.Load("GameScene", keyboardPlayer);
        Program.Run(1);
        return Scenes.Clock;
    }

    /// <summary>
    /// Names of the active panels in Scenes.Panels order, joined by spaces; the tests compare the
    /// whole string, so both which panels show and their order count.
    /// </summary>
    static string Shown()
    {
        return string.Join(" ", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name));
    }

    /// <summary>
    /// Heading of the forward vector in degrees about y, measured from +z toward +x: forward
    /// (0,0,1) gives 0, (1,0,0) gives 90, (0,0,-1) gives 180.
    /// </summary>
    static float Yaw(Transform t)
    {
        return MathF.Atan2(t.forward.x, t.forward.z) * 180 / MathF.PI;
    }

    // Holes open away from the players, who would otherwise take a gear as it is shot.
    static void StartSpawning()
    {
        Scenes.Red.transform.position = Scenes.Blue.transform.position = new Vector3(20, 2.5f, 20);
        Scenes.Spawn.gameObject.SetActive(true);
    }

    /// <summary>
    /// A hole counts as open when its own active flag is set; the spawner's direct children are the
    /// holes.
    /// </summary>
    static Transform[] OpenHoles()
    {
        return Scenes.Spawn.transform.Cast<Transform>().Where(h => h.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void SplashFadesTheLogoThenTheCoverThenLoadsGameScene()
    {
        Program.Load("Splash");
        fadeCopertina fade = Scenes.Fade;
        // At 100 frames, halfway through a 200-frame fade, the image alpha is expected near 0.5.
        Program.Run(100);
        Assert.InRange(fade.GetComponent<Image>().color.a, 0.45f, 0.55f);
        int frames = 100, coverAt = 0;
        // Steps one frame at a time, capped at 2000 frames in all, until the scene changes, noting
        // the first frame the cover panel is active; at that frame the logo must be hidden and the
        // image fully opaque.
        while (Host.Scene == "Splash" && frames < 2000)
        {
            Program.Run(1);
            frames++;
            if (coverAt == 0 && fade.panelCopertina.activeSelf)
            {
                coverAt = frames;
                Assert.False(fade.panelLogo.activeSelf);
                Assert.True(fade.GetComponent<Image>().color.a >= 1);
            }
        }
        // Each fade takes 200 frames; the logo holds 3 s and the cover 5 s.
        Assert.InRange(coverAt * Time.deltaTime, 11f, 11.2f);
        Assert.InRange((frames - coverAt) * Time.deltaTime, 13f, 13.2f);
        Assert.Equal("GameScene", Host.Scene);
    }

    [Fact]
    public void TutorialShowsThenOpensTheClockAfterThreeSeconds()
    {
        ClockController clock = Game();
        clock.OpenTutorial();
        Assert.Equal("MenuOrologio TutorialPanel ClockModel", Shown());
        // The two runs bracket the three-second wait: the Open flag is still false after 145
        // frames and true after 155, when the tutorial has closed.
        Program.Run(145);
        Assert.False(clock.anim.GetBool("Open"));
        Program.Run(10);
        Assert.True(clock.anim.GetBool("Open"));
        Assert.Equal("MenuOrologio", Shown());
    }

    [Fact]
    public void OpeningTheClockMovesTheCameraToTheGameThenStartsIt()
    {
        ClockController clock = Game();
        clock.OpenClock();
        // OpenClock silences the menu music and starts the level music at once, before any frame
        // runs.
        Assert.Equal(0f, clock.MenuSource.volume);
        Assert.Contains("LevelSource plays level at volume 1", AudioSource.Played);
        // Halfway through the move the camera sits between the menu and game views and spawning
        // has not begun; after 110 frames it is at visualeGioco and spawning is on.
        Program.Run(50);
        Assert.InRange(clock.Camera.position.z, -16f, -14f);
        Assert.False(clock.spawnMng.activeSelf);
        Program.Run(60);
        // Positions are compared as strings, so only the digits ToString prints need to match.
        Assert.Equal(clock.visualeGioco.position.ToString(), clock.Camera.position.ToString());
        Assert.True(clock.spawnMng.activeSelf);
        Assert.Equal("MenuOrologio GamePanel", Shown());
    }

    [Fact]
    public void CreditsGoToPageOneThenTwoThenBackToTheMenu()
    {
        ClockController clock = Game();
        clock.GotoCreditsPanel();
        Assert.Equal("Button CreditsPanel Image1 ClockModel", Shown());
        clock.GotoSecondPageCredits();
        Assert.Equal("Button CreditsPanel Image2 ClockModel", Shown());
        // Going back hides both credit pages and CreditsPanel and shows MenuOrologio again.
        clock.GoBackCreditsPanel();
        Assert.Equal("Button MenuOrologio ClockModel", Shown());
    }

    [Fact]
    public void SkinViewTurnsTheCameraShowsTheModelThenTheSkinMenu()
    {
        ClockController clock = Game();
        clock.OpenClock();
        // 110 frames lets the move to the game view finish before the skin view starts.
        Program.Run(110);
        clock.GoToMenuSkin();
        Program.Run(50);
        Assert.True(clock.model.activeSelf);
        // Midway the camera has turned only part of the way toward -45 and the skin menu is still
        // hidden; it shows once the camera reaches visualeSkin.
        Assert.InRange(Yaw(clock.Camera), -30f, -15f);
        Assert.False(clock.skinMenu.activeSelf);
        Program.Run(60);
        Assert.Equal(clock.visualeSkin.position.ToString(), clock.Camera.position.ToString());
        Assert.Equal(-45f, Yaw(clock.Camera), 2);
        Assert.True(clock.skinMenu.activeSelf);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Game().QuitGame();
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void HolesOpenAroundTheClockUpToThePoolSize()
    {
        Game();
        Scenes.Spawn.PoolSize = 5;
        // A short interval opens holes quickly; the count stops at five because the pool holds
        // only five.
        Scenes.Spawn.SpawnFrequency = 0.02f;
        StartSpawning();
        Program.Run(20);
        Assert.Equal(5, OpenHoles().Length);
        foreach (Transform hole in OpenHoles())
        {
            Assert.Equal(2.5f, hole.position.y);
            // Each hole sits at height 2.5 and within 8 units of the y axis, measured in the x-z
            // plane.
            Assert.InRange(new Vector3(hole.position.x, 0, hole.position.z).magnitude, 0f, 8f);
        }
        // Reset replaces the pool with 500 holes; the old ones go at the end of the frame.
        Scenes.Spawn.Reset();
        Assert.Equal(505, Scenes.Spawn.transform.childCount);
        Program.Run(1);
        Assert.Equal(500, Scenes.Spawn.transform.childCount);
        Assert.Single(OpenHoles());
    }

    [Fact]
    public void SpawnIntervalShortensByAQuarterEveryFifteenSecondsUntilNinety()
    {
        Game();
        StartSpawning();
        Program.Run(740);
        // Each pass covers 750 frames, one fifteen-second period: the check before the 20-frame
        // run sees the old interval, the one after sees it cut by a quarter. Min caps the exponent
        // at 6, so 4 × 0.75^6 ≈ 0.712 is the last value and the seventh pass expects no change.
        for (int step = 0; step <= 6; step++)
        {
            Assert.Equal(4 * Math.Pow(0.75, step), Scenes.Spawn.SpawnFrequency, 4);
            Program.Run(20);
            Assert.Equal(4 * Math.Pow(0.75, Math.Min(step + 1, 6)), Scenes.Spawn.SpawnFrequency, 4);
            Program.Run(730);
        }
    }

    [Fact]
    public void GearIsShotTowardTheCentreRisesPastFiveThenLandsAndSpins()
    {
        Game();
        StartSpawning();
        Program.Run(2);
        // Child 1 of a hole is its gear.
        Transform hole = OpenHoles()[0], gear = hole.GetChild(1);
        Vector3 velocity = gear.GetComponent<Rigidbody>().velocity;
        // The velocity's horizontal dot product with the hole's offset from the origin is
        // negative, so the gear heads toward the centre.
        Assert.True(velocity.x * hole.position.x + velocity.z * hole.position.z < 0);
        Assert.Contains("Gear plays shot once", AudioSource.Played);
        float highest = 0;
        for (int i = 0; i < 150; i++)
        {
            Program.Run(1);
            highest = Math.Max(highest, gear.position.y);
        }
        Assert.True(highest > 5);
        // After 150 frames the gear has landed exactly at 2.5; the next ten frames leave its
        // position unchanged while its yaw changes.
        Assert.Equal(2.5f, gear.position.y);
        Vector3 landed = gear.position;
        float yaw = Yaw(gear);
        Program.Run(10);
        Assert.Equal(landed, gear.position);
        Assert.NotEqual(yaw, Yaw(gear));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void PlayerPushesAndPullsOnlyItsOwnHand(int n)
    {
        Game();
        GameObject player = n == 1 ? Scenes.Red : Scenes.Blue;
        Transform hand = (n == 1 ? Scenes.Corta : Scenes.Lunga).transform, other = (n == 1 ? Scenes.Lunga : Scenes.Corta).transform;
        float handYaw = Yaw(hand), otherYaw = Yaw(other);
        // Player 1 moves toward the centre with Horizontal1 = 1, player 2 with Horizontal2 = -1.
        string towardCentre = "Horizontal" + n + "=" + (n == 1 ? 1 : -1);
        Animator anim = player.GetComponent<Animator>();

        Program.Run(60, towardCentre, "Push" + n);
        // Sixty frames of pushing lower the player's hand yaw by 8 to 15 degrees.
        Assert.InRange(handYaw - Yaw(hand), 8f, 15f);
        Assert.True(anim.GetBool("isPush"));
        // Pushing slows the player to a third.
        float x = player.transform.position.x;
        Program.Run(10, towardCentre, "Push" + n);
        // Ten frames of movement while pushing cover only 0.35 to 0.45 along x.
        Assert.InRange(Math.Abs(player.transform.position.x - x), 0.35f, 0.45f);

        handYaw = Yaw(hand);
        Program.Run(25, towardCentre, "Pull" + n);
        // Pulling turns the hand the other way (yaw rises) and turns the player to face away from
        // the centre along x.
        Assert.InRange(Yaw(hand) - handYaw, 8f, 11f);
        Assert.True(player.transform.forward.x * (n == 1 ? 1 : -1) < 0);
        Assert.True(anim.GetBool("isPull"));
        Assert.False(anim.GetBool("isPush"));
        // Pushing again inside the hand ends the pull, and letting go ends both.
        Program.Run(5, towardCentre, "Push" + n);
        Assert.False(anim.GetBool("isPull"));
        Assert.True(player.transform.forward.x * (n == 1 ? 1 : -1) > 0);
        Program.Run(2, towardCentre);
        Assert.False(anim.GetBool("isPush") || anim.GetBool("isPull"));

        Program.Run(100, towardCentre);
        Assert.False(anim.GetBool("isPush") || anim.GetBool("isPull"));
        // After 100 frames of plain movement the other player's hand has not turned at all.
        Assert.Equal(otherYaw, Yaw(other));
    }

    [Fact]
    public void TipsThatMeetStopPushesButNotPulls()
    {
        Game();
        Transform corta = Scenes.Corta.transform;
        // At yaw 10 corta's tip meets lunga's, so after one frame both report IsTooNear.
        corta.rotation = Quaternion.Euler(0, 10, 0);
        Program.Run(1);
        Assert.True(Scenes.Corta.IsTooNear && Scenes.Lunga.IsTooNear);
        Program.Run(60, "Horizontal1=1", "Push1");
        Assert.Equal(10f, Yaw(corta), 3);
        Program.Run(60, "Horizontal1=1", "Pull1");
        Assert.True(Yaw(corta) > 30);
        Assert.False(Scenes.Corta.IsTooNear || Scenes.Lunga.IsTooNear);
    }

    [Fact]
    public void GearCarriedIntoAnOpenHoleScoresAPoint()
    {
        Game();
        // The long interval keeps further holes from opening during the test, so the first open
        // hole stays the one used here.
        Scenes.Spawn.SpawnFrequency = 100;
        StartSpawning();
        Program.Run(200);
        Transform hole = OpenHoles()[0], gear = hole.GetChild(1), red = Scenes.Red.transform;
        // The gear is set 4 units along x from the hole, so standing on the hole does not also
        // reach the gear.
        gear.position = hole.position + new Vector3(4, 0, 0);

        red.position = hole.position;
        Program.Run(2);
        Assert.Equal("0", Scenes.Score.text);
        Assert.True(hole.gameObject.activeSelf);

        red.position = gear.position;
        Program.Run(2);
        // Picking up makes the gear red's child at index 3; after scoring red is back to three
        // children.
        Assert.Equal(gear, red.GetChild(3));
        Program.Run(10, "Vertical1=1");
        // The carried gear follows red as it moves along z.
        Assert.Equal(red.position.z, gear.position.z, 3);

        red.position = hole.position;
        Program.Run(2);
        Assert.Equal("1", Scenes.Score.text);
        Assert.False(hole.gameObject.activeSelf);
        Assert.Equal(3, red.childCount);
        Assert.Contains("Red plays score once", AudioSource.Played);
        Assert.True(red.GetComponent<PickUp>().CanPickUp);
    }

    static void FaceCortaFromTheNorth(Transform keyboard)
    {
        // At z 4.6 with yaw 180 the player faces -z.
        keyboard.position = new Vector3(0, 2.5f, 4.6f);
        keyboard.rotation = Quaternion.Euler(0, 180, 0);
    }

    // Moving with a key keeps the fall that gravity gives.
    static void FallsWhileMoving(Transform keyboard, string key)
    {
        // With gravity on, ten frames of key movement must leave a downward speed above 1, so the
        // movement code must keep velocity.y.
        keyboard.GetComponent<Rigidbody>().useGravity = true;
        Program.Run(10, key);
        Assert.True(keyboard.GetComponent<Rigidbody>().velocity.y < -1);
    }

    [Fact]
    public void KeyboardPlayerMovesTurnsAndGrabsCorta()
    {
        Game("moveWASD");
        Transform keyboard = Scenes.Keyboard.transform;
        Animator anim = keyboard.GetComponent<Animator>();
        float cortaYaw = Yaw(Scenes.Corta.transform);
        // Holding S with Mouse0 backs the player below z -4.5 while corta turns by more than 5
        // degrees.
        Program.Run(20, "S", "Mouse0");
        Assert.True(Yaw(Scenes.Corta.transform) > cortaYaw + 5);
        Assert.True(keyboard.position.z < -4.5f);
        // Letting go of S stops the grab, though the mouse button is still held.
        cortaYaw = Yaw(Scenes.Corta.transform);
        Program.Run(3, "Mouse0");
        Assert.Equal(cortaYaw, Yaw(Scenes.Corta.transform));
        Program.Run(10, "D");
        // Ten frames of D turn this player to yaw 30, and ten frames of A turn it back to 0.
        Assert.Equal(30f, Yaw(keyboard), 2);
        Program.Run(1, "W");
        // One frame of W sets the velocity to twice the forward vector.
        Assert.Equal((keyboard.forward * 2).ToString(), keyboard.GetComponent<Rigidbody>().velocity.ToString());
        Program.Run(10, "A");
        Assert.Equal(0f, Yaw(keyboard), 2);
        // LeftShift doubles the axis values sent to the animator: Vertical 1 becomes 2 and
        // Horizontal 0.5 becomes 1.
        Program.Run(1, "Vertical=1", "Horizontal=0.5", "LeftShift");
        Assert.Equal(2f, anim.GetFloat("Vertical"));
        Assert.Equal(1f, anim.GetFloat("Horizontal"));
        // Facing corta from the north, the ray starts ahead of the player, not behind it.
        FaceCortaFromTheNorth(keyboard);
        cortaYaw = Yaw(Scenes.Corta.transform);
        Program.Run(5, "S", "Mouse0");
        Assert.True(Yaw(Scenes.Corta.transform) > cortaYaw + 2);
        FallsWhileMoving(keyboard, "S");
    }

    [Fact]
    public void KeyboardPlayerWithAnimatorPushesCorta()
    {
        Game("moveWasdAnimatori");
        Transform keyboard = Scenes.Keyboard.transform;
        Animator anim = keyboard.GetComponent<Animator>();
        Program.Run(3, "W", "Mouse0");
        Assert.True(anim.GetBool("IsPushing"));
        // Releasing W for S ends the push and sets the velocity to -2 × forward.
        Program.Run(1, "S");
        Assert.False(anim.GetBool("IsPushing"));
        Assert.Equal(-keyboard.forward * 2, keyboard.GetComponent<Rigidbody>().velocity);
        Program.Run(10, "D");
        // This script turns 10 degrees over ten frames of D, against 30 for moveWASD.
        Assert.Equal(10f, Yaw(keyboard), 2);
        Program.Run(10, "A");
        Assert.Equal(0f, Yaw(keyboard), 2);
        // Vertical -1 with LeftShift doubles to -2.
        Program.Run(1, "Vertical=-1", "LeftShift");
        Assert.Equal(-2f, anim.GetFloat("Vertical"));
        FaceCortaFromTheNorth(keyboard);
        Program.Run(3, "W", "Mouse0");
        Assert.True(anim.GetBool("IsPushing"));
        FallsWhileMoving(keyboard, "W");
    }

    [Fact]
    public void KeyTwoPlaysTheFirstClipOncePerPress()
    {
        Game();
        // Three frames holding Alpha2 log the key clip once, so it plays on the press and not on
        // each held frame.
        Program.Run(3, "Alpha2");
        Assert.Single(AudioSource.Played, "AudioManager plays key once");
    }

    [Fact]
    public void LevelSoundStartsOnceAndKeepsPlaying()
    {
        Game();
        Scenes.GameSound.SetStartLevelSound = true;
        // Over 50 frames with the flag left set, the level sound is logged only once.
        Program.Run(50);
        Assert.Single(AudioSource.Played, "AudioMangerGame plays game at volume 1");
    }

    [Fact]
    public void InvisibleWallHidesAndShows()
    {
        Game();
        // SetWall switches the wall object's own active flag.
        InvisibleWall.SetWall(false);
        Assert.False(InvisibleWall.Wall.activeSelf);
        InvisibleWall.SetWall(true);
        Assert.True(InvisibleWall.Wall.activeSelf);
    }
}
