/*
 * Plays the game's scenes frame by frame through GameRun.Play scripts and reads the resulting
 * state straight off components and the audio singleton. Each script line begins with a frame
 * count and may add held axes, a button, a key, a mouse position or a UI event such as click:,
 * hover: or leave:. Play returns the run's log text, which some tests search. The helpers look up
 * the player by its tag on every call, so they follow the new player after a reload. Each test
 * loads a scene first and finally checks that no exception was logged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen, menus, walking, torch, batteries, health and dying run through play's
/// scenes and scripted input, then the rules they rest on.
/// </summary>
public class MenuAndPlayerTests
{
    static AudioController Audio => AudioController.AudioControllerInstance;
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static TorchLight Torch => Player.GetComponent<TorchLight>();
    static PlayerHealth Health => Player.GetComponent<PlayerHealth>();

    /// <summary>
    /// Night_01 with room 1's enemy wave switched off, so the player is alone in the room.
    /// </summary>
    static void LoadQuietNight()
    {
        GameRun.Load("Night_01");
        // The handler is switched off straight after loading, before any frame has been played.
        GameObject.Find("EnemySpawnHandler1").SetActive(false);
    }

    static GameObject Place(GameObject prefab, float x, float y)
    {
        // Returns the clone so that callers can later check whether it was destroyed.
        return Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    }

    static SpawnItemController Items => GameRun.Find<SpawnItemController>("GameController");

    static int TorchUiStep()
    {
        var ui = Object.FindObjectOfType<TorchUiControl>();
        var sprites = new[] { ui.firstTorch, ui.secondTorch, ui.thirdTorch, ui.fourthTorch, ui.fifthTorch, ui.sixthTorch };
        // Maps the Image's sprite to 1 for firstTorch through 6 for sixthTorch. A sprite not in
        // the list gives 0, because IndexOf returns -1.
        return System.Array.IndexOf(sprites, ui.GetComponent<Image>().sprite) + 1;
    }

    /// <summary>
    /// Counts the enabled heart images, so health just under 5 still shows 5.
    /// </summary>
    static int Hearts => Object.FindObjectOfType<HealthBar>().heartsArray.Count(h => h.enabled);

    static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    // ---- Jobs

    [Fact]
    public void StartFadesTheTitleSlowsTheMusicBlinksTheFlashThreeTimesAndLoadsTheFirstNight()
    {
        GameRun.Load("MainMenu");
        // Thirty frames let the title settle before Start is clicked, and the click sound is
        // playing on that frame.
        GameRun.Play("30\n1 click:Start");
        Assert.True(Audio.click.isPlaying);
        // Twenty-nine frames after the click the buttons have faded to half alpha while the music
        // keeps normal pitch. Thirty-five more frames bring it to pitch 0.5 and volume 0.4.
        GameRun.Play("29");
        foreach (var button in GameObject.FindGameObjectsWithTag("StartMenu"))
            Assert.Equal(0.5f, button.GetComponent<Image>().color.a, 1);
        Assert.Equal(1f, Audio.titlePageBGM.pitch);

        GameRun.Play("35");
        Assert.Equal(0.5f, Audio.titlePageBGM.pitch);
        Assert.Equal(0.4f, Audio.titlePageBGM.volume);
        Assert.True(Audio.titlePageBGM.isPlaying);

        // Two hundred one-frame lines, so the log follows the flash alpha frame by frame.
        string output = GameRun.Play(string.Concat(Enumerable.Repeat("1\n", 200)));
        // Parsed with the invariant culture so that "." is the decimal mark whatever the machine's
        // locale.
        var alphas = Regex.Matches(output, "flash on alpha ([0-9.]+)").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        // Pairs each logged alpha with the next and counts a blink where a value below 1 is
        // followed by exactly 1. For example, the alphas 0, 1, 0.2, 1, 0, 1 count three.
        int blinks = alphas.Zip(alphas.Skip(1), (a, b) => a < 1 && b == 1).Count(up => up);
        Assert.Equal(3, blinks);
        Assert.Equal(1f, alphas.Last());
        // A blink's click plays once, from the frame the flash appears, so it is over a third of a
        // second later, before the next blink.
        var steps = output.Split('\n').Where(l => l.StartsWith("[")).ToList();
        // appear is the first "  start" line showing alpha exactly 1; the trailing space rules out
        // values that only begin with 1. Indexing steps by it assumes one "[" line and one "
        // start" line per frame, so appear + 20 lies twenty frames later.
        int appear = output.Split('\n').Where(l => l.StartsWith("  start")).ToList().FindIndex(l => l.Contains("flash on alpha 1 "));
        Assert.DoesNotContain("click", steps[appear + 20]);
        Assert.Contains("-- scene Night_01", output);
        Assert.Equal("Night_01", SceneManager.GetActiveScene().name);
        Assert.False(Audio.titlePageBGM.isPlaying);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void TitleButtonsSlideInToTheirPlaceAndWobbleWhileHoveredThenLevelOnLeave()
    {
        GameRun.Load("MainMenu");
        // After five frames Start is mid-slide, strictly between x 10 and 170. After twenty-five
        // frames every StartMenu button rests at x 176.
        GameRun.Play("5");
        var start = (RectTransform)GameObject.Find("Start").transform;
        Assert.InRange(start.anchoredPosition.x, 10f, 170f);
        GameRun.Play("20");
        foreach (var button in GameObject.FindGameObjectsWithTag("StartMenu"))
            Assert.Equal(176f, ((RectTransform)button.transform).anchoredPosition.x);

        var controls = GameObject.Find("Controls").transform;
        // Hovering selects the button and tilts it to 3 degrees within five frames. Nine frames
        // later the angle is lower, so it wobbles rather than holding.
        GameRun.Play("1 hover:Controls\n5");
        Assert.Equal("Controls", Selected);
        float tilted = controls.eulerAngles.z;
        Assert.Equal(3f, tilted, 2);
        GameRun.Play("9");
        Assert.True(controls.eulerAngles.z < tilted);
        GameRun.Play("1 leave:Controls\n5");
        Assert.Equal(0f, controls.eulerAngles.z, 3);
        Assert.Equal(176f, ((RectTransform)controls).anchoredPosition.x);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void ControlsHelpShowsItsPanelAndPagesThroughWithinBoundsWithAClick()
    {
        GameRun.Load("MainMenu");
        GameRun.Play("30\n1 click:Back\n1");
        Assert.Null(GameObject.FindGameObjectWithTag("Controls"));
        Assert.Equal("Start", Selected);

        GameRun.Play("1 click:Controls");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Controls"));
        Assert.Equal("Next", Selected);
        Assert.True(Audio.click.isPlaying);
        var help = Object.FindObjectOfType<ControlsHelp>();

        // The click sound that played on opening has stopped after thirty frames, so the Submit
        // that follows is seen to start it again.
        GameRun.Play("30");
        Assert.False(Audio.click.isPlaying);
        // Submit presses the selected Next, going from page 0 to page 1, and only the current
        // page's image is enabled.
        GameRun.Play("1 Submit");
        Assert.True(Audio.click.isPlaying);
        Assert.Equal(1, help.currentControls);
        Assert.Equal(new[] { false, true, false }, help.controlsArray.Select(i => i.enabled));

        // From page 1, two Next clicks would reach 3 but stop at the last page, 2. Three Prev
        // clicks from 2 likewise stop at 0.
        GameRun.Play("1 click:Next\n1\n1 click:Next\n1");
        Assert.Equal(2, help.currentControls);
        Assert.Equal(new[] { false, false, true }, help.controlsArray.Select(i => i.enabled));
        GameRun.Play("1 click:Prev\n1\n1 click:Prev\n1\n1 click:Prev\n1");
        Assert.Equal(0, help.currentControls);
        Assert.Equal(new[] { true, false, false }, help.controlsArray.Select(i => i.enabled));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void QuitEndsTheProgramFromTheTitleAndFromThePauseMenu()
    {
        GameRun.Load("MainMenu");
        string output = GameRun.Play("30\n1 click:Quit\n30");
        Assert.True(Application.quitRequested);
        Assert.EndsWith("-- quit", output.Trim());
        Assert.Equal(0, Debug.ExceptionCount);

        GameRun.Load("Night_01");
        Assert.False(Application.quitRequested);
        output = GameRun.Play("10\n1 Start\n1 click:Quit\n30");
        Assert.True(Application.quitRequested);
        Assert.EndsWith("-- quit", output.Trim());
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void StartPausesSubmitResumesRestartReloadsFreshAndMainMenuGoesToTheTitle()
    {
        GameRun.Load("Night_01");
        GameRun.Play("10\n1 Start\n5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "Main Menu", "Quit", "Restart", "Resume" }, GameObject.FindGameObjectsWithTag("ShowOnPause").Select(g => g.name).OrderBy(n => n));
        Assert.Equal("Resume", Selected);

        GameRun.Play("1 Submit\n5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShowOnPause"));

        // The player walks and takes one hit, going from 5 to 4 health, before pausing again, so
        // the restart is seen to reset both position and health.
        GameRun.Play("30 Horizontal=1\n1 key:O\n1 Start");
        var oldController = GameObject.FindGameObjectWithTag("GameController");
        Assert.Equal(4f, Health.currentHealth);
        string output = GameRun.Play("1 click:Restart\n2");
        Assert.Contains("-- scene Night_01", output);
        Assert.NotSame(oldController, GameObject.FindGameObjectWithTag("GameController"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5f, Health.currentHealth);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShowOnPause"));

        GameRun.Play("1 Start\n1 click:\"Main Menu\"\n2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void WalkingMovesAtMovementSpeedWithSoundFacingAndWalkAnimationAndTheCameraStaysInTheRoom()
    {
        LoadQuietNight();
        var anim = Player.GetComponent<Animator>();
        var look = Player.GetComponent<PlayerAnimation>();
        var camera = Camera.main.transform;

        // Sixty frames of Horizontal move the player 3 units, 0.05 a frame. With the mouse at
        // (650, 310) the player faces East and walks Forward.
        GameRun.Play("60 Horizontal=1 mouse=650,310");
        Assert.Equal(3f, Player.transform.position.x, 2);
        Assert.Equal(0f, Player.transform.position.y, 2);
        Assert.True(Audio.walking.isPlaying);
        Assert.Equal(PlayerAnimation.charFace.East, look.currentFace);
        Assert.True(anim.GetBool("Walking"));
        Assert.True(anim.GetBool("Forward"));
        Assert.Equal(3f, camera.position.x, 2);

        GameRun.Play("1 mouse=650,310");
        Assert.False(Audio.walking.isPlaying);
        Assert.False(anim.GetBool("Walking"));

        // A hundred and fifty frames left cover 7.5 units, from 3 to -4.5. The face follows the
        // unchanged mouse and stays East, so Forward turns false. The camera stops at x -4 while
        // the player goes on past it.
        GameRun.Play("150 Horizontal=-1 mouse=650,310");
        Assert.Equal(-4.5f, Player.transform.position.x, 2);
        Assert.Equal(PlayerAnimation.charFace.East, look.currentFace);
        Assert.True(anim.GetBool("Walking"));
        Assert.False(anim.GetBool("Forward"));
        Assert.Equal(-4f, camera.position.x, 2);

        // Sixty frames up put the player at y 3, but the camera stops at y 2 and keeps z -10.
        GameRun.Play("60 Vertical=1 mouse=400,550");
        Assert.Equal(3f, Player.transform.position.y, 2);
        Assert.Equal(PlayerAnimation.charFace.North, look.currentFace);
        Assert.True(anim.GetBool("Forward"));
        Assert.Equal(new Vector3(-4, 2, -10), camera.position);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void TorchTogglesWithAClickDrainsFasterWhenFocusedNarrowsTheBeamStepsTheUiAndRechargesWhenOff()
    {
        LoadQuietNight();
        GameRun.Play("5");
        Assert.False(Torch.torch_Light.enabled);
        Assert.Null(GameObject.Find("Passive Light"));

        GameRun.Play("1 Light mouse=650,310");
        Assert.True(Torch.Torch_On);
        Assert.True(Torch.torch_Light.enabled);
        Assert.True(Audio.lightOnOff.isPlaying);
        Assert.NotNull(GameObject.Find("Passive Light"));
        // Unfocused drain is 2 a tick. Thirty-one frames cover one thirty-frame tick, so 100
        // becomes 98.
        GameRun.Play("31 mouse=650,310");
        Assert.Equal(98, Torch.currentBattery);

        // Focus triples the drain to 6 a tick, so 98 becomes 92, and narrows the beam. At 92 the
        // charge is still in the top band, sprite 1.
        GameRun.Play("31 Focus=-1 mouse=650,310");
        Assert.True(Torch.Focus_On);
        Assert.Equal(92, Torch.currentBattery);
        Assert.InRange(Torch.torch_Light.spotAngle, 25f, 40f);
        Assert.Equal(1, TorchUiStep());
        // Holding mouse button 1 keeps the focus. Sixty-two frames are two ticks, so 92 becomes
        // 80.
        GameRun.Play("62 mouse1 mouse=650,310");
        Assert.Equal(80, Torch.currentBattery);
        // The fiddle sound played once, as focusing started.
        Assert.False(Audio.lightOnOff.isPlaying);
        // One more tick gives 74, which is below 80, so the UI moves to sprite 2.
        GameRun.Play("31 mouse1 mouse=650,310");
        Assert.Equal(74, Torch.currentBattery);
        Assert.Equal(2, TorchUiStep());
        GameRun.Play("10 mouse=650,310");
        Assert.False(Torch.Focus_On);
        Assert.Equal(60f, Torch.torch_Light.spotAngle, 0);

        GameRun.Play("30\n1 mouse0 mouse=650,310");
        Assert.False(Torch.Torch_On);
        Assert.False(Torch.torch_Light.enabled);
        Assert.True(Audio.lightOnOff.isPlaying);
        int off = Torch.currentBattery;
        // With the torch off, 185 frames recharge exactly 10.
        GameRun.Play("185");
        Assert.Equal(off + 10, Torch.currentBattery);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void WalkingOntoBatteriesCarriesAtMostFiveAndTheBatteryButtonAddsTheirChargeUpToTheMaximum()
    {
        LoadQuietNight();
        // The batteries sit at x 1 to 6 on the player's path. Twenty-two frames right reach x 1.1,
        // past only the first.
        for (int i = 1; i <= 6; i++)
            Place(Items.batteryItem, i, 0);
        GameRun.Play("22 Horizontal=1");
        Assert.True(Audio.pickUpBattery.isPlaying);
        Assert.Single(Player.GetComponent<InventoryBattery>().batteryList);
        // A hundred and ten more frames reach x 6.6, over all six, but only five are carried and
        // the sixth stays at x 6.
        GameRun.Play("110 Horizontal=1");
        var carried = Player.GetComponent<InventoryBattery>().batteryList;
        Assert.Equal(5, carried.Count);
        Assert.Equal("5", GameObject.FindGameObjectWithTag("UI Battery Amount").GetComponent<Text>().text);
        Assert.Equal(5, Object.FindObjectOfType<BatteryIconController>().batteryArray.Count(b => b.GetComponent<SpriteRenderer>().enabled));
        Assert.Contains(Object.FindObjectsOfType<BatteryItem>(), b => b.transform.position.x == 6);

        Torch.currentBattery = 30;
        // From 30 a battery adds 50 to reach 80. The next press is capped at the maximum of 100
        // yet still uses up a battery.
        GameRun.Play("1 Battery");
        Assert.Equal(80, Torch.currentBattery);
        Assert.Equal(4, carried.Count);
        Assert.True(Audio.batteryUse.isPlaying);
        GameRun.Play("1 Battery\n1");
        Assert.Equal(100, Torch.currentBattery);
        Assert.Equal(3, carried.Count);
        Assert.Equal("3", GameObject.FindGameObjectWithTag("UI Battery Amount").GetComponent<Text>().text);
        Assert.Equal(3, Object.FindObjectOfType<BatteryIconController>().batteryArray.Count(b => b.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void AnEnemyTouchHurtsKnocksBackFlashesAndFadesAndAHealthItemHeals()
    {
        GameRun.Load("Night_01");
        GameRun.Play("5");
        // The enemy is placed 0.8 units from the player at the origin, and one frame is enough for
        // the touch.
        var lurker = Place(GameRun.Find<EnemySpawner>("Enemy Spawner 1").EnemyPrefabs[0], 0.8f, 0);
        GameRun.Play("1");
        Assert.Equal(4f, Health.currentHealth);
        Assert.True(Health.invul);
        Assert.True(Audio.playerHit.isPlaying);
        Assert.InRange(GameObject.FindGameObjectWithTag("Damage").GetComponent<Image>().color.a, 0.9f, 1f);
        Object.Destroy(lurker);

        GameRun.Play("30");
        // The knockback has pushed the player slightly left, away from the enemy on its right.
        Assert.InRange(Player.transform.position.x, -0.2f, -0.05f);
        Assert.InRange(Player.GetComponent<SpriteRenderer>().material.color.a, 0.2f, 0.3f);
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("Damage").GetComponent<Image>().color.a);
        Assert.Equal(4, Hearts);
        var darkness = Object.FindObjectOfType<HealthDarkness>();
        Assert.True(darkness.canvasGroup.alpha >= 1);
        // The darkness scale moves from 13 by 9 at zero health to 1 by 1 at full, by the health
        // ratio. At 4 of 5 the ratio is 0.8, so x is 13 + (1 − 13) × 0.8 = 3.4.
        Assert.Equal(3.4f, darkness.transform.localScale.x, 2);
        Assert.True(Audio.damaged.isPlaying);
        Assert.Equal(0.5f, Audio.damaged.volume, 3);

        // Key O takes exactly one health, 4 to 3. Hearts drop to 3 and the damaged sound rises
        // from 0.5 to 0.7 volume.
        GameRun.Play("1 key:O");
        Assert.Equal(3f, Health.currentHealth);
        Assert.Equal(3, Hearts);
        Assert.Equal(0.7f, Audio.damaged.volume, 3);

        // An item placed where the player stands is taken within two frames. It heals one and is
        // destroyed, so it then equals null by the Object == rule.
        var item = Place(Items.healthItem, Player.transform.position.x, 0);
        GameRun.Play("2");
        Assert.Equal(4f, Health.currentHealth);
        Assert.True(item == null);
        Assert.Equal(4, Hearts);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void LosingAllHealthMovesThePlayerAwayStopsControlFadesInGameOverAndSubmitRetries()
    {
        LoadQuietNight();
        // Four O presses leave 1 health with movement still on, and the fifth reaches 0.
        GameRun.Play("5\n1 key:O\n1 key:O\n1 key:O\n1 key:O");
        Assert.True(Player.GetComponent<MovementController>().enabled);
        GameRun.Play("1 key:O");
        Assert.Equal(0f, Health.currentHealth);
        Assert.Equal(new Vector3(-10, -10, 0), Player.transform.position);
        Assert.False(Player.GetComponent<MovementController>().enabled);
        Assert.True(Audio.gameOver.isPlaying);

        var gameOver = GameObject.Find("Game Over Text").GetComponent<SpriteRenderer>();
        // Through sixty frames of input the dead player and the camera stay at (-10, -10), and
        // Game Over has faded in halfway. It is fully in by 122 frames, and only then do the
        // ShowOnDeath buttons appear.
        GameRun.Play("60 Horizontal=1");
        Assert.Equal(new Vector3(-10, -10, 0), Player.transform.position);
        Assert.Equal(new Vector3(-10, -10, -10), Camera.main.transform.position);
        Assert.Equal(0.5f, gameOver.color.a, 1);
        Assert.Null(GameObject.FindGameObjectWithTag("ShowOnDeath"));

        GameRun.Play("62");
        Assert.True(gameOver.color.a >= 1);
        Assert.NotNull(GameObject.FindGameObjectWithTag("ShowOnDeath"));
        Assert.Equal("Retry", Selected);
        // Keyboard or gamepad navigation moves the selection, as the engine does, and it stays.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Give Up"));
        GameRun.Play("1");
        Assert.Equal("Give Up", Selected);
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Retry"));

        string output = GameRun.Play("1 Submit\n2");
        Assert.Contains("-- scene Night_01", output);
        Assert.Equal(5f, Health.currentHealth);
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.False(Audio.gameOver.isPlaying);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // ---- Rules

    [Fact]
    public void BatteriesAreUsedOldestFirstAndAWaitingSixthIsTakenOnceASlotFrees()
    {
        LoadQuietNight();
        for (int i = 1; i <= 6; i++)
        {
            // Each battery gets its own Battery asset with charge i, so the amount a press adds
            // shows which battery was used.
            var item = Place(Items.batteryItem, i, 0);
            var charge = ScriptableObject.CreateInstance<Battery>();
            charge.Value = i;
            item.GetComponent<BatteryItem>().battery = charge;
        }
        Torch.currentBattery = 50;
        // Battery with none carried changes nothing, and 50 stays 50. Then 130 frames right reach
        // x 6.5 and pick up five, and the sixth waits at x 6.
        GameRun.Play("1 Battery\n130 Horizontal=1");
        Assert.Equal(50, Torch.currentBattery);
        var carried = Player.GetComponent<InventoryBattery>().batteryList;
        Assert.Equal(5, carried.Count);

        // Walking back to x 5 and over again passes the sixth with no free slot, so it is left
        // there.
        GameRun.Play("30 Horizontal=-1\n30 Horizontal=1");
        Assert.Equal(5, carried.Count);
        Assert.Contains(Object.FindObjectsOfType<BatteryItem>(), b => b.transform.position.x == 6);

        // Each press adds the charge of the oldest battery carried (charges 1..5, then 6).
        foreach (int oldest in new[] { 1, 2, 3, 4, 5 })
        {
            Torch.currentBattery = 50;
            GameRun.Play("1 Battery");
            Assert.Equal(50 + oldest, Torch.currentBattery);
            // Once the first use frees a slot, the same walk takes the sixth, leaving charges 2,
            // 3, 4, 5 and 6 carried.
            if (oldest == 1)
            {
                GameRun.Play("30 Horizontal=-1\n30 Horizontal=1");
                Assert.Equal(5, carried.Count);
            }
        }
        // The last press uses the sixth, 50 + 6 = 56.
        Torch.currentBattery = 50;
        GameRun.Play("1 Battery");
        Assert.Equal(56, Torch.currentBattery);
        Assert.Empty(carried);
        Assert.DoesNotContain(Object.FindObjectsOfType<BatteryItem>(), b => b.transform.position.y == 0);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void AnEmptyTorchWillNotTurnOnAndADrainToZeroForcesItOff()
    {
        LoadQuietNight();
        GameRun.Play("5");
        Torch.currentBattery = 0;
        GameRun.Play("1 Light\n1");
        Assert.False(Torch.Torch_On);
        Assert.False(Torch.torch_Light.enabled);

        Torch.currentBattery = 3;
        GameRun.Play("1 Light");
        Assert.True(Torch.Torch_On);
        // Thirty-one frames drain 2, so 3 becomes 1. The next thirty-one empty it at 0 and force
        // the torch off.
        GameRun.Play("31");
        Assert.Equal(1, Torch.currentBattery);
        GameRun.Play("31");
        Assert.Equal(0, Torch.currentBattery);
        Assert.False(Torch.Torch_On);
        Assert.Null(GameObject.Find("Torch"));
        // Forced off, the light goes off too and the fiddle sound is not repeated while empty; with
        // charge again, one press turns both on.
        GameRun.Play("60");
        Assert.False(Audio.lightOnOff.isPlaying);
        Torch.currentBattery = 50;
        GameRun.Play("1 Light");
        Assert.True(Torch.Torch_On);
        Assert.True(Torch.torch_Light.enabled);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void DrainTicksEveryHalfSecondTriplesWhenFocusedAndRechargeWhileOffStopsAtTheMaximum()
    {
        LoadQuietNight();
        // A hundred and eighty frames are six half-second ticks of 2, so 100 − 12 = 88. Six
        // focused ticks of 6 give 88 − 36 = 52.
        GameRun.Play("1 Light mouse=650,310\n180 mouse=650,310");
        Assert.Equal(100 - 6 * 2, Torch.currentBattery);
        GameRun.Play("180 Focus=-1 mouse=650,310");
        Assert.Equal(88 - 6 * 6, Torch.currentBattery);

        // Light toggles the torch off, and 180 frames recharge 10, so 52 becomes 62. From 95, 181
        // frames would pass 100 but stop at 100.
        GameRun.Play("1 Light\n180");
        Assert.Equal(62, Torch.currentBattery);
        Torch.currentBattery = 95;
        GameRun.Play("181");
        Assert.Equal(100, Torch.currentBattery);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void TorchUiShowsOneOfSixSpritesByFifthsOfTheMaximum()
    {
        LoadQuietNight();
        GameRun.Play("1");
        // Each charge follows one showing another sprite, so a missed band cannot pass unseen.
        var expected = new (int charge, int step)[] { (0, 6), (80, 1), (79, 2), (59, 3), (60, 2), (39, 4), (40, 3), (19, 5), (20, 4), (0, 6), (1, 5), (100, 1) };
        // By fifths of 100: 80 and above shows sprite 1, 60–79 sprite 2, 40–59 sprite 3, 20–39
        // sprite 4, 1–19 sprite 5, and only 0 shows sprite 6.
        foreach (var (charge, step) in expected)
        {
            Torch.currentBattery = charge;
            GameRun.Play("1");
            Assert.True(step == TorchUiStep(), "charge " + charge + " shows sprite " + TorchUiStep() + ", not " + step);
        }
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void HeartsCountPartHealthAndTheDarknessFadesInWhileHurtAndOutWhenHealed()
    {
        LoadQuietNight();
        var darkness = Object.FindObjectOfType<HealthDarkness>();
        GameRun.Play("5");
        Assert.Equal(0f, darkness.canvasGroup.alpha);
        Assert.Equal(Vector3.one, darkness.transform.localScale);

        // Keypad0 takes a little health and leaves between 4.8 and 5, which still shows five
        // hearts. Fourteen frames later the darkness is half faded in.
        GameRun.Play("1 key:Keypad0");
        Assert.True(Health.currentHealth < 5 && Health.currentHealth > 4.8f);
        Assert.Equal(5, Hearts);
        GameRun.Play("14");
        Assert.Equal(0.5f, darkness.canvasGroup.alpha, 1);
        // Three O presses leave between 1.8 and 2, which shows two hearts. At 1.9 the ratio is
        // 0.38, so x is 13 − 12 × 0.38 = 8.44.
        GameRun.Play("1 key:O\n1 key:O\n1 key:O\n20");
        Assert.Equal(2, Hearts);
        Assert.True(darkness.canvasGroup.alpha >= 1);
        float ratio = Health.currentHealth / 5f;
        Assert.Equal(13f + (1f - 13f) * ratio, darkness.transform.localScale.x, 3);
        Assert.Equal(9f + (1f - 9f) * ratio, darkness.transform.localScale.y, 3);

        // Four items from under 2 health would pass 5, but health stops at 5. Forty more frames
        // fade the darkness out.
        for (int i = 0; i < 4; i++)
        {
            Place(Items.healthItem, 0, 0);
            GameRun.Play("2");
        }
        Assert.Equal(5f, Health.currentHealth);
        Assert.Equal(5, Hearts);
        GameRun.Play("40");
        Assert.True(darkness.canvasGroup.alpha <= 0);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void PlayerDiesOnlyWhenHealthReachesZeroAndAnOvershootIsHeldAtZero()
    {
        LoadQuietNight();
        // Four O presses and one Keypad0 leave 0.8 to 0.85, and the player is still alive. The
        // fifth O would go below zero and is held at 0, with the death flag set.
        GameRun.Play("5\n1 key:O\n1 key:O\n1 key:O\n1 key:O\n1 key:Keypad0");
        Assert.InRange(Health.currentHealth, 0.8f, 0.85f);
        Assert.False(GameRun.Find<GameController>("GameController").playerDed);
        Assert.True(Player.GetComponent<MovementController>().enabled);

        GameRun.Play("1 key:O");
        Assert.Equal(0f, Health.currentHealth);
        Assert.True(GameRun.Find<GameController>("GameController").playerDed);
        Assert.False(Player.GetComponent<CharacterFace>().enabled);
        Assert.True(Player.GetComponent<Animator>().GetBool("Death"));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void TheStartButtonTogglesPauseOnlyAtTimeScaleExactlyOneOrZero()
    {
        LoadQuietNight();
        GameRun.Play("5\n1 Start");
        Assert.Equal(0f, Time.timeScale);
        GameRun.Play("1 Start\n1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShowOnPause"));
        Assert.True(GameRun.Find<GameController>("GameController").cameraFollowing);

        // At 0.5 neither rule applies, so Start neither pauses nor resumes, and no pause button
        // appears.
        Time.timeScale = 0.5f;
        GameRun.Play("1 Start\n1");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Empty(GameObject.FindGameObjectsWithTag("ShowOnPause"));
        Assert.True(GameRun.Find<GameController>("GameController").cameraFollowing);
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
