/*
 * Builds the game's three scenes in code and registers each builder with SceneManager under a name
 * and an index. Small helpers create objects, placeholder sprites, box colliders, buttons and
 * ScriptableObject instances. Each builder wires the results together by setting component fields
 * and adding onClick and EventTrigger listeners. Every builder starts with
 * MakeAudioAndEventSystem, so each scene has its own AudioController sources and EventSystem.
 * BuildNight01 builds in dependency order: assets, prefabs, the game controller, UI, rooms,
 * spawners, furniture, the player and the camera, with each later object pointing at ones made
 * before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code, the way the editor's scenes would hold them (see
/// shared/scenes.md): objects, tags, positions, components, inspector values, prefabs and assets.
/// </summary>
public static class Scenes
{
    // AudioController fields whose sources loop (music, ambience, walking and monster sounds).
    static readonly HashSet<string> LoopingSounds = new HashSet<string>
    {
        "walking", "lurker", "seeker", "ambience", "damaged", "doorTrans", "titlePageBGM", "gameOver"
    };

    public static void Register()
    {
        // Each name is paired with index 0, 1 or 2 and the method that creates that scene's
        // objects.
        SceneManager.AddScene("MainMenu", 0, BuildMainMenu);
        SceneManager.AddScene("Night_01", 1, BuildNight01);
        SceneManager.AddScene("Win", 2, BuildWin);
    }

    /// <summary>
    /// Makes an object with the given components, under parent (or at the root) at local (x, y);
    /// a RectTransform object is placed by its anchored position.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params System.Type[] components)
    {
        // Passing typeof(RectTransform) among the components makes the transform a RectTransform,
        // which the placement check below depends on.
        var go = new GameObject(name, components);
        // worldPositionStays is false, so x and y below are relative to the parent.
        if (parent != null)
            go.transform.SetParent(parent, false);
        // For example, Make("Prev", panel, -150, -120, typeof(RectTransform), ...) sets
        // anchoredPosition to (-150, -120). A plain object gets localPosition (x, y, 0).
        if (go.transform is RectTransform rt)
            rt.anchoredPosition = new Vector2(x, y);
        else
            go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Returns the renderer so a caller can keep it, as the player's dark copy does for
    /// PlayerHealth.
    /// </summary>
    static SpriteRenderer Sprite(GameObject go, float width, float height)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = UnityEngine.Sprite.Blank(width, height);
        return sr;
    }

    /// <summary>
    /// offsetX shifts the box along local x only. A width of 3 with offset 2 spans local x 0.5 to
    /// 3.5, which is how the torch boxes reach out ahead of the torch.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float offsetX = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(offsetX, 0);
        box.isTrigger = trigger;
        return box;
    }

    static Button MakeButton(string name, Transform parent, float x, float y)
    {
        // Returns the Button so callers can add onClick listeners directly.
        return Make(name, parent, x, y, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    static T Asset<T>(string name) where T : ScriptableObject
    {
        // Assets live only in memory. Their names are what State prints for an enemy's current
        // behaviour state.
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// The Audio object (one child AudioSource per AudioController field) and the EventSystem that
    /// every scene holds.
    /// </summary>
    static AudioController MakeAudioAndEventSystem(out EventSystem eventSystem)
    {
        var audio = Make("Audio", null, 0, 0).AddComponent<AudioController>();
        // Only public fields of type AudioSource get a child source. Each child is named after its
        // field, so the sound list in State shows names such as "click".
        foreach (var field in typeof(AudioController).GetFields())
        {
            if (field.FieldType != typeof(AudioSource))
                continue;
            // Looping is decided only by membership in LoopingSounds.
            bool loop = LoopingSounds.Contains(field.Name);
            var source = Make(field.Name, audio.transform, 0, 0).AddComponent<AudioSource>();
            source.clip = new AudioClip(field.Name, loop ? 10f : field.Name == "click" ? 0.3f : 0.8f);
            source.loop = loop;
            // Writing the source into the field lets code that reads the controller, such as
            // MakeMenuController with audio.click, get this child.
            field.SetValue(audio, source);
        }
        var es = Make("EventSystem", null, 0, 0, typeof(EventSystem));
        // The tag makes the EventSystem findable by tag, in the same way the other shared objects
        // are.
        es.tag = "EventSystem";
        eventSystem = es.GetComponent<EventSystem>();
        return audio;
    }

    static PauseMenuController MakeMenuController(AudioController audio)
    {
        var menu = Make("Menu Controller", null, 0, 0);
        // The tag is what TitleState looks up to reach the controller's black flash object.
        menu.tag = "MenuController";
        var pmc = menu.AddComponent<PauseMenuController>();
        // The click sound is taken from the Audio object, so the audio has to be built before any
        // menu controller.
        pmc.buttonClick = audio.click;
        return pmc;
    }

    public static void BuildMainMenu()
    {
        // Only the EventSystem is needed from the out parameter here, to set the starting
        // selection.
        var audio = MakeAudioAndEventSystem(out var eventSystem);
        var pmc = MakeMenuController(audio);

        // Title buttons slide in from anchored x 0; hovering wobbles and selects, leaving levels.
        var title = new Button[3];
        string[] names = { "Start", "Controls", "Quit" };
        for (int i = 0; i < 3; i++)
        {
            // The buttons sit at anchored y 0, -60 and -120, from top to bottom.
            title[i] = MakeButton(names[i], null, 0, -60 * i);
            title[i].gameObject.tag = "StartMenu";
            var shake = title[i].gameObject.AddComponent<MainMenuButtonShake>();
            var nav = title[i].gameObject.AddComponent<MenuNavigation>();
            var trigger = title[i].gameObject.AddComponent<EventTrigger>();
            // Listeners run in the order they are added: on enter, the shake starts and then the
            // selection is cleared.
            trigger.AddListener(EventTriggerType.PointerEnter, shake.ButtonShake);
            trigger.AddListener(EventTriggerType.PointerEnter, nav.ClearSelection);
            trigger.AddListener(EventTriggerType.PointerExit, shake.ButtonStop);
        }
        pmc.firstButton = title[0].gameObject;
        title[0].onClick.AddListener(pmc.LoadLevel);
        title[1].onClick.AddListener(pmc.showControls);
        // The Controls click first shows the panel and then moves the selection to its target,
        // which is set to Next further down.
        title[1].onClick.AddListener(title[1].GetComponent<MenuNavigation>().NextButton);
        title[2].onClick.AddListener(pmc.Quit);
        // The title screen opens with Start selected, as the EventSystem's first selected object.
        eventSystem.SetSelectedGameObject(title[0].gameObject);

        // Controls panel: active at start so PauseMenuController's tag lookup finds it.
        var panel = Make("Controls", null, 0, 200, typeof(RectTransform), typeof(Image));
        panel.tag = "Controls";
        var help = panel.AddComponent<ControlsHelp>();
        help.controlsArray = new Image[3];
        for (int i = 0; i < 3; i++)
            help.controlsArray[i] = Make("Page " + (i + 1), panel.transform, 0, 0, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        var prev = MakeButton("Prev", panel.transform, -150, -120);
        prev.onClick.AddListener(help.Prev);
        var next = MakeButton("Next", panel.transform, 150, -120);
        next.onClick.AddListener(help.Next);
        // The target can only be set here, once the Next button exists.
        title[1].GetComponent<MenuNavigation>().target = next.gameObject;
        var back = MakeButton("Back", panel.transform, 0, -120);
        var backNav = back.gameObject.AddComponent<MenuNavigation>();
        backNav.target = title[0].gameObject;
        // The panel is hidden first, and then the selection moves to Start through backNav.
        back.onClick.AddListener(() => panel.SetActive(false));
        back.onClick.AddListener(backNav.NextButton);

        // TitleState falls back to this object, found by name, when the menu controller gives no
        // black object.
        var flash = Make("BlackFlash", null, 0, 0, typeof(RectTransform), typeof(Image));
        flash.GetComponent<Image>().color = Color.black;
        flash.AddComponent<BlackFlash>();
    }

    public static void BuildNight01()
    {
        // Night_01 sets no starting selection, so its EventSystem is discarded.
        var audio = MakeAudioAndEventSystem(out _);

        // ---- Assets: behaviour states, actions, decisions, items, spawn limits.
        var patrolling = Asset<Patrolling>("Patrolling");
        patrolling.XOffset = 2;
        patrolling.YOffset = 2;
        patrolling.dmgAffectSpeed = true;
        var chasing = Asset<Chasing>("Chasing");
        chasing.dmgAffectSpeed = true;
        var lunging = Asset<Lunging>("Lunging");
        lunging.warningThreshold = 0.5f;
        lunging.dmgAffectSpeed = true;
        var charging = Asset<Charging>("Charging");
        charging.warningThreshold = 0.5f;
        charging.dmgAffectSpeed = true;
        var groggy = Asset<WalkBackGroggy>("WalkBackGroggy");
        groggy.duration = 1;
        var inSight = Asset<InSightRange>("InSightRange");
        var inAttack = Asset<InAttackRange>("InAttackRange");
        var completed = Asset<CompletedAttack>("CompletedAttack");
        var hitObstacle = Asset<HitObstacle>("HitObstacle");
        // Remain has no actions. It is shared by every graph and is also each controller's
        // remainInState.
        var remain = Asset<BehaviorState>("Remain");

        // Every state here carries exactly one action.
        BehaviorState State(string name, Action action)
        {
            var state = Asset<BehaviorState>(name);
            state.actions = new Action[] { action };
            return state;
        }
        Transition To(Decision decision, BehaviorState trueState, BehaviorState falseState)
        {
            // Each transition asks its decision and picks trueState or falseState.
            return new Transition { decision = decision, trueState = trueState, falseState = falseState };
        }
        // One state graph per enemy type, since their Chase states lead to different attacks.
        BehaviorState Graph(bool lunges)
        {
            // Every call makes fresh Patrol, Chase and attack assets, so each enemy type has its
            // own transition arrays while the decision and action assets are shared.
            var patrol = State("Patrol", patrolling);
            var chase = State("Chase", chasing);
            var attack = lunges ? State("Lunge", lunging) : State("Charge", charging);
            patrol.transitions = new[] { To(inSight, chase, remain) };
            // Chase first tests attack range, moving to the attack or staying. It then tests
            // sight, staying while the target is seen and going back to Patrol once it is lost.
            chase.transitions = new[] { To(inAttack, attack, remain), To(inSight, remain, patrol) };
            if (lunges)
            {
                // A finished lunge goes straight back to Chase.
                attack.transitions = new[] { To(completed, chase, remain) };
            }
            else
            {
                var walkBack = State("Groggy", groggy);
                // A charge that hits an obstacle moves to Groggy, and a finished charge returns to
                // Patrol. A finished Groggy also returns to Patrol.
                attack.transitions = new[] { To(hitObstacle, walkBack, remain), To(completed, patrol, remain) };
                walkBack.transitions = new[] { To(completed, patrol, remain) };
            }
            return patrol;
        }

        // These item assets are referenced by the item prefabs created below.
        var battery = Asset<Battery>("Battery");
        battery.Value = 50;
        var health = Asset<Health>("Health");
        health.Value = 1;
        var itemManager = Asset<SpawnItemManager>("SpawnItemManager");
        // The limits are 2 batteries, 1 health item and at most 2 items.
        itemManager.totalBatteries = 2;
        itemManager.totalHealth = 1;
        itemManager.maxItem = 2;

        // ---- Prefabs.
        var warning = Make("Warning", null, 0, 0, typeof(Animator));
        // The clip is 0.5 long, the same value as the warningThreshold of Lunging and Charging.
        warning.GetComponent<Animator>().clips.Add(new AnimationClip("Warning", 0.5f));
        Host.MakePrefab(warning);

        GameObject Effect(string name)
        {
            var fx = Make(name, null, 0, 0, typeof(ParticleSystem));
            // The effects do not loop and have a duration of 1. While one exists, State lists its
            // name under "effects".
            fx.GetComponent<ParticleSystem>().loop = false;
            fx.GetComponent<ParticleSystem>().duration = 1;
            fx.AddComponent<ParticleAutoDestroy>();
            Host.MakePrefab(fx);
            return fx;
        }
        var deathEffect = Effect("Death Effect");
        var blast = Effect("Blast");
        var interactParticle = Effect("Interact Particle");

        GameObject Item(string name)
        {
            var item = Make(name, null, 0, 0);
            Sprite(item, 0.5f, 0.5f);
            Box(item, 0.5f, 0.5f, true);
            // The name decides the component: "Battery Item" gets BatteryItem with the battery
            // asset, and any other name gets HealthItem.
            if (name == "Battery Item")
                item.AddComponent<BatteryItem>().battery = battery;
            else
                item.AddComponent<HealthItem>().health = health;
            item.AddComponent<Powerup>();
            Host.MakePrefab(item);
            return item;
        }
        var batteryItem = Item("Battery Item");
        var healthItem = Item("Health Item");

        GameObject Enemy(string name, BehaviorState patrol)
        {
            var e = Make(name, null, 0, 0);
            e.tag = "Enemy";
            Sprite(e, 1, 1);
            e.AddComponent<CircleCollider2D>().radius = 0.5f;
            e.AddComponent<Animator>();
            var enemy = e.AddComponent<Enemy>();
            // Both enemy types belong to room 1 unless something changes this later.
            enemy.roomIndex = 1;
            var stats = e.AddComponent<EnemyStats>();
            // Enemies have 100 health, a sight range of 4 and an attack range of 1.5.
            stats.maxHealth = 100;
            stats.sightRange = 4;
            stats.attackRange = 1.5f;
            stats.damagedRate = 1;
            stats.regenRate = 10;
            stats.regenDelay = 2;
            var controller = e.AddComponent<EnemyStateController>();
            controller.currentState = patrol;
            // This is the same Remain asset the graphs use as their "stay" target.
            controller.remainInState = remain;
            controller.stats = stats;
            controller.warning = warning;
            // Room 1's bounds preset (half extents 8 x 5, sprite half size 0.5), so an enemy that
            // is spawned without EnemySpawner.Initialize (furniture) is still clamped to room 1.
            controller.boundaries = new Vector3(8, 5, 0);
            controller.spriteSize = new Vector2(0.5f, 0.5f);
            var animation = e.AddComponent<EnemyAnimation>();
            // The controller and the animation point at each other, and Enemy also keeps the stats
            // and the animation.
            animation.stateController = controller;
            controller.enemyAnim = animation;
            enemy.stats = stats;
            enemy.enemyAnim = animation;
            var face = e.AddComponent<CharacterFace>();
            face.target = CharacterFace.targetObject.Destination;
            face.Origin = e;
            // Both burn children start active. State prints "burn" or "focusburn" only while the
            // matching child is active.
            enemy.burnPrefab = Make("Burn", e.transform, 0, 0, typeof(ParticleSystem));
            enemy.burnFocusPrefab = Make("Burn Focus", e.transform, 0, 0, typeof(ParticleSystem));
            var dark = Make("Dark", e.transform, 0, 0);
            Sprite(dark, 1, 1);
            animation.dAnim = dark.AddComponent<Animator>();
            // The dark child gets the same size sprite and is given the enemy as its MirrorParent.
            dark.AddComponent<MirrorParent>().parent = e;
            Host.MakePrefab(e);
            return e;
        }
        // The Lurker uses the lunging graph and the Seeker uses the charging graph.
        var lurker = Enemy("Lurker", Graph(true));
        var seeker = Enemy("Seeker", Graph(false));

        // ---- Game controller.
        var gcObject = Make("GameController", null, 0, 0);
        gcObject.tag = "GameController";
        var gc = gcObject.AddComponent<GameController>();
        gc.monsterDeathPrefab = deathEffect;
        // Room numbers start at 1. State subtracts 1 to choose the spawn handler.
        gc.currentRoom = 1;
        var items = gcObject.AddComponent<SpawnItemController>();
        items.batteryItem = batteryItem;
        items.healthItem = healthItem;
        items.itemManager = itemManager;

        // ---- UI.
        gc.fade = Make("Fade", null, 0, 0, typeof(RectTransform)).AddComponent<Fade>();
        var transition = Make("Transition", null, 0, 0, typeof(RectTransform), typeof(Image));
        // The tag is how State finds this image to print the "fade" alpha.
        transition.tag = "ShowOnTrans";
        transition.GetComponent<Image>().color = Color.black;
        var damage = Make("Damage", null, 0, 0, typeof(RectTransform), typeof(Image));
        damage.tag = "Damage";
        // Alpha starts at 0, so State leaves out "red" until the damage image shows.
        damage.GetComponent<Image>().color = new Color(1, 0, 0, 0);
        damage.AddComponent<RedFlash>();

        var healthBar = Make("Health Bar", null, -360, 270, typeof(RectTransform)).AddComponent<HealthBar>();
        var hearts = new Image[5];
        for (int i = 0; i < 5; i++)
            hearts[i] = Make("Heart " + (i + 1), healthBar.transform, 30 * i, 0, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        healthBar.heart1 = hearts[0]; healthBar.heart2 = hearts[1]; healthBar.heart3 = hearts[2];
        healthBar.heart4 = hearts[3]; healthBar.heart5 = hearts[4];
        var darkness = Make("Health Darkness", null, 0, 0, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<HealthDarkness>();
        darkness.canvasGroup = darkness.GetComponent<CanvasGroup>();
        // Alpha starts at 0, so "darkness" is not printed at the start.
        darkness.canvasGroup.alpha = 0;

        var icons = Make("Battery Icons", null, -360, 230, typeof(RectTransform)).AddComponent<BatteryIconController>();
        var slots = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            slots[i] = Make("Battery Slot " + (i + 1), icons.transform, 30 * i, 0, typeof(RectTransform));
            // State counts the slots whose SpriteRenderer is enabled as "icons".
            Sprite(slots[i], 0.3f, 0.5f);
        }
        icons.batterySlot1 = slots[0]; icons.batterySlot2 = slots[1]; icons.batterySlot3 = slots[2];
        icons.batterySlot4 = slots[3]; icons.batterySlot5 = slots[4];
        var amount = Make("Battery Amount", null, -200, 230, typeof(RectTransform), typeof(Text));
        // The tag is how State finds this Text, and it starts at "0".
        amount.tag = "UI Battery Amount";
        amount.GetComponent<Text>().text = "0";
        icons.battItemUI = amount.AddComponent<BatteryItemUI>();

        var torchUi = Make("Torch UI", null, 340, 250, typeof(RectTransform), typeof(Image)).AddComponent<TorchUiControl>();
        // There is one separate sprite per field, in the order State searches them to number the
        // shown torch sprite from 1 to 6.
        torchUi.firstTorch = UnityEngine.Sprite.Blank(1, 1);
        torchUi.secondTorch = UnityEngine.Sprite.Blank(1, 1);
        torchUi.thirdTorch = UnityEngine.Sprite.Blank(1, 1);
        torchUi.fourthTorch = UnityEngine.Sprite.Blank(1, 1);
        torchUi.fifthTorch = UnityEngine.Sprite.Blank(1, 1);
        torchUi.sixthTorch = UnityEngine.Sprite.Blank(1, 1);
        // This image sits at the same spot as the torch UI and is handed to the torch as
        // torchUILight.
        var torchUiLight = Make("Torch UI Light", null, 340, 250, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

        gc.gameOverText = Make("Game Over Text", null, 0, 100, typeof(RectTransform));
        // State prints this sprite's colour alpha as "gameover".
        Sprite(gc.gameOverText, 4, 1);
        var gameOverMenu = Make("Game Over Menu", null, 0, -100, typeof(RectTransform));
        // State lists objects tagged ShowOnDeath as "death" while they are active.
        gameOverMenu.tag = "ShowOnDeath";
        var retry = MakeButton("Retry", gameOverMenu.transform, 0, 0);
        var giveUp = MakeButton("Give Up", gameOverMenu.transform, 0, -60);
        gc.firstButton = retry.gameObject;

        var pause = new Button[4];
        string[] pauseNames = { "Resume", "Restart", "Main Menu", "Quit" };
        for (int i = 0; i < 4; i++)
        {
            // The buttons sit at y 90, 30, -30 and -90. Their tag is what State lists as "pause".
            pause[i] = MakeButton(pauseNames[i], null, 0, 90 - 60 * i);
            pause[i].gameObject.tag = "ShowOnPause";
        }
        var pmc = MakeMenuController(audio);
        pmc.firstButton = pause[0].gameObject;
        // Retry does the same as Restart, and Give Up does the same as Main Menu.
        retry.onClick.AddListener(pmc.Reload);
        giveUp.onClick.AddListener(pmc.LoadMainMenu);
        pause[0].onClick.AddListener(pmc.pauseControl);
        pause[1].onClick.AddListener(pmc.Reload);
        pause[2].onClick.AddListener(pmc.LoadMainMenu);
        pause[3].onClick.AddListener(pmc.Quit);

        var prompt = Make("Interact Prompt", null, 0, 0);
        Sprite(prompt, 0.5f, 0.5f);
        prompt.AddComponent<InteractPrompt>();

        // ---- Rooms: bounds (camera and enemy clamping), floors, objectives and doors.
        var bounds = new GameObject[2];
        for (int n = 0; n < 2; n++)
        {
            // The bounds are 16 by 10 sprites centred at x 0 and x 30, which matches the enemy
            // preset of half extents 8 by 5.
            bounds[n] = Make("Room " + n + " Bounds", null, 30 * n, 0);
            Sprite(bounds[n], 16, 10);
        }
        gc.boundaries = bounds;
        // Both enemy prefabs default to room 1's bounds.
        lurker.GetComponent<EnemyStateController>().boundaryObj = bounds[0];
        seeker.GetComponent<EnemyStateController>().boundaryObj = bounds[0];
        for (int n = 1; n <= 2; n++)
        {
            // The floors are Room 1 and Room 2, each a 16 by 10 trigger tagged Floor at the same
            // centre as its bounds.
            var floor = Make("Room " + n, null, 30 * (n - 1), 0);
            floor.tag = "Floor";
            Box(floor, 16, 10, true);
        }

        var objectives = new GameObject[2];
        var doorProxis = new DoorProxi[2];
        var completions = new RoomCompletionControl[2];
        GameObject exit = null;
        for (int n = 1; n <= 2; n++)
        {
            float x = 30 * (n - 1);
            // The objectives sit at y 4.5, just inside the top edge of a room with half height 5.
            var objective = objectives[n - 1] = Make("Objective " + n, null, x, 4.5f, typeof(ParticleSystem));
            Box(objective, 2, 1, true);
            doorProxis[n - 1] = objective.AddComponent<DoorProxi>();
            var completion = completions[n - 1] = objective.AddComponent<RoomCompletionControl>();
            completion.particleBlast = blast;
            // The door is a solid box at the objective. State lists active Door-tagged objects
            // under "doors".
            completion.door = Make("Door " + n, null, x, 4.5f);
            completion.door.tag = "Door";
            Box(completion.door, 2, 0.5f, false);
            completion.childHalfLight = Make("Half Light " + n, objective.transform, 0, 0, typeof(Light));
            if (n == 1)
            {
                // Room 1's transporter is a light that can expand. State reports it while "Door
                // Light 1" exists.
                completion.transporter = Make("Door Light 1", null, x, 4.5f, typeof(Light), typeof(DoorLightExpand));
            }
            else
            {
                // Room 2's transporter is a trigger holding ObjectiveDoor. It is kept in exit for
                // the camera's room connectors.
                exit = completion.transporter = Make("Exit", null, x, 4.5f);
                Box(exit, 2, 1, true);
                exit.AddComponent<ObjectiveDoor>();
            }
        }

        var exit1 = Make("Exit 1", null, 0, 4.5f);
        exit1.tag = "DoorTeleporters";
        Box(exit1, 2, 1, true);
        var doorExit = exit1.AddComponent<DoorExit>();
        // Exit 1 sits at the top of room 1 and sends the player into room 2, arriving at world
        // (30, -3).
        doorExit.exitRoomNumber = 2;
        doorExit.target = Make("Arrival 2", null, 30, -3).transform;

        // ---- Enemy waves: room 1 spawns 2 from (5,2), room 2 spawns 1 from (34,2).
        gc.spawnHandler = new GameObject[2];
        for (int n = 1; n <= 2; n++)
        {
            var handlerObject = gc.spawnHandler[n - 1] = Make("EnemySpawnHandler" + n, null, 30 * (n - 1), 0);
            var handler = handlerObject.AddComponent<EnemySpawnHandler>();
            // The handlers sit at x 0 and 30, so spawner local positions (5, 2) and (4, 2) become
            // world (5, 2) and (34, 2).
            var spawnerObject = Make("Enemy Spawner " + n, handlerObject.transform, n == 1 ? 5 : 4, 2);
            Box(spawnerObject, 1, 1, true);
            var spawner = spawnerObject.AddComponent<EnemySpawner>();
            spawner.EnemyPrefabs = n == 1 ? new[] { lurker, seeker } : new[] { seeker };
            spawner.roomIndex = n;
            handler.SpawnLoc = new[] { spawnerObject };
            // Both fields get the same value, 2 in room 1 and 1 in room 2. State prints the
            // progress against TotalToDefeat.
            handler.maxEnemies = handler.TotalToDefeat = n == 1 ? 2 : 1;
            handler.nextSpawn = 2;
            handler.boundary = bounds[n - 1];
            handler.gameController = gc;
            completions[n - 1].roomhandler = handlerObject;
        }
        // Only room 2's objective gets a scripted spawn handler.
        doorProxis[1].scriptedEnemySpawn = gc.spawnHandler[1];

        // ---- Item spawners: three in room 1, two in room 2 (local to the room's centre).
        Vector2[][] spots =
        {
            new[] { new Vector2(-3, 2), new Vector2(3, -1), new Vector2(-1, -3) },
            new[] { new Vector2(-3, 1), new Vector2(3, -2) },
        };
        items.allRooms = new RoomItemSpawn[2];
        for (int n = 0; n < 2; n++)
        {
            var room = items.allRooms[n] = Make("Room " + (n + 1) + " Items", null, 30 * n, 0).AddComponent<RoomItemSpawn>();
            room.itemManager = itemManager;
            room.itemSpawners = new ItemSpawner[spots[n].Length];
            for (int i = 0; i < spots[n].Length; i++)
                room.itemSpawners[i] = Make("Item Spawner " + (i + 1), room.transform, spots[n][i].x, spots[n][i].y).AddComponent<ItemSpawner>();
        }

        // ---- Furniture: a searchable wardrobe and a lamp that toggles a burning light.
        var wardrobe = Make("Wardrobe", null, -6, 2);
        Sprite(wardrobe, 1.5f, 2);
        wardrobe.AddComponent<SpriteRenderOrder>();
        var wardrobeInteract = wardrobe.AddComponent<Interactable>();
        wardrobeInteract.promptYOffset = 1;
        wardrobeInteract.interactableLocation = wardrobe.transform;
        // The top piece sits 0.75 above the wardrobe's centre and has its own order component.
        var wardrobeTop = Make("Wardrobe Top", wardrobe.transform, 0, 0.75f);
        Sprite(wardrobeTop, 1.5f, 0.5f);
        wardrobeTop.AddComponent<SpriteRenderOrderChild>();
        var searchArea = Make("Search Area", wardrobe.transform, 0, -1);
        // The search trigger covers 2 by 2, one unit below the wardrobe.
        Box(searchArea, 2, 2, true);
        wardrobeInteract.defaultReactionCollection = searchArea.AddComponent<ReactionCollection>();
        wardrobeInteract.defaultReactionCollection.reactionType = ReactionCollection.ReactionType.Spawn;
        var spawn = searchArea.AddComponent<Spawn>();
        // Searching always spawns an enemy from the collection, which holds only the Lurker, and
        // has a 50 chance value for an item.
        spawn.itemSpawnChance = 50;
        spawn.enemySpawnChance = 100;
        spawn.itemCollection = new[] { batteryItem, healthItem };
        spawn.enemyCollection = new[] { lurker };
        spawn.spawnLocation = wardrobe.transform;
        // Spawned things start at the wardrobe and are given a destination one unit below it.
        spawn.destination = Make("Spawn Destination", wardrobe.transform, 0, -1).transform;

        var lamp = Make("Lamp", null, 5, -3);
        var lampInteract = lamp.AddComponent<Interactable>();
        lampInteract.promptYOffset = 1;
        lampInteract.interactableLocation = lamp.transform;
        var switchArea = Make("Switch Area", lamp.transform, 0, 0);
        Box(switchArea, 1.5f, 1.5f, true);
        lampInteract.defaultReactionCollection = switchArea.AddComponent<ReactionCollection>();
        lampInteract.defaultReactionCollection.reactionType = ReactionCollection.ReactionType.Light_Source;
        var lightSource = switchArea.AddComponent<LightSource>();
        lightSource.toggle = true;
        // The lamp can be switched on and off.
        lightSource.spawnsOn = false;
        var lampLight = lightSource.lightObject = Make("Light Source", lamp.transform, 0, 0, typeof(Light));
        // The lamp light carries the same Torchlight tag as the torch's lit box, with a radius 2
        // trigger. State reads its localScale.x as "lamp scale".
        lampLight.tag = "Torchlight";
        var lampCircle = lampLight.AddComponent<CircleCollider2D>();
        lampCircle.radius = 2;
        lampCircle.isTrigger = true;
        var pulse = lampLight.AddComponent<LightCircle>();
        pulse.sizeIncreaseMod = 1.5f;
        pulse.easeType = SelectEase.EaseTypes.Hermite;
        pulse.rEaseType = SelectEase.EaseTypes.Sinerp;

        // ---- An obstacle that disappears after 3 s in the torch light.
        var obstacle = Make("Obstacle", null, -4, -3);
        Box(obstacle, 2, 2, true);
        // The rubble child below is tagged Obstacle and has a solid 1 by 1 box inside the 2 by 2
        // trigger.
        obstacle.AddComponent<Obstacles>().isObstacleInDark = true;
        var rubble = Make("Rubble", obstacle.transform, 0, 0);
        rubble.tag = "Obstacle";
        Box(rubble, 1, 1, false);
        var dust = Make("Rubble Particles", rubble.transform, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>().main;
        dust.maxParticles = 100;

        // ---- Player with the dark copy, the torch on its arm and the passive light.
        var player = Make("Player", null, 0, 0);
        player.tag = "Player";
        Sprite(player, 0.8f, 1.2f);
        // The collider is 0.8 by 1, a little shorter than the 1.2 tall sprite.
        Box(player, 0.8f, 1, false);
        player.AddComponent<Animator>();
        var playerHealth = player.AddComponent<PlayerHealth>();
        var movement = player.AddComponent<MovementController>();
        movement.gameController = gc;
        movement.Movement_Speed = 3;
        movement.interactParticle = interactParticle;
        var face = player.AddComponent<CharacterFace>();
        // The player faces the mouse, while enemies face their Destination.
        face.target = CharacterFace.targetObject.Mouse;
        face.Origin = player;
        var playerAnimation = player.AddComponent<PlayerAnimation>();
        var torch = player.AddComponent<TorchLight>();
        // The battery ranges from 0 to 100 and starts full. The torch deals 25 damage plus a bonus
        // of 25.
        torch.minBattery = 0;
        torch.maxBattery = 100;
        torch.currentBattery = 100;
        torch.Battery_Drain_Speed = 2;
        torch.TorchDamage = 25;
        torch.BonusDamage = 25;
        torch.torchUILight = torchUiLight;
        player.AddComponent<InventoryBattery>();
        var passive = player.AddComponent<TorchPassiveLight>();
        gc.player = player;
        darkness.playerHealth = playerHealth;

        var irinaDark = Make("Irina Dark", player.transform, 0, 0);
        playerHealth.dSRenderer = Sprite(irinaDark, 0.8f, 1.2f);
        // A single Animator serves both PlayerHealth.dAnim and PlayerAnimation.childAnim, and the
        // child face also follows the mouse from the player's origin.
        playerHealth.dAnim = playerAnimation.childAnim = irinaDark.AddComponent<Animator>();
        playerAnimation.childFace = irinaDark.AddComponent<CharacterFace>();
        playerAnimation.childFace.target = CharacterFace.targetObject.Mouse;
        playerAnimation.childFace.Origin = player;
        irinaDark.AddComponent<IrinaDark>();

        torch.ArmPivot = Make("Arm Pivot", player.transform, 0, 0);
        // The torch starts one unit to the right of the player and is shared with the passive
        // light. TorchPos pivots it around the arm pivot.
        var torchObject = torch.TorchObject = passive.torchObject = Make("Torch", player.transform, 1, 0);
        torchObject.AddComponent<TorchPos>().pivot = torch.ArmPivot;
        var lit = Make("TorchlightLight Lit", torchObject.transform, 0, 0);
        lit.tag = "Torchlight";
        Box(lit, 3, 1.5f, true, 2);
        var burn = Make("Torchlight Dmg", torchObject.transform, 0, 0);
        burn.tag = "TorchlightDmg";
        // The damage box is as long as the lit box but only a third as tall, 0.5 against 1.5. Both
        // use offset 2.
        Box(burn, 3, 0.5f, true, 2);
        torch.torch_Light = Make("Torch Light", torchObject.transform, 0, 0, typeof(Light)).GetComponent<Light>();
        torch.torch_Light.transform.localPosition = new Vector3(-0.34f, 0, -0.213f);
        // State prints this light's spotAngle as "beam".
        torch.torch_Light.spotAngle = 60;
        torch.torch_Light.intensity = 1;
        // The focus beam is narrower at 25 and brighter at intensity 2, and it starts disabled.
        torch.torch_Light_Focus = Make("Torch Light Focus", torchObject.transform, 0.2f, 0, typeof(Light)).GetComponent<Light>();
        torch.torch_Light_Focus.spotAngle = 25;
        torch.torch_Light_Focus.intensity = 2;
        torch.torch_Light_Focus.enabled = false;
        passive.passiveLightObject = Make("Passive Light", player.transform, 0, 0, typeof(Light));

        // ---- Camera.
        var cameraObject = Make("Main Camera", null, 0, 0, typeof(Camera));
        // The MainCamera tag is what makes Camera.main, which State uses, find this camera. It
        // starts at z -10 with orthographic size 3.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.GetComponent<Camera>().orthographicSize = 3;
        var cameraController = gc.camFollowPlayer = cameraObject.AddComponent<CameraController>();
        cameraController.objectives = objectives;
        // The connectors are Exit 1 followed by room 2's Exit.
        cameraController.roomConnectors = new[] { exit1, exit };
    }

    public static void BuildWin()
    {
        // The Win scene has neither a Start object nor a GameController, so State prints only its
        // first line there.
        var audio = MakeAudioAndEventSystem(out var eventSystem);
        var pmc = MakeMenuController(audio);
        var mainMenu = MakeButton("Main Menu", null, 0, 0);
        mainMenu.onClick.AddListener(pmc.LoadMainMenu);
        pmc.firstButton = mainMenu.gameObject;
        // Main Menu is selected as soon as the scene opens.
        eventSystem.SetSelectedGameObject(mainMenu.gameObject);
    }
}
