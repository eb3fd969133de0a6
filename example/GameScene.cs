/*
 * Assembles the whole game graph in code and then drives it the way a device would. Create builds
 * the core, the player with its boulder, GUI and sounds, the camera rig, the gaze stones and
 * locker, the track runner and the two UI windows, and sets each component's references directly.
 * Assets builds the level chunks and obstacle prefabs and registers them with Engine.Prefab. Build
 * runs Create before Engine.Load, so the graph is complete before it is loaded. Tap, Look and Gaze
 * then feed input: one ended touch for a single step, an absolute head yaw, and a timed pointer
 * enter and exit.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ColliderType = AssetCollider.ColliderType;

/// <summary>
/// The game's scene as the editor would have saved it, every inspector reference set, with its
/// assets and prefabs; Build loads it on the engine stand-in. Art is blank placeholders. The
/// methods below it do the device's part: taps, head turns and the gaze pointer.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Handles the driver reads or pokes; each is assigned in Create and is the same object the
    /// components hold.
    /// </summary>
    public GameCore core;
    public AssetsHolder assets;
    public PlayerController controller;
    public ColliderPlayerObject boulder;
    public PlayerSounds sounds;
    public PlayerObjectGUIHyroscope playerGui;
    public GameObject head;
    public CameraFlow cameraFlow;
    public CameraHelperFollower followNode;
    public SceneRunner runner;
    public StoneUICanvas stoneCanvas;
    public GameObject reticle;
    public EventTrigger startStone;
    public UIStarterProgress starterProgress;
    public EventTrigger musicStone;
    public Renderer musicRenderer;
    public EventTrigger locker;
    public EventTrigger lockerButton;
    public UIScoreBoard scoreBoard;
    public UIResultWindow resultWindow;

    public static GameScene Build()
    {
        var scene = new GameScene();
        scene.Create();
        Engine.Load();
        return scene;
    }

    /// <summary>
    /// The starter viking, in the start chunk.
    /// </summary>
    public EventTrigger Viking
    {
        // Looked up again on every get from the runner's current chunk, so it only finds the
        // viking while the start chunk is the current one.
        get { return runner.currentChunk.GetComponentInChildren<StarterVikingController>().GetComponent<EventTrigger>(); }
    }

    public void Tap()
    {
        // The touch list holds one ended touch for exactly one Engine.Step and is then emptied, so
        // a single frame sees the tap.
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
        Engine.Step();
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Turns the head to the right by the angle (left when negative).
    /// </summary>
    public void Look(float yaw)
    {
        // Sets an absolute rotation, not one added to the current one, and pitch and roll go back
        // to zero. CameraFlow reads the head's forward.x, which for yaw 35 is sin 35° ≈ 0.57, and
        // for yaw 0 is 0.
        head.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    /// <summary>
    /// Rests the gaze pointer on the target for the time, then moves it away.
    /// </summary>
    public static void Gaze(EventTrigger target, float seconds)
    {
        // Each call creates new event data. The target stays entered while the engine runs for the
        // given seconds, so anything that counts gaze time sees that whole span.
        target.OnPointerEnter(new PointerEventData());
        Engine.Run(seconds);
        target.OnPointerExit(new PointerEventData());
    }

    void Create()
    {
        // The analytics sender, FPS counter and viewer sit beside the core on one node. The core
        // also gets the holder that Assets builds, which is kept in the assets field as well.
        GameObject coreNode = Node("GameCore");
        core = coreNode.AddComponent<GameCore>();
        core.analitics = coreNode.AddComponent<AnaliticsSender>();
        core.fpsCounter = coreNode.AddComponent<FPSCounter>();
        core.gvrViewer = coreNode.AddComponent<GvrViewer>();
        core.assetsHolder = assets = Assets();

        GameObject player = Node("Player");
        Rigidbody body = player.AddComponent<Rigidbody>();
        boulder = player.AddComponent<ColliderPlayerObject>();
        // The player's own box is solid and the obstacle boxes are triggers. PlayerProxyCollider
        // on the same node points back to the boulder, and ColliderBonus finds the player through
        // it.
        Box(player, false, 1, 1, 1);
        player.AddComponent<PlayerProxyCollider>().playerObj = boulder;
        boulder.normalEnviromentColor = new Color(0.5f, 0.5f, 0.5f);
        boulder.hugeEnviromentColor = new Color(1f, 0.4f, 0.2f);
        boulder.boulderObject = Node("Boulder", player);
        boulder.boulderAnimator = boulder.boulderObject.AddComponent<Animator>();
        // The hyroscope on the boulder mesh takes the player's rigidbody as its basis.
        boulder.boulderObject.AddComponent<PlayerObjectHyroscope>().basisRigidbody = body;
        boulder.ringsRenderer = Node("Rings", player).AddComponent<Renderer>();
        boulder.ringsRenderer.sharedMaterial = new Material();
        GameObject wings = Node("Wings", player);
        boulder.wingsAnimator = wings.AddComponent<Animator>();
        boulder.deadBoulder_prefab = DeadBoulder();

        GameObject gui = Node("PlayerGUI", player);
        // The player GUI starts inactive, and each booster icon under it starts hidden as well.
        gui.SetActive(false);
        boulder.playerGui = playerGui = gui.AddComponent<PlayerObjectGUIHyroscope>();
        playerGui.powerIcon = Hidden("PowerIcon", gui);
        playerGui.shieldIcon = Hidden("ShieldIcon", gui);
        playerGui.speedIcon = Hidden("SpeedIcon", gui);
        playerGui.hugeIcon = Hidden("HugeIcon", gui);

        GameObject soundNode = Node("PlayerSounds", player);
        boulder.playerSounds = sounds = soundNode.AddComponent<PlayerSounds>();
        // There are two loop sources, plus separate shot and music sources. The music clip is 120
        // s long.
        sounds.loopAudioSources = new[] { soundNode.AddComponent<AudioSource>(), soundNode.AddComponent<AudioSource>() };
        sounds.shotAudioSource = soundNode.AddComponent<AudioSource>();
        sounds.musicAudioSource = soundNode.AddComponent<AudioSource>();
        sounds.musicAudioSource.clip = Clip("music", 120f);
        sounds.normalStart = Clip("roll start", 1.5f);
        sounds.normalIdle = Clip("roll loop", 2f);
        sounds.normalDie = Clip("crash", 1f);
        // Each state pack has start, loop and stop clips of 1, 2 and 1 s.
        sounds.hugeSounds = Pack("huge");
        sounds.attackSounds = Pack("attack");
        sounds.defenceSounds = Pack("defence");
        sounds.speedSounds = Pack("speed");

        // The controller lives on its own node and reaches the boulder and GUI only through these
        // references. The core keeps it too, and ColliderBonus goes through the core to add score.
        controller = Node("PlayerController").AddComponent<PlayerController>();
        controller.playerCollider = boulder;
        controller.playerGui = playerGui;
        core.playerController = controller;

        GameObject rig = Node("CameraRig");
        core.cameraFlow = cameraFlow = rig.AddComponent<CameraFlow>();
        // CameraFlow reads this head's forward direction to steer. The camera added here is also
        // handed to the wings follower.
        core.headObj = head = Node("Head", rig);
        wings.AddComponent<PlayerWingsFollower>().mainCamera = head.AddComponent<Camera>();
        // The reticle is a child of the head, so it turns with the look.
        reticle = Node("Reticle", head);
        // The follow node is a separate root that sits 1.5 above and 3 behind the player on every
        // Update, and the rig lerps toward it.
        cameraFlow.followNode = followNode = Node("FollowNode").AddComponent<CameraHelperFollower>();
        followNode.playerNode = player;
        followNode.offset = new Vector3(0, 1.5f, -3f);

        GameObject canvas = Node("StoneCanvas");
        stoneCanvas = canvas.AddComponent<StoneUICanvas>();
        // The stones stand 3 ahead of the canvas origin: the start stone in the middle, music 2 to
        // the left, the locker 2 to the right.
        GameObject start = Node("StartStone", canvas, 0, 1, 3);
        // The start stone also carries the gaze controller that owns the reticle, and the player
        // controller holds that controller.
        PlayerGazeController gaze = start.AddComponent<PlayerGazeController>();
        gaze.reticleObject = reticle;
        controller.playerGaze = gaze;
        startStone = start.AddComponent<EventTrigger>();
        starterProgress = Node("ProgressRing", start).AddComponent<UIStarterProgress>();
        starterProgress.image = starterProgress.gameObject.AddComponent<Image>();
        // The progress ring starts empty.
        starterProgress.image.fillAmount = 0;

        GameObject music = Node("MusicStone", canvas, -2, 1, 3);
        StarterSoundController soundStone = music.AddComponent<StarterSoundController>();
        soundStone.soundRenderer = musicRenderer = music.AddComponent<Renderer>();
        musicRenderer.sharedMaterial = new Material();
        soundStone.soundOnTexture = new Texture { name = "music on" };
        soundStone.soundOffTexture = new Texture { name = "music off" };
        musicStone = music.AddComponent<EventTrigger>();

        GameObject lockerNode = Node("Locker", canvas, 2, 1, 3);
        StarterLockerController lockerController = lockerNode.AddComponent<StarterLockerController>();
        lockerController.lockerAnimator = lockerNode.AddComponent<Animator>();
        locker = lockerNode.AddComponent<EventTrigger>();
        // The locker and its button get trigger entries that route pointer enter and exit to the
        // locker controller's methods. The stones get no entries here.
        On(locker, EventTriggerType.PointerEnter, data => lockerController.OnPointerEnter());
        On(locker, EventTriggerType.PointerExit, data => lockerController.OnPointerExit());
        lockerButton = Node("Button", lockerNode).AddComponent<EventTrigger>();
        On(lockerButton, EventTriggerType.PointerEnter, data => lockerController.OnButtonEnter());
        On(lockerButton, EventTriggerType.PointerExit, data => lockerController.OnButtonExit());

        core.sceneRunner = runner = Node("Track").AddComponent<SceneRunner>();
        runner.followNode = followNode;
        runner.cameraFlow = cameraFlow;
        runner.playerNode = player;
        // The runner corrects the follow node and the stone canvas. The rig is not in this list
        // and is reached through cameraFlow instead.
        runner.objectsToCorrectPosition = new[] { followNode.gameObject, canvas };
        runner.backgroundSprite = Node("Background").AddComponent<SpriteRenderer>();
        runner.deathStarSprite = Node("DeathStar").AddComponent<SpriteRenderer>();
        // The curve is linear from (0, 1) to (1, 2), so its value doubles across the input range;
        // an input of 0.5 gives 1.5.
        runner.speedCurve = AnimationCurve.Linear(0, 1, 1, 2);

        // The two UI windows are built last, as independent roots.
        scoreBoard = ScoreBoard();
        resultWindow = ResultWindow();
    }

    UIScoreBoard ScoreBoard()
    {
        // Five text labels, a level progress bar, and the next-unlock image with its locker node.
        GameObject node = Node("ScoreBoard");
        UIScoreBoard board = node.AddComponent<UIScoreBoard>();
        board.lastScoreText = Label(node, "Last");
        board.bestScoreText = Label(node, "Best");
        board.scoreText = Label(node, "Total");
        board.levelText = Label(node, "Level");
        board.scoreToUnlockText = Label(node, "ToUnlock");
        board.levelProgress = Progress(node);
        board.nextOpen = Node("NextOpen", node).AddComponent<Image>();
        board.nextOpenLocker = Node("NextOpenLocker", node);
        // Unknown entries are drawn in half-transparent black with a sprite named unknown.
        board.unknownColor = new Color(0, 0, 0, 0.5f);
        board.unknownImage = new Sprite { name = "unknown" };
        return board;
    }

    UIResultWindow ResultWindow()
    {
        GameObject node = Node("ResultWindow");
        // This Animator sits on the window's own node and is not stored in any field.
        node.AddComponent<Animator>();
        UIResultWindow window = node.AddComponent<UIResultWindow>();
        window.lockerAnimator = Node("Locker", node).AddComponent<Animator>();
        window.continueText = Node("Continue", node);
        window.levelText = Label(node, "Level");
        window.scoreText = Label(node, "Score");
        window.totalText = Label(node, "Total");
        window.openScoreText = Label(node, "OpenScore");
        window.openedObjectsText = Label(node, "Opened");
        window.objectImage = Node("Object", node).AddComponent<Image>();
        window.lockerImage = Node("ObjectLocker", node).AddComponent<Image>();
        window.unknownColor = new Color(0, 0, 0, 0.5f);
        window.unknownImage = new Sprite { name = "unknown" };
        window.bestObject = Node("Best", node);
        window.progress = Progress(node);
        window.newBestAnimator = Node("NewBest", node).AddComponent<Animator>();
        GameObject unlock = Node("UnlockImage", node);
        window.unlockImageAnimator = unlock.AddComponent<Animator>();
        // The only clip, "open", fires OnUnlockImage at its 1 s end. The UIUnlockImage on the same
        // node holds the window.
        window.unlockImageAnimator.clips = new[] { new AnimationClip { name = "open", length = 1f, events = new[] { new AnimationEvent { time = 1f, functionName = "OnUnlockImage" } } } };
        unlock.AddComponent<UIUnlockImage>().resultWindow = window;
        window.audioSource = node.AddComponent<AudioSource>();
        window.soundNewBest = Clip("new best");
        window.soundUnlock = Clip("unlock");
        window.soundChange = Clip("change");
        // The tick clip is 0.1 s long. The other three use Clip's default of 0.5 s.
        window.soundScore = Clip("tick", 0.1f);
        return window;
    }

    static AssetsHolder Assets()
    {
        AssetsHolder holder = ScriptableObject.CreateInstance<AssetsHolder>();
        // Meadow and mountain share this list of eight spawners. At 3 apart from z = 6, the last
        // one stands at 6 + 3·7 = 27, inside the 30-long chunk.
        var lane = new[] { "FENCES", "COINS_GROUP1", "COINS_GROUP1", "BOOSTERS", "ANIMAL", "BUILDING", "OTHER", "TREES" };
        // The Level arguments are name, tag, weight and terrain. The start chunk has weight 0,
        // meadow 2, and the others 1. Only mountain uses terrain 1.
        holder.levelAssets.Add(Level("chunkStart", "start", 0, 0, Chunk("chunkStart", true, "COINS", "FENCES", "BOOSTERS", "TREES")));
        holder.levelAssets.Add(Level("meadow", "random", 2, 0, Chunk("meadow", false, lane)));
        holder.levelAssets.Add(Level("village", "random", 1, 0, Chunk("village", false, "BUILDING", "FENCES", "BOOSTERS", "BUILDING", "COINS")));
        // The bridge chunk has only three COINS_GROUP2 spawners.
        holder.levelAssets.Add(Level("bridge", "transition", 1, 0, Chunk("bridge", false, "COINS_GROUP2", "COINS_GROUP2", "COINS_GROUP2")));
        holder.levelAssets.Add(Level("mountain", "random", 1, 1, Chunk("mountain", false, lane)));

        // The Collider arguments are type, aggressive, scoreToOpen and prefab. Only spikes is
        // aggressive. Cow, house and barrel have scoreToOpen 1, 2 and 3, and all the rest have 0.
        holder.colliders.Add(Collider("fence", ColliderType.FENCES, false, 0, Obstacle<ColliderSolidObject>("Fence", 0, 0, 100)));
        holder.colliders.Add(Collider("coin", ColliderType.COINS, false, 0, Obstacle<ColliderSolidObject>("Coin", 0, 0, 50)));
        holder.colliders.Add(Collider("tree", ColliderType.TREES, false, 0, Obstacle<ColliderSolidObject>("Tree", 0, 0, 100)));
        // Spikes are typed TREES but have health 2, power 1 and score 300.
        holder.colliders.Add(Collider("spikes", ColliderType.TREES, true, 0, Obstacle<ColliderSolidObject>("Spikes", 2, 1, 300)));
        holder.colliders.Add(Collider("power", ColliderType.BOOSTERS, false, 0, Booster(ColliderBonus.BoosterType.POWER)));
        holder.colliders.Add(Collider("shield", ColliderType.BOOSTERS, false, 0, Booster(ColliderBonus.BoosterType.SHIELD)));
        holder.colliders.Add(Collider("speed", ColliderType.BOOSTERS, false, 0, Booster(ColliderBonus.BoosterType.SPEED)));

        ColliderTrap trap = Obstacle<ColliderTrap>("Trap", 0, 0, 50);
        trap.trapAnimator = trap.gameObject.AddComponent<Animator>();
        // The trap's collider is its own obstacle box, read through ObjectColldier. Its force
        // points along +z with size 4.
        trap.trapCollider = trap.ObjectColldier;
        trap.force = new Vector3(0, 0, 4);
        holder.colliders.Add(Collider("trap", ColliderType.OTHER, false, 0, trap));

        ColliderAnimatedObject cow = Obstacle<ColliderAnimatedObject>("Cow", 0, 0, 150);
        // The cow gets a 2 s "graze" clip plus an AnimatorOffset.
        cow.gameObject.AddComponent<Animator>().clips = new[] { new AnimationClip { name = "graze", length = 2f } };
        cow.gameObject.AddComponent<AnimatorOffset>();
        Pieces(cow);
        holder.colliders.Add(Collider("cow", ColliderType.ANIMAL, false, 1, cow));
        // The cow's entry was just added, so it is the last in the list and gets the moo idle
        // sound.
        holder.colliders[holder.colliders.Count - 1].idleSound = Clip("moo", 2f);

        ColliderCompositeObject house = Obstacle<ColliderCompositeObject>("House", 2, 0, 200);
        Pieces(house);
        holder.colliders.Add(Collider("house", ColliderType.BUILDING, false, 2, house));

        ColliderSolidObject barrel = Obstacle<ColliderSolidObject>("Barrel", 0, 0, 100);
        // The explosion holds the barrel, a fire particle system and one body renderer.
        ColliderExplosion explosion = barrel.gameObject.AddComponent<ColliderExplosion>();
        explosion.colliderObject = barrel;
        explosion.explosionParticle = Node("Fire", barrel.gameObject).AddComponent<ParticleSystem>();
        explosion.renderers = new[] { Node("Body", barrel.gameObject).AddComponent<Renderer>() };
        explosion.explosionSound = Clip("boom", 1f);
        holder.colliders.Add(Collider("barrel", ColliderType.BUILDING, false, 3, barrel));

        // Each collider prefab is registered here. The chunk and dead-boulder prefabs are
        // registered where they are built.
        foreach (AssetCollider asset in holder.colliders)
            Engine.Prefab(asset.prefab);
        return holder;
    }

    static AssetLevel Level(string name, string tag, float weight, int terrain, GameObject prefab)
    {
        return new AssetLevel { name = name, tag = tag, weight = weight, terrain = terrain, prefab = prefab };
    }

    static AssetCollider Collider(string name, ColliderType type, bool aggressive, int scoreToOpen, ColliderBaseObject prefab)
    {
        // Every asset gets an icon named after it, one "<name> hit" and one "<name> break" clip,
        // and an empty special-sound array.
        return new AssetCollider
        {
            name = name, colliderType = type, aggressive = aggressive, scoreToOpen = scoreToOpen, prefab = prefab.gameObject,
            icon = new Sprite { name = name }, collisionSound = new[] { Clip(name + " hit") }, destructionSound = new[] { Clip(name + " break") },
            specialSound = new AudioClip[0]
        };
    }

    /// <summary>
    /// A chunk 30 long, with lava along the right side of the lane: its spawners, named as the editor
    /// names them, stand in the middle lane from z = 6 on, 3 apart, with spikes beside the lane;
    /// SpawnPlacer sets them up from the names.
    /// The start chunk holds the starter viking.
    /// </summary>
    static GameObject Chunk(string name, bool start, params string[] spawners)
    {
        GameObject root = Node(name);
        ChunkObject chunk = root.AddComponent<ChunkObject>();
        chunk.startPoint = Node("Start", root);
        chunk.endPoint = Node("End", root, 0, 0, 30);
        // The ground is centred at y -0.5 with height 1, so its top is at y 0. It is 10 wide (x -5
        // to 5) and runs z 0 to 30.
        Box(Node("Ground", root, 0, -0.5f, 15), false, 10, 1, 30);
        // The lava is 12 wide at x 10, so it spans x 4 to 16 and overlaps the ground's right
        // metre. It is a trigger and carries DeadZone.
        Box(Node("Lava", root, 10, 0, 15), true, 12, 10, 30).gameObject.AddComponent<DeadZone>();

        GameObject spawnRoot = Node("Spawners", root);
        for (int i = 0; i < spawners.Length; i++)
            Node("Spawner_" + spawners[i], spawnRoot, 0, 0, 6 + 3 * i);
        // Every chunk gets one aggressive-trees spawner, 3 to the left at z 12, besides the listed
        // ones.
        Node("Spawner_AGRESSIVE_TREES", spawnRoot, -3, 0, 12);
        SpawnPlacer placer = spawnRoot.AddComponent<SpawnPlacer>();
        placer.rexpectAxis = false;
        // The spawners are placed here, before Engine.Prefab takes the chunk.
        placer.PlaceSpawners();

        if (start)
        {
            // The viking stands 2 to the right and 3 ahead of the chunk start.
            GameObject viking = Node("Viking", root, 2, 0, 3);
            StarterVikingController controller = viking.AddComponent<StarterVikingController>();
            controller.vikingAnimator = viking.AddComponent<Animator>();
            controller.vikingMessages = Node("Messages", viking);
            controller.audioSource = viking.AddComponent<AudioSource>();
            controller.jokeSound1 = Clip("joke 1", 2f);
            controller.jokeSound2 = Clip("joke 2", 2f);
            controller.jokeSound3 = Clip("joke 3", 2f);
            // This trigger gets no entries here. The Viking property finds it through this
            // component.
            viking.AddComponent<EventTrigger>();
        }
        return Engine.Prefab(root);
    }

    /// <summary>
    /// A unit box trigger standing on the ground, on a kinematic body.
    /// </summary>
    static T Obstacle<T>(string name, int health, int power, int score) where T : ColliderBaseObject, new()
    {
        GameObject root = Node(name);
        T obstacle = root.AddComponent<T>();
        obstacle.health = health;
        obstacle.power = power;
        obstacle.score = score;
        // The box is a trigger, and the kinematic body is not moved by physics.
        Box(root, true, 1, 1, 1);
        root.AddComponent<Rigidbody>().isKinematic = true;
        return obstacle;
    }

    /// <summary>
    /// Two pieces that become debris when the obstacle breaks.
    /// </summary>
    static void Pieces(ColliderBaseObject obstacle)
    {
        for (int i = 0; i < 2; i++)
        {
            // The two halves sit at x -0.5 and 0.5, each 0.5 wide. Their colliders start disabled
            // and their bodies kinematic.
            GameObject piece = Node("Piece", obstacle.gameObject, i - 0.5f, 0, 0);
            Box(piece, false, 0.5f, 1, 1).enabled = false;
            piece.AddComponent<Rigidbody>().isKinematic = true;
        }
    }

    static ColliderBonus Booster(ColliderBonus.BoosterType type)
    {
        // Boosters are named "Booster " plus the type, with health 0 and score 10.
        ColliderBonus booster = Obstacle<ColliderBonus>("Booster " + type, 0, 0, 10);
        booster.boosterType = type;
        return booster;
    }

    static GameObject DeadBoulder()
    {
        GameObject root = Node("DeadBoulder");
        for (int i = 0; i < 3; i++)
            Node("Piece", root, i - 1, 0, 0).AddComponent<Rigidbody>();
        return Engine.Prefab(root);
    }

    static GameObject Node(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var node = new GameObject(name);
        if (parent != null)
            node.transform.parent = parent.transform;
        // The position is local, so with a parent the coordinates are offsets from it, and without
        // one they are world coordinates.
        node.transform.localPosition = new Vector3(x, y, z);
        return node;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject node = Node(name, parent);
        node.SetActive(false);
        return node;
    }

    static Collider Box(GameObject node, bool trigger, float x, float y, float z)
    {
        Collider box = node.AddComponent<Collider>();
        box.isTrigger = trigger;
        box.size = new Vector3(x, y, z);
        return box;
    }

    static AudioClip Clip(string name, float length = 0.5f)
    {
        // The default length of 0.5 s applies wherever no length is given.
        return new AudioClip { name = name, length = length };
    }

    static PlayerSounds.StateSoundPack Pack(string name)
    {
        return new PlayerSounds.StateSoundPack { stateStart = Clip(name + " start", 1f), stateIdle = Clip(name + " loop", 2f), stateStop = Clip(name + " stop", 1f) };
    }

    static Text Label(GameObject parent, string name)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    static UIProgress Progress(GameObject parent)
    {
        GameObject node = Node("Progress", parent);
        UIProgress progress = node.AddComponent<UIProgress>();
        progress.progressRect = Node("Bar", node).AddComponent<RectTransform>();
        // The bar is 200 by 20.
        progress.progressRect.sizeDelta = new Vector2(200, 20);
        progress.progressValue = Label(node, "Value");
        return progress;
    }

    static void On(EventTrigger trigger, EventTriggerType id, UnityAction<BaseEventData> call)
    {
        // Every call adds a new entry. Two calls for the same event type give two entries, and
        // both are called.
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }
}
