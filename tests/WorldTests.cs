/*
 * Runs the game's first level frame by frame through GameRun, then checks enemies, burning, room
 * clearing, doors, furniture, items, obstacles and the win transition against the objects and
 * printed output that play leaves behind. Each test loads the level fresh and drives it with
 * GameRun.Play scripts: lines of a frame count plus held input tokens. Static helpers build those
 * scripts, filter the printed state and header lines, spawn enemies from room 1's prefabs, and pin
 * an enemy in place while frames run. Most tests end by requiring Debug.ExceptionCount to be zero,
 * so any exception raised during play fails the test even when every other check passes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Enemies, burning, rooms, doors, furniture, items, obstacles, escape, ambient motion and helpers
/// run as play runs them, then the rules they rest on.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Input token that puts the mouse to the player's right, so a lit torch points at enemies
    /// placed at positive x in room 1.
    /// </summary>
    const string AimRight = "mouse=650,300";

    /// <summary>
    /// Looked up again on every use, so after GameRun.Load it returns the newly loaded scene's
    /// player rather than a destroyed one.
    /// </summary>
    static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

    /// <summary>
    /// n one-frame steps holding the tokens, so play prints the state after every frame.
    /// </summary>
    static string Steps(int n, string tokens = "")
    {
        // For example, Steps(3, "Light") gives "1 Light\n1 Light\n1 Light\n": three separate
        // one-frame steps instead of one three-frame step, so a state line is printed for every
        // frame.
        return string.Concat(Enumerable.Repeat("1 " + tokens + "\n", n));
    }

    static string[] States(string output)
    {
        // Keeps only the per-frame state lines, which begin with two spaces and "room". The filter
        // depends on that exact prefix.
        return output.Split('\n').Where(l => l.StartsWith("  room")).ToArray();
    }

    static string[] Headers(string output)
    {
        // Keeps only the lines that begin with "[". Tests search these for names such as
        // lightOnOff, monCry and pickUp.
        return output.Split('\n').Where(l => l.StartsWith("[")).ToArray();
    }

    /// <summary>
    /// Night_01 with the player standing where the torch, aimed down-left, reaches the obstacle.
    /// </summary>
    static Obstacles ObstacleBesideThePlayer()
    {
        GameRun.Load("Night_01");
        // One frame lets the scene start up before the player is moved. Otherwise scene setup
        // could place the player again after Put.
        GameRun.Play("1");
        Put(Player, -1, -3);
        return Object.FindObjectOfType<Obstacles>();
    }

    static float Dist(Vector3 a, Vector3 b) { return (a - b).magnitude; }

    static void Put(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
    }

    /// <summary>
    /// An enemy cloned from room 1's spawner prefabs (0 Lurker, 1 Seeker).
    /// </summary>
    static GameObject Enemy(int prefab, float x, float y)
    {
        // Both prefabs come from room 1's spawner, whichever room the clone is placed in.
        // Instantiate adds "(Clone)" to the name, which the first test uses to tell spawned
        // enemies from placed ones.
        var prefabs = GameRun.Find<EnemySpawner>("Enemy Spawner 1").EnemyPrefabs;
        return Object.Instantiate(prefabs[prefab], new Vector3(x, y, 0), Quaternion.identity);
    }

    /// <summary>
    /// Plays frames in 10-frame steps holding the tokens, putting the enemy back at (x, y) before
    /// each step so its chase keeps it in the light; stops once it has died.
    /// </summary>
    static string Hold(GameObject enemy, float x, float y, int frames, string tokens)
    {
        var text = new StringBuilder();
        // Runs in whole 10-frame steps, so the frame count is rounded up. For example, 70 gives 7
        // steps (70 frames), and 75 gives 8 steps (80 frames). The null check uses Unity's
        // overloaded equality, which treats a destroyed object as null, so the loop ends at the
        // first step after the enemy dies.
        for (int i = 0; i < frames && enemy != null; i += 10)
        {
            // The enemy is only put back between steps. Within a 10-frame step it can move away
            // and return to (x, y) at the next step.
            Put(enemy, x, y);
            text.Append(GameRun.Play("10 " + tokens));
        }
        return text.ToString();
    }

    /// <summary>
    /// Brings a patrolling enemy into chase (its patrol leg would undo a move) by stepping the
    /// player next to it for a frame, then puts the player back at the room's centre.
    /// </summary>
    static void Engage(GameObject enemy)
    {
        // Two units to the enemy's left, at its height, is close enough to set off chase within
        // one frame, which the next assert checks.
        Put(Player, enemy.transform.position.x - 2, enemy.transform.position.y);
        GameRun.Play("1");
        // Moving the player back to the centre keeps the enemy chasing. Later Hold calls pin the
        // enemy where the right-aimed torch reaches from (0, 0).
        Assert.Equal("Chase", enemy.GetComponent<EnemyStateController>().currentState.name);
        Put(Player, 0, 0);
    }

    static void ClearRoomOne()
    {
        // The key:M frame followed by 450 frames is enough for room 1 to count as cleared and its
        // exit to appear, which the assert confirms before any test relies on it.
        GameRun.Play("1 key:M\n450");
        Assert.NotNull(GameObject.Find("Exit 1"));
    }

    [Fact]
    public void EnemiesPatrolChaseLungeAndChargeWithWarningThenWalkBackGroggy()
    {
        GameRun.Load("Night_01");
        // The first printed state comes after the first 100 frames. Index 0 of States therefore
        // shows room 1 before any clone exists.
        string wait = GameRun.Play("100\n25");
        // At this point the only Enemy-tagged object is the scene's own Lurker, so none of its
        // name checks can match a spawned clone.
        Assert.DoesNotContain("(Clone)", States(wait)[0]);
        var lurker = GameObject.FindGameObjectsWithTag("Enemy").Single();
        Assert.StartsWith("Lurker", lurker.name);
        Vector3 start = lurker.transform.position;
        // 60 frames with the player away leave it patrolling throughout, and the position check
        // that follows shows the patrol really moved it.
        Assert.All(Watch(lurker, 60), f => Assert.Equal("Patrol", f.State));
        Assert.True(Dist(start, lurker.transform.position) > 0.1f);

        // The player steps within attack range on its left: chase, then a lunge with the warning sign.
        Put(Player, lurker.transform.position.x - 1.2f, lurker.transform.position.y);
        // Recorded before chase begins, so the lunge check below measures a move of more than 0.5
        // units west from where it stood.
        float before = lurker.transform.position.x;
        var lunge = Watch(lurker, 100);
        Assert.Equal("Chase", lunge[0].State);
        Assert.Contains(lunge, f => f.State == "Lunge" && f.Warned);
        Assert.Contains(lunge, f => f.State == "Lunge" && f.X < before - 0.5f);
        Assert.Equal("West", lunge.First(f => f.State == "Lunge").Face);

        // A Seeker 3 units left of the player chases, winds up with the warning, charges into the
        // player and walks back groggy.
        Put(Player, 1, -3.5f);
        var seen = Watch(Enemy(1, -2, -3.5f), 210);
        int charge = seen.FindIndex(f => f.State == "Charge");
        // The frame before the charge is still Chase, facing East and not flipped: the Seeker at x
        // -2 faces the player at x 1.
        Assert.Equal("Chase", seen[charge - 1].State);
        Assert.Equal("East", seen[charge - 1].Face);
        Assert.False(seen[charge - 1].Flip);
        int warned = seen.FindIndex(f => f.State == "Charge" && f.Warned);
        Assert.True(charge >= 0 && warned > charge, "no warning sign during the charge's wind-up");
        // The x at which the warning first shows equals the x at which Charge began, so the
        // wind-up holds the Seeker still.
        Assert.Equal(seen[charge].X, seen[warned].X);
        // The charge aims overshootAmount (2) past where the player stood (x 1), not 2 from its start.
        Assert.InRange(seen[warned].DestinationX, 2.5f, 3f);
        int groggy = seen.FindIndex(f => f.State == "Groggy");
        Assert.True(groggy > warned, "the charge never hit the player");
        Assert.Equal("Charge", seen[groggy - 1].State);
        // In the frame before it turns groggy it has already moved more than 0.3 units east of its
        // charge start, meaning it struck while moving toward the player.
        Assert.True(seen[groggy - 1].X > seen[charge].X + 0.3f);
        // Five frames into Groggy it faces West with its sprite flipped, and by 30 frames its x is
        // lower: it walks back away from the player.
        Assert.Equal("West", seen[groggy + 5].Face);
        Assert.True(seen[groggy + 5].Flip);
        Assert.True(seen[groggy + 30].X < seen[groggy].X);
        // Groggy must end within the 210 sampled frames, so the state is temporary.
        Assert.Contains(seen.Skip(groggy), f => f.State != "Groggy");
        Assert.Equal(0, Debug.ExceptionCount);
    }

    /// <summary>
    /// Plays one frame at a time and samples the enemy's state, facing, x, warning sign and charge destination.
    /// </summary>
    static List<(string State, string Face, bool Flip, float X, bool Warned, float DestinationX)> Watch(GameObject enemy, int frames)
    {
        // One tuple is added per frame, in the same order as the named tuple returned: state,
        // face, flip, x, warned, destination x.
        var seen = new List<(string, string, bool, float, bool, float)>();
        for (int i = 0; i < frames; i++)
        {
            GameRun.Play("1");
            // The warning sign is detected only as a direct child named "Warning(Clone)". A deeper
            // child or a different name would read as not warned.
            bool warned = Enumerable.Range(0, enemy.transform.childCount).Any(c => enemy.transform.GetChild(c).name == "Warning(Clone)");
            seen.Add((enemy.GetComponent<EnemyStateController>().currentState.name,
                enemy.GetComponent<EnemyAnimation>().currentFace.ToString(), enemy.GetComponent<SpriteRenderer>().flipX,
                enemy.transform.position.x, warned, enemy.GetComponent<EnemyStats>().destination.x));
        }
        return seen;
    }

    [Fact]
    public void TorchlightSlowsAndBurnsAnEnemyWhichDiesWithEffectAndExplosion()
    {
        GameRun.Load("Night_01");
        GameRun.Play("1");
        var enemy = Enemy(0, 3, 0);
        var stats = enemy.GetComponent<EnemyStats>();
        var burning = enemy.GetComponent<Enemy>();
        // The first Light press switches the torch on, and later single Light presses switch it
        // off again, as the checks after those presses show.
        GameRun.Play("1 Light " + AimRight);
        string lit = Hold(enemy, 3, 0, 70, AimRight);
        float litSpeed = stats.movementSpeed;
        // 70 lit frames, a little over one second, give exactly one burn tick: 100 minus 25.
        Assert.Equal(75f, stats.health);
        Assert.True(burning.burnPrefab.activeSelf);
        Assert.False(burning.burnFocusPrefab.activeSelf);
        Assert.Contains("lightBurn", lit);
        Assert.Contains("monCry", Headers(lit).Last());

        // The torch goes off on this frame, and nine frames later the burn effect is gone and
        // speed is back at baseSpeed.
        GameRun.Play("1 Light " + AimRight + "\n9");
        Assert.False(burning.burnPrefab.activeSelf);
        Assert.Equal(stats.baseSpeed, stats.movementSpeed);

        GameRun.Play("1 Light " + AimRight);
        Hold(enemy, 3, 0, 30, "Focus=-1 " + AimRight);
        Assert.True(burning.burnFocusPrefab.activeSelf);
        Hold(enemy, 3, 0, 300, "Focus=-1 " + AimRight);
        // A comparison with == is used rather than Assert.Null because a destroyed Unity object
        // equals null only through Unity's overloaded operator.
        Assert.True(enemy == null, "the enemy did not die");
        var effect = Object.FindObjectsOfType<ParticleAutoDestroy>().Single(p => p.name == "Death Effect(Clone)");
        Assert.True(Dist(effect.transform.position, new Vector3(3, 0, 0)) < 0.5f);
        Assert.True(AudioController.AudioControllerInstance.explosion.isPlaying);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Enemy"), e => Dist(e.transform.position, new Vector3(3, 0, 0)) < 1f);
        Assert.Equal(0, Debug.ExceptionCount);
        // Checked last on a value saved while lit: the slowed speed read then must equal
        // speedDebuff.
        Assert.Equal(stats.speedDebuff, litSpeed);
    }

    [Fact]
    public void ClearingARoomPansToItsObjectiveOpensTheDoorAndEnablesTheExit()
    {
        GameRun.Load("Night_01");
        // 30 frames, the key:M frame, and then 470 one-frame steps, so the states array holds
        // roughly one line per frame from the clear onward.
        string run = GameRun.Play("30\n1 key:M\n" + Steps(470));
        var states = States(run);
        var headers = Headers(run);
        Assert.True(GameRun.Find<EnemySpawnHandler>("EnemySpawnHandler1").roomCleared);
        // Index 85 falls inside the clear sequence, when the camera has panned back to room 1's
        // centre at size 3.
        Assert.Contains("camera (0,0) size 3 pans", states[85]);
        Assert.Contains(states, s => s.Contains("camera (0,4.5) size 3 pans"));
        // Counts only the first header of each run of headers containing lightOnOff, starting from
        // index 1. For example, headers with lightOnOff at 10, 11 and 12 count once, so a sound
        // that spans several frames counts as a single click.
        int clicks = Enumerable.Range(1, headers.Length - 1)
            .Count(i => headers[i].Contains("lightOnOff") && !headers[i - 1].Contains("lightOnOff"));
        Assert.Equal(1, clicks);
        // The first state line in which a Blast clone appears must also list Door 2 among the
        // doors.
        int blast = System.Array.FindIndex(states, s => s.Contains("Blast(Clone)"));
        Assert.True(blast > 0);
        Assert.Contains("doors [Door 2]", states[blast]);
        Assert.Contains(states, s => s.Contains("returns") && s.Contains("exits [Door Light 1]"));
        Assert.Contains("camera (0,0) size 3 follows", states.Last());
        Assert.Contains("exits [Door Light 1,Exit 1]", states.Last());
        Assert.Null(GameObject.Find("Door 1"));
        Assert.False(Player.GetComponent<TorchLight>().Torch_On);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void WalkingIntoTheOpenExitGlidesToTheNextRoomInOneSecond()
    {
        GameRun.Load("Night_01");
        ClearRoomOne();
        var gc = GameRun.Find<GameController>("GameController");
        var camera = Camera.main.transform;
        GameRun.Play("72 Vertical=1\n30");
        Assert.Equal(2, gc.currentRoom);
        Assert.False(gc.cameraFollowing);
        // About halfway through the glide both the player and the camera are between x 10 and 20,
        // with camera following off, on the way to room 2 at x 30.
        Assert.InRange(Player.transform.position.x, 10f, 20f);
        Assert.InRange(camera.position.x, 10f, 20f);
        // After 31 more frames the player is at (30, -3) and the camera at (30, -2, -10), and
        // following is back on.
        GameRun.Play("31");
        AssertNear(new Vector3(30, -3, 0), Player.transform.position);
        AssertNear(new Vector3(30, -2, -10), camera.position);
        Assert.True(gc.cameraFollowing);
        GameRun.Play("60 Horizontal=1");
        Assert.Equal(33f, Player.transform.position.x, 2);
        AssertNear(new Vector3(33, -2, -10), camera.position);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void SearchingTheWardrobeSpawnsAnEnemyThatDiesCleanlyAndTheLampBurns()
    {
        GameRun.Load("Night_01");
        GameRun.Play("1");
        // At (-6, 1) the player stands in front of the wardrobe, whose interact prompt appears
        // fully opaque two units above at (-6, 3).
        Put(Player, -6, 1);
        GameRun.Play("5");
        var prompt = GameObject.Find("Interact Prompt");
        Assert.Equal(1f, prompt.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(new Vector3(-6, 3, 0), prompt.transform.position);
        // The count is a range because particles are created and destroyed while the prompt shows,
        // so the exact number changes from frame to frame.
        Assert.InRange(Object.FindObjectsOfType<ParticleAutoDestroy>().Count(p => p.name == "Interact Particle(Clone)"), 1, 4);

        // With this seed the search rolls an enemy, which slides out with its collider off.
        GameRun.Play("1 Interact");
        var lurker = GameObject.FindGameObjectsWithTag("Enemy").Single();
        Assert.StartsWith("Lurker", lurker.name);
        Assert.False(lurker.GetComponent<Collider2D>().enabled);
        GameRun.Play("29");
        // Partway through its slide out of the wardrobe it sits near y 1.5. It reaches (-6, 1) by
        // frame 59, and its collider is turned back on two frames after that.
        Assert.Equal(1.5f, lurker.transform.position.y, 1);
        GameRun.Play("30");
        AssertNear(new Vector3(-6, 1, 0), lurker.transform.position, 0.02f);
        GameRun.Play("2");
        Assert.True(lurker.GetComponent<Collider2D>().enabled);

        // Burned to death with the focused torch from the right: room 1's handler counts it.
        Put(Player, -3, 1);
        GameRun.Play("1 Light mouse=150,300");
        Hold(lurker, -6, 1, 300, "Focus=-1 mouse=150,300");
        Assert.True(lurker == null, "the wardrobe's enemy did not die");
        Assert.Equal(1, GameRun.Find<EnemySpawnHandler>("EnemySpawnHandler1").EnemiesDefeated);

        // The lamp: Interact switches its light on, which burns an enemy, and off again.
        GameRun.Play("1 Light");
        Put(Player, 5, -3);
        GameRun.Play("3\n1 Interact\n2");
        Assert.NotNull(GameObject.Find("Light Source"));
        // Placed 1.8 units right of the player at (5, -3), inside the lamp's light. No torch is on
        // during this Hold, so any burning comes from the lamp.
        var enemy = Enemy(1, 6.8f, -3);
        Hold(enemy, 6.8f, -3, 70, "");
        Assert.True(enemy.GetComponent<Enemy>().lamp);
        Assert.True(enemy.GetComponent<Enemy>().burnPrefab.activeSelf);
        Assert.True(enemy.GetComponent<EnemyStats>().health < 100);
        GameRun.Play("1 Interact\n2");
        Assert.Null(GameObject.Find("Light Source"));
        Assert.False(enemy.GetComponent<Enemy>().lamp);

        // A found item slides out and comes to rest bobbing at the destination.
        var spawn = GameRun.Find<Spawn>("Search Area");
        // Clearing searched and forcing a 100 percent item chance lets the already searched
        // wardrobe be searched again and give an item rather than an enemy.
        spawn.searched = false;
        spawn.itemSpawnChance = 100;
        Put(Player, -5, 0.5f);
        GameRun.Play("5\n1 Interact\n60\n60");
        // The found item is picked out by its x being exactly -6, the wardrobe's x. Its y only
        // needs to fall within 0.2 of 1 because it is bobbing.
        var found = Object.FindObjectsOfType<Powerup>().Single(p => p.transform.position.x == -6);
        Assert.InRange(found.transform.position.y, 0.8f, 1.2f);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void StartPlacesTwoBatteriesAndOneHealthAtDistinctSpawnersWithinRoomCaps()
    {
        GameRun.Load("Night_01");
        string state = States(GameRun.Play("1"))[0];
        // Counts the words "battery (" and "health (" in the first printed state line, each
        // followed by a position.
        Assert.Equal(2, Regex.Matches(state, @"battery \(").Count);
        Assert.Single(Regex.Matches(state, @"health \("));
        var spawners = Object.FindObjectsOfType<ItemSpawner>().Select(s => s.transform.position).ToList();
        var items = Object.FindObjectsOfType<Powerup>().Select(p => p.transform.position).ToList();
        // Maps each item to the index of the spawner within 0.05 units of it. Index -1 means the
        // item sits on no spawner, and three distinct indexes mean no two items share a spawner.
        var used = items.Select(i => spawners.FindIndex(s => Dist(s, i) < 0.05f)).ToList();
        Assert.DoesNotContain(-1, used);
        Assert.Equal(3, used.Distinct().Count());
        // x 15 divides room 1 from room 2 here. An item at exactly x 15 would be counted in
        // neither room.
        Assert.True(items.Count(i => i.x < 15) <= 2 && items.Count(i => i.x > 15) <= 2);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void ObstacleVanishesAfterThreeLitSecondsWithThinningDustAndReturnsAfterOneDark()
    {
        var obstacle = ObstacleBesideThePlayer();
        var dust = obstacle.childObj.GetComponentInChildren<ParticleSystem>();
        // After about 91 lit frames the obstacle is still present, but its dust maxParticles has
        // dropped to about 50, half of the 100 it returns to.
        GameRun.Play("1 Light mouse=150,200\n90 mouse=150,200");
        Assert.True(obstacle.childObj.activeSelf);
        // The 100 frames played next take the lit time past 180 frames, which is three seconds,
        // and the obstacle is gone.
        Assert.InRange(dust.main.maxParticles, 45, 55);
        string gone = GameRun.Play("100 mouse=150,200");
        Assert.False(obstacle.childObj.activeSelf);
        Assert.Contains("rubble gone", States(gone).Last());
        // The torch goes off here, and 70 dark frames, over one second, bring the obstacle back
        // with full dust.
        GameRun.Play("1 Light mouse=150,200\n70");
        Assert.True(obstacle.childObj.activeSelf);
        Assert.Equal(100, dust.main.maxParticles);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void WalkingIntoTheLastRoomsOpenExitZoomsFadesAndLoadsWin()
    {
        GameRun.Load("Night_01");
        ClearRoomOne();
        // Moves into room 2, waits out the glide, walks up and then back down, and clears room 2
        // the same way as room 1, so its exit "Exit" appears.
        GameRun.Play("72 Vertical=1\n70\n135 Vertical=1\n20 Vertical=-1\n1 key:M\n450");
        Assert.NotNull(GameObject.Find("Exit"));
        var fade = GameObject.FindGameObjectWithTag("ShowOnTrans").GetComponent<UnityEngine.UI.Image>();
        GameRun.Play("30 Vertical=1\n5");
        float size = Camera.main.orthographicSize, alpha = fade.color.a;
        // Five frames into the exit, the camera has zoomed to at most size 1.5 and the fade image
        // has started to show. Five frames later both have moved further.
        Assert.True(size <= 1.5f && alpha > 0);
        GameRun.Play("5");
        Assert.True(Camera.main.orthographicSize < size);
        Assert.True(fade.color.a > alpha);
        string end = GameRun.Play("60");
        Assert.Contains("-- scene Win", end);
        Assert.Equal("Win", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void LightsPulseItemsBobSpritesSortByHeightAndDarkCopiesFollow()
    {
        GameRun.Load("Night_01");
        GameRun.Play("1");
        var item = Object.FindObjectOfType<BatteryItem>().transform;
        // Works back to the bob's centre line, given one frame played so far at 100/60 degrees per
        // frame. After 53 more frames that is 54 × 100/60 = 90 degrees, and sin 90° = 1 puts the
        // item at the top of its 0.2 swing.
        float baseY = item.position.y - 0.2f * Mathf.Sin(100f / 60f * Mathf.Deg2Rad);
        GameRun.Play("53");
        Assert.Equal(baseY + 0.2f, item.position.y, 2);

        var wardrobe = GameObject.Find("Wardrobe").GetComponent<SpriteRenderer>();
        var top = GameObject.Find("Wardrobe Top").GetComponent<SpriteRenderer>();
        int playerOrder = Player.GetComponent<SpriteRenderer>().sortingOrder;
        // With the player at the start, the wardrobe and its top draw two orders behind the
        // player. Once the player is at (-3, 3), higher on screen, they draw two orders in front.
        Assert.Equal(playerOrder - 2, wardrobe.sortingOrder);
        Assert.Equal(wardrobe.sortingOrder, top.sortingOrder);
        Put(Player, -3, 3);
        GameRun.Play("1");
        Assert.Equal(playerOrder + 2, wardrobe.sortingOrder);
        Assert.Equal(wardrobe.sortingOrder, top.sortingOrder);

        Put(Player, 5, -3);
        GameRun.Play("3\n1 Interact");
        var lamp = GameObject.Find("Light Source").transform;
        GameRun.Play("150");
        // The lamp's scale reads 1.25, then 1.5, then 1 + 0.5·sin(π/4) at successive 150-frame
        // marks, all inside the range 1 to 1.5.
        Assert.Equal(1.25f, lamp.localScale.x, 2);
        GameRun.Play("150");
        Assert.Equal(1.5f, lamp.localScale.x, 2);
        GameRun.Play("150");
        Assert.Equal(1f + 0.5f * Mathf.Sin(Mathf.PI / 4), lamp.localScale.x, 2);

        var enemy = Enemy(0, 2, 0);
        GameRun.Play("5");
        var dark = Enumerable.Range(0, enemy.transform.childCount).Select(enemy.transform.GetChild).Single(c => c.name == "Dark");
        bool flip = enemy.GetComponent<SpriteRenderer>().flipX;
        // Flips the Dark child the wrong way and moves it off by (1, 1). One frame later it again
        // matches the enemy's flip and position.
        dark.GetComponent<SpriteRenderer>().flipX = !flip;
        dark.position = enemy.transform.position + new Vector3(1, 1, 0);
        GameRun.Play("1");
        Assert.Equal(enemy.GetComponent<SpriteRenderer>().flipX, dark.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(enemy.transform.position, dark.position);

        var irina = GameObject.Find("Irina Dark").transform;
        // Gives the child a non-identity local position, scale and rotation. One frame later all
        // three are back to identity.
        irina.localPosition = new Vector3(0.5f, 0.5f, 0);
        irina.localScale = new Vector3(2, 2, 1);
        irina.localRotation = Quaternion.Euler(0, 0, 30);
        GameRun.Play("1");
        Assert.Equal(Vector3.zero, irina.localPosition);
        Assert.Equal(Vector3.one, irina.localScale);
        Assert.Equal(0f, irina.localRotation.eulerAngles.z, 3);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void HelpersGiveTheirDocumentedAnglesProjectionsAndTransformRoundTrip()
    {
        Host.Reset();
        var origin = new GameObject("Origin").transform;
        origin.position = new Vector3(1, 2, 0);
        // With the flag true, the angle is measured clockwise from +y, so 90 gives (1, 0, 0).
        AssertNear(new Vector3(1, 0, 0), Angular.AngleDirection(origin, 90, true));
        origin.rotation = Quaternion.Euler(0, 0, 30);
        // With the flag false, the z rotation of 30 is subtracted: 90 − 30 = 60 gives (sin 60°,
        // cos 60°) = (0.866, 0.5).
        AssertNear(new Vector3(Mathf.Sin(60 * Mathf.Deg2Rad), 0.5f, 0), Angular.AngleDirection(origin, 90, false));
        // The origin plus distance 3 in that direction: angle 0 gives (1, 2) + (0, 3) = (1, 5).
        // Angle 120 with the local flag gives 120 − 30 = 90, so (1, 2) + (3, 0) = (4, 2).
        AssertNear(new Vector3(1, 5, 0), Angular.VectorFromAngle(origin, 0, true, 3));
        AssertNear(new Vector3(4, 2, 0), Angular.VectorFromAngle(origin, 120, false, 3));
        // Unlike AngleDirection, this returns the direction from the first point to the second, in
        // degrees counterclockwise from +x between -180 and 180. For example, (1, -1) gives -45.
        Assert.Equal(90f, Angular.PositionToAngle(Vector3.zero, new Vector3(0, 1, 0)), 3);
        Assert.Equal(180f, Angular.PositionToAngle(new Vector3(1, 1, 0), new Vector3(0, 1, 0)), 3);
        Assert.Equal(-45f, Angular.PositionToAngle(Vector3.zero, new Vector3(1, -1, 0)), 3);

        // The point is projected onto the line through a and b, so the perpendicular offset of 5
        // is ignored and x 1 of 2 gives 0.5.
        Assert.Equal(0.5f, Vectors.InverseLerp(Vector3.zero, new Vector3(2, 0, 0), new Vector3(1, 5, 0)), 5);
        Assert.Equal(1f, Vectors.InverseLerp(new Vector3(1, 1, 0), new Vector3(1, 3, 0), new Vector3(1, 3, 0)), 5);
        // The result is not clamped: a point as far before a as b is after it gives -1.
        Assert.Equal(-1f, Vectors.InverseLerp(Vector3.zero, new Vector3(0, 0, 2), new Vector3(0, 0, -2)), 5);

        var child = new GameObject("Child").transform;
        child.SetParent(origin, false);
        child.localPosition = new Vector3(1, 2, 0);
        child.localRotation = Quaternion.Euler(0, 0, 45);
        child.localScale = new Vector3(2, 3, 1);
        TransformStore saved = TransEdit.SaveData(child);
        // The saved position is the child's local (1, 2, 0), not its world position under the
        // rotated origin, so the store holds local values.
        Assert.Equal(new Vector3(1, 2, 0), saved.position);
        child.localPosition = new Vector3(9, 9, 0);
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        TransEdit.LoadData(child, saved);
        Assert.Equal(new Vector3(1, 2, 0), child.localPosition);
        Assert.Equal(45f, child.localRotation.eulerAngles.z, 3);
        Assert.Equal(new Vector3(2, 3, 1), child.localScale);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void BurnTicksEachSecondForTwentyFiveFiftyFocusedTwelveAndAHalfByLampAndRegenWaitsTwoSecondsUpToMax()
    {
        GameRun.Load("Night_01");
        GameRun.Play("1");
        var enemy = Enemy(0, 3, 0);
        var stats = enemy.GetComponent<EnemyStats>();
        GameRun.Play("1 Light " + AimRight);
        // No damage before a full second lit, then one tick of TorchDamage, then one of 25 + 25 focused.
        Hold(enemy, 3, 0, 50, AimRight);
        Assert.Equal(100f, stats.health);
        Hold(enemy, 3, 0, 40, AimRight);
        Assert.Equal(75f, stats.health);
        Hold(enemy, 3, 0, 60, "Focus=-1 " + AimRight);
        Assert.Equal(25f, stats.health);

        // Unlit: nothing back for regenDelay 2 s, then regenRate 10 a second, up to maxHealth.
        GameRun.Play("1 Light");
        // 110 unlit frames fall inside the two-second regen delay, so health stays at 25. 30 more
        // frames pass 120 frames and healing starts.
        Hold(enemy, 3, 0, 110, "");
        Assert.Equal(25f, stats.health);
        Hold(enemy, 3, 0, 30, "");
        float regen = stats.health;
        Assert.True(regen > 25f);
        Hold(enemy, 3, 0, 60, "");
        // 60 frames, one second, of regen add 10, give or take rounding to one decimal.
        Assert.Equal(10f, stats.health - regen, 1);
        // 480 frames are more than the 7.5 seconds that 10 per second needs to climb from 25 to
        // 100, so health must reach maxHealth and stay capped there.
        Hold(enemy, 3, 0, 480, "");
        Assert.Equal(stats.maxHealth, stats.health);

        // A fresh enemy in the lamp's light loses half of TorchDamage per tick.
        Put(Player, 5, -3);
        GameRun.Play("3\n1 Interact\n2");
        var lit = Enemy(0, 6.8f, -3);
        Hold(lit, 6.8f, -3, 50, "");
        Assert.Equal(100f, lit.GetComponent<EnemyStats>().health);
        Hold(lit, 6.8f, -3, 40, "");
        Assert.Equal(87.5f, lit.GetComponent<EnemyStats>().health);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void EachDeathCountsForItsRoomWhichClearsOnlyWithNoEnemyLeftAndTheTotalDefeated()
    {
        GameRun.Load("Night_01");
        var handler = GameRun.Find<EnemySpawnHandler>("EnemySpawnHandler1");
        var gc = GameRun.Find<GameController>("GameController");
        GameRun.Play("1");
        // An extra room-1 enemy (as furniture spawns) burns while none is alive and none defeated.
        var extra = Enemy(0, 3, 0);
        GameRun.Play("1 Light " + AimRight);
        Hold(extra, 3, 0, 110, "Focus=-1 " + AimRight);
        // While the extra enemy burns, the handler lists no enemies and the room is still not
        // cleared, so an empty list alone does not clear it.
        Assert.Empty(handler.EnemyList);
        Assert.False(handler.roomCleared);
        Hold(extra, 3, 0, 300, "Focus=-1 " + AimRight);
        Assert.True(extra == null);
        Assert.Equal(1, handler.EnemiesDefeated);

        var first = handler.EnemyList.Single();
        Engage(first);
        Hold(first, 3, 0, 300, "Focus=-1 " + AimRight);
        Assert.True(first == null);
        Assert.Equal(2, handler.EnemiesDefeated);
        Assert.DoesNotContain(first, handler.EnemyList);
        // Polls in 10-frame steps until the handler lists its next spawned enemy.
        while (handler.EnemyList.Count == 0)
            GameRun.Play("10");
        var second = handler.EnemyList.Single();
        GameRun.Play("1");
        Assert.False(handler.roomCleared);
        Assert.True(gc.cameraFollowing);

        Engage(second);
        Hold(second, 3, 0, 300, "Focus=-1 " + AimRight);
        Assert.True(second == null);
        Assert.Equal(3, handler.EnemiesDefeated);
        Assert.Empty(handler.EnemyList);
        GameRun.Play("1");
        Assert.True(handler.roomCleared);
        Assert.True(gc.cutScening);
        Assert.False(gc.cameraFollowing);
        // EnemiesDefeated counted three deaths, but totalSpawned counts only the two the handler
        // spawned itself, not the extra clone.
        Assert.Equal(2, handler.totalSpawned);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void DoorTransitionSetsTheRoomAndClampsTheCameraTargetToTheNewRoom()
    {
        GameRun.Load("Night_01");
        var gc = GameRun.Find<GameController>("GameController");
        var door = GameRun.Find<DoorExit>("Exit 1");
        GameRun.Play("1\n72 Vertical=1");
        Assert.Equal(1, gc.currentRoom);
        Assert.Equal(2f, Camera.main.transform.position.y, 3);

        // The exit appears under the waiting player once the room is cleared.
        GameRun.Play("1 key:M\n300");
        Assert.Equal(1, gc.currentRoom);
        // Waits up to 200 single frames for the exit under the player to start its glide. The room
        // number changes to 2 at that point, not when the room is cleared.
        for (int i = 0; i < 200 && !door.moving; i++)
            GameRun.Play("1");
        Assert.True(door.moving);
        Assert.Equal(2, gc.currentRoom);
        // The door's camera target is room 2's centre (30, 0) with the camera at y -2 and z -10,
        // and the room origin is recorded as (30, 0).
        AssertNear(new Vector3(30, -2, -10), door.cameraTarget);
        Assert.Equal(30f, gc.currentRoomX);
        Assert.Equal(0f, gc.currentRoomY);
        while (door.moving)
            GameRun.Play("1");
        AssertNear(door.cameraTarget, Camera.main.transform.position, 0.01f);
        Assert.True(Dist(door.target.position, Player.transform.position) < 0.6f);
        GameRun.Play("150 Horizontal=1 Vertical=-1");
        // Walking right-down and then left-up stops the camera at (34, -2) and (26, 2). In room 2
        // the camera's x stays between 26 and 34 and its y between -2 and 2.
        AssertNear(new Vector3(34, -2, -10), Camera.main.transform.position);
        GameRun.Play("300 Horizontal=-1 Vertical=1");
        AssertNear(new Vector3(26, 2, -10), Camera.main.transform.position);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void ObstacleFlipsAfterThreeSecondsLitAndOneDarkAndLeavingEarlyCancels()
    {
        var obstacle = ObstacleBesideThePlayer();
        var dust = obstacle.childObj.GetComponentInChildren<ParticleSystem>();
        const string aim = "mouse=150,200";
        // 120 lit frames, two seconds, then the torch off and five dark frames: leaving early
        // resets flip and flipTimer and restores full dust.
        GameRun.Play("1 Light " + aim + "\n120 " + aim + "\n1 Light " + aim + "\n5 " + aim);
        Assert.False(obstacle.flip);
        Assert.Equal(0f, obstacle.flipTimer);
        Assert.Equal(100, dust.main.maxParticles);
        Assert.True(obstacle.childObj.activeSelf);

        // The obstacle is still there after 174 lit frames and gone by 186, so the switch falls
        // near 180 frames, which is three seconds.
        GameRun.Play("1 Light " + aim + "\n173 " + aim);
        Assert.True(obstacle.childObj.activeSelf);
        GameRun.Play("12 " + aim);
        Assert.False(obstacle.childObj.activeSelf);
        // The obstacle is still gone 54 dark frames after the torch goes off and back by 66, a
        // switch near 60 frames, which is one second.
        GameRun.Play("1 Light " + aim + "\n53");
        Assert.False(obstacle.childObj.activeSelf);
        GameRun.Play("12");
        Assert.True(obstacle.childObj.activeSelf);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void WardrobeIsSearchedOnlyOnceAcrossPressesAndVisits()
    {
        GameRun.Load("Night_01");
        GameRun.Play("1");
        Put(Player, -6, 1);
        // Two Interact presses 70 frames apart yield one enemy, because the second press finds the
        // wardrobe already searched.
        GameRun.Play("5\n1 Interact\n70\n1 Interact\n5");
        var spawn = GameRun.Find<Spawn>("Search Area");
        Assert.True(spawn.searched);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        int items = Object.FindObjectsOfType<Powerup>().Length;
        Put(Player, 0, -3);
        GameRun.Play("10");
        // Standing away from the wardrobe for 10 frames leaves the player with no current
        // interactable. The revisit that follows therefore starts a fresh interaction.
        Assert.Null(Player.GetComponent<MovementController>().currentInteractable);
        Put(Player, -6, 1);
        string again = GameRun.Play("5\n1 Interact\n5");
        Assert.Contains("pickUp", Headers(again).Last());
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(items, Object.FindObjectsOfType<Powerup>().Length);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    [Fact]
    public void EverySeedPlacesItemsOnDistinctFlaggedSpawnersWithinEachRoomsCap()
    {
        for (int seed = 1; seed <= 20; seed++)
        {
            GameRun.Load("Night_01");
            // Seeds the random generator after the load but before the first frame, so the
            // placement done on that frame depends on the seed.
            Random.InitState(seed);
            GameRun.Play("1");
            var controller = GameRun.Find<SpawnItemController>("GameController");
            var items = Object.FindObjectsOfType<Powerup>();
            Assert.Equal(3, items.Length);
            Assert.Equal(2, controller.itemManager.nBatteries);
            Assert.Equal(1, controller.itemManager.nHealth);
            Assert.Equal(3, controller.itemManager.currentItemsSpawned);
            int placed = 0;
            foreach (var room in controller.allRooms)
            {
                var held = room.itemSpawners.Select(s => items.Where(i => Dist(i.transform.position, s.transform.position) < 0.05f).ToList()).ToList();
                Assert.All(held, h => Assert.True(h.Count <= 1));
                // For each spawner, its spawned flag must be true exactly when an item sits on it.
                Assert.Equal(held.Select(h => h.Count == 1), room.itemSpawners.Select(s => s.spawned));
                Assert.True(held.Count(h => h.Count == 1) <= controller.itemManager.maxItem);
                int health = held.Count(h => h.Count == 1 && h[0].GetComponent<HealthItem>() != null);
                Assert.True(health <= 1);
                // A room's healthExist flag must be true exactly when the room holds its single
                // health item.
                Assert.Equal(health == 1, room.healthExist);
                placed += held.Count(h => h.Count == 1);
            }
            Assert.Equal(3, placed);
        }
        Assert.Equal(0, Debug.ExceptionCount);
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float within = 1e-3f)
    {
        // Prints the components one by one, since Vector3's ToString rounds them and could show
        // the two values as equal.
        Assert.True(Dist(expected, actual) < within, "expected " + expected + " but got " + actual.x + "," + actual.y + "," + actual.z);
    }
}
