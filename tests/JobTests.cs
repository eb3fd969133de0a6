/*
 * Each test starts from Fresh.Start, which resets the engine, seeds Random with 1, clears the
 * game's static state and the recorded AppsFlyer calls, and reloads the settings, so no test sees
 * another's saves or events. Most tests build the scene with Fresh.Scene or Fresh.Running and move
 * time with Engine.Run or Engine.Step. They drive input through GameScene's Gaze, Tap and Look.
 * They then read the scene's objects, the saved PlayerPrefs, the AppsFlyer call log, and the
 * animator triggers and one-shot sounds that were recorded. The last two tests build their own
 * objects to reach a spawner's setup from its name and the editor-time placing helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// One test for each job of the game, through the scene as the example builds it, and the
/// branches those jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    public JobTests()
    {
        Fresh.Start();
    }

    [Fact]
    public void AppStartLoadsTheSavedSettingsAndStartsTheServices()
    {
        // The saved values go in before Fresh.Scene, so they are already stored when the scene
        // starts and fills the score board.
        PlayerPrefs.SetInt("score", 2500);
        PlayerPrefs.SetInt("best_score", 900);
        GameScene scene = Fresh.Scene();

        Assert.Same(scene.core, GameCore.instance);
        Assert.Equal("Total: 2500", scene.scoreBoard.scoreText.text);
        Assert.Equal("Best: 900", scene.scoreBoard.bestScoreText.text);
        // Assert.Equal compares the whole sequence, so an extra, missing or reordered call fails
        // the test.
        Assert.Equal(new[] { "trackRichEvent run ", "trackRichEvent app_start ", "init YOUR_APPSFLYER_DEV_KEY", "setAppID com.example.game", "setAndroidIdData device-id" }, AppsFlyer.calls);
        Assert.True(scene.core.gvrViewer.VRModeEnabled);

        // A second GameCore must leave the instance unchanged and be destroyed, which shows
        // through the overloaded == as equality with null.
        GameCore second = new GameObject("second").AddComponent<GameCore>();
        Assert.Same(scene.core, GameCore.instance);
        Assert.True(second == null);
    }

    [Fact]
    public void TapFlipsVRMode()
    {
        GameScene scene = Fresh.Scene();
        // Each tap flips VR mode, so the second tap turns it back on; the log is only checked for
        // the switch to off.
        scene.Tap();
        Assert.False(scene.core.gvrViewer.VRModeEnabled);
        Assert.True(Fresh.Sent("vr_mode mode=off"));
        scene.Tap();
        Assert.True(scene.core.gvrViewer.VRModeEnabled);
    }

    [Fact]
    public void OnAnIPadTheAppStartsWithVROffAndATapDoesNothing()
    {
        // These statics are not reset by Fresh.Start, so the finally block restores them and later
        // tests run on the phone again.
        SystemInfo.deviceModel = "iPad7,3";
        Application.platform = RuntimePlatform.IPhonePlayer;
        try
        {
            GameScene scene = Fresh.Scene();
            // On this device the device id call is made with an empty value.
            Assert.Equal("setAndroidIdData ", AppsFlyer.calls.Last());
            Assert.False(scene.core.gvrViewer.VRModeEnabled);
            scene.Tap();
            Assert.False(scene.core.gvrViewer.VRModeEnabled);
            Assert.False(Fresh.Sent("vr_mode"));
        }
        finally
        {
            SystemInfo.deviceModel = "Phone";
            Application.platform = RuntimePlatform.Android;
        }
    }

    [Fact]
    public void GazingAtTheStartStonePlaysARun()
    {
        GameScene scene = Fresh.Scene();
        // After a 1.5 s gaze the run has not started and the progress fill reads 0.
        GameScene.Gaze(scene.startStone, 1.5f);
        Assert.False(scene.controller.play_started);
        Assert.Equal(0f, scene.starterProgress.image.fillAmount);

        // Entering without leaving keeps the gaze on: at 1.5 s the fill is near one half, and by
        // 3.1 s the run has started.
        scene.startStone.OnPointerEnter(new PointerEventData());
        Engine.Run(1.5f);
        Assert.InRange(scene.starterProgress.image.fillAmount, 0.45f, 0.55f);
        Engine.Run(1.6f);
        Assert.True(scene.controller.play_started);
        Assert.False(scene.reticle.activeSelf);
        Assert.True(Fresh.Sent("start_game game_index=0 progress=0"));
        Assert.Contains("start", scene.Viking.GetComponent<Animator>().triggers);
        Rigidbody body = scene.boulder.GetComponent<Rigidbody>();
        // Right after the start the boulder's body stays kinematic, and it is released within the
        // next 1.6 s.
        Assert.True(body.isKinematic);

        Engine.Run(1.6f);
        Assert.False(body.isKinematic);
        Assert.Contains(scene.sounds.loopAudioSources, s => s.isPlaying && s.clip.name == "roll loop");
        Engine.Run(2f);
        Assert.True(scene.runner.isRunning);
        Assert.True(scene.playerGui.gameObject.activeSelf);
        // The background sprite is clear once the runner runs, and fully opaque 3.2 s later.
        Assert.Equal(0f, scene.runner.backgroundSprite.color.a);
        Engine.Run(3.2f);
        Assert.Equal(1f, scene.runner.backgroundSprite.color.a);
    }

    [Fact]
    public void TheTrackChainsChunksAndKeepsThePlayerNearTheOrigin()
    {
        // Fresh.Running leaves the chunks empty, so no obstacle can stop the boulder during the 20
        // s.
        GameScene scene = Fresh.Running();
        SceneRunner runner = scene.runner;
        ChunkObject first = runner.currentChunk;
        // Frames are stepped one at a time until the runner moves on to a new chunk, and then the
        // camera must be within 1 unit of the follow node.
        while (runner.currentChunk == first)
            Engine.Step();
        Assert.True(Vector3.Distance(scene.cameraFlow.transform.position, scene.followNode.transform.position) < 1f);
        Engine.Run(20f);

        Assert.NotEqual("chunkStart", runner.prevChunk.name);
        // The runner holds three children, and previous, current and next chunk meet end to start
        // within 0.01 units.
        Assert.Equal(3, runner.transform.childCount);
        Assert.True(Vector3.Distance(runner.currentChunk.endPoint.transform.position, runner.nextChunk.startPoint.transform.position) < 0.01f);
        Assert.True(Vector3.Distance(runner.prevChunk.endPoint.transform.position, runner.currentChunk.startPoint.transform.position) < 0.01f);
        // Although the boulder has rolled for more than 20 s, its z must stay between -1 and 31.
        Assert.InRange(scene.boulder.transform.position.z, -1f, 31f);
        Assert.Equal(0, runner.terrainRank);
    }

    [Fact]
    public void TheTerrainRankStepsUpThroughATransitionChunkAfterLevelThree()
    {
        GameScene scene = Fresh.Running();
        // The level is set directly on the controller; 12 s later the rank has gone from 0 to 1, a
        // bridge is among the last two chunks and a mountain is next.
        scene.controller.playerLevel = 4;
        Engine.Run(12f);

        SceneRunner runner = scene.runner;
        Assert.Equal(1, runner.terrainRank);
        Assert.Equal("mountain", runner.nextChunk.name);
        Assert.Contains("bridge", new[] { runner.prevChunk.name, runner.currentChunk.name });
    }

    [Fact]
    public void ChunksFillHalfTheirSpawnersWithUnlockedCollidersAndGroupsTogether()
    {
        // Fresh.Scene keeps the 0.5 fill coefficient set by Fresh.Start, whereas Fresh.Running
        // sets it to 0.
        GameScene scene = Fresh.Scene();
        AssetLevel meadow = scene.assets.GetLevelAsset("meadow");
        bool unlocked = false;
        for (int i = 0; i < 40; i++)
        {
            // The score is raised at the halfway point. Chunks 0 to 19 must fill no animal or
            // building spawner, and at least one of chunks 20 to 39 must fill one.
            if (i == 20)
                Configuration.Score = 5000;
            var chunk = (GameObject)Object.Instantiate(meadow.prefab, Vector3.zero, Quaternion.identity);
            var filled = chunk.GetComponentsInChildren<ColliderSpawner>().Where(s => s.transform.childCount > 0).ToList();
            var locked = filled.Where(s => s.colliderType == AssetCollider.ColliderType.ANIMAL || s.colliderType == AssetCollider.ColliderType.BUILDING);
            Assert.True(i >= 20 || !locked.Any());
            unlocked |= locked.Any();
            // Filled spawners must number 3 to 6 before the raise and 5 to 6 after it.
            Assert.InRange(filled.Count, i < 20 ? 3 : 5, 6);
            // GROUP1 spawners fill together, so a count of 0 or 2 or more passes and exactly one
            // fails.
            Assert.NotEqual(1, filled.Count(s => s.group == "GROUP1"));
            Object.Destroy(chunk);
        }
        Assert.True(unlocked);
    }

    [Fact]
    public void TurningTheHeadSteersTheBoulderAndTheViewFollows()
    {
        GameScene scene = Fresh.Running();
        // After 1 s of looking 30 degrees aside, the boulder and follow node are past x 0.5, and
        // the camera lags at or behind the boulder.
        scene.Look(30f);
        Engine.Run(1f);

        Transform boulder = scene.boulder.transform;
        Assert.True(boulder.position.x > 0.5f);
        Assert.True(scene.followNode.transform.position.x > 0.5f);
        Assert.InRange(scene.cameraFlow.transform.position.x, 0.1f, boulder.position.x);
        Assert.InRange(scene.stoneCanvas.transform.position.x, 0.1f, boulder.position.x + 0.01f);
        // Only the y components of the two rotations are compared, to 3 decimal places, so the
        // wings turn as the head does.
        Assert.Equal(scene.head.transform.rotation.y, scene.boulder.wingsAnimator.transform.rotation.y, 3);
        Assert.True(scene.boulder.boulderObject.transform.forward.x > 0.1f);
    }

    [Fact]
    public void AnObstacleStrongerThanTheBoulderKillsIt()
    {
        GameScene scene = Fresh.Running();
        // Fresh.Ahead puts the spikes 1.5 units in front of the boulder, and 0.5 s of rolling
        // reaches them.
        ColliderBaseObject spikes = Fresh.Ahead(scene, "spikes");
        Engine.Run(0.5f);

        Assert.True(Fresh.Sent("reason=collider"));
        Assert.False(scene.runner.isRunning);
        Assert.True(Fresh.Played(spikes.soundEmitter, "spikes hit"));
    }

    [Fact]
    public void AWeakObstacleBreaksForScoreAndItsDebrisShrinksAway()
    {
        GameScene scene = Fresh.Running();
        ColliderBaseObject house = Fresh.Ahead(scene, "house");
        // Power is raised to 2 so the boulder can break the house; with the default power, the
        // same house turns solid in the next test.
        scene.boulder.power = 2;
        Engine.Run(0.5f);

        Assert.Equal(200, scene.controller.levelScore);
        Assert.True(Fresh.Played(house.soundEmitter, "house break"));
        Assert.False(house.ObjectColldier.enabled);
        // The house's first child is a debris piece: it is released from kinematic on the break,
        // and 2 s later it is destroyed and so equals null.
        Transform piece = house.transform.GetChild(0);
        Assert.False(piece.GetComponent<Rigidbody>().isKinematic);
        Engine.Run(2f);
        Assert.True(piece == null);
    }

    [Fact]
    public void AnObstacleTooStrongToBreakTurnsSolid()
    {
        GameScene scene = Fresh.Running();
        ColliderBaseObject house = Fresh.Ahead(scene, "house");
        // At the default power the house gives no score, its collider stops being a trigger, and
        // the run goes on.
        Engine.Run(0.5f);

        Assert.Equal(0, scene.controller.levelScore);
        Assert.False(house.ObjectColldier.isTrigger);
        Assert.True(Fresh.Played(house.soundEmitter, "house hit"));
        Assert.True(scene.runner.isRunning);
    }

    [Fact]
    public void ATrapLaunchesTheBoulder()
    {
        GameScene scene = Fresh.Running();
        // The cast fails unless the trap prefab's collider component is a ColliderTrap.
        var trap = (ColliderTrap)Fresh.Ahead(scene, "trap");
        Engine.Run(0.5f);

        Assert.Contains("start", trap.trapAnimator.triggers);
        // The launch pushes the boulder past 4 units per second along z and gives 50 points.
        Assert.True(scene.boulder.GetComponent<Rigidbody>().velocity.z > 4f);
        Assert.Equal(50, scene.controller.levelScore);
    }

    [Fact]
    public void AnExplosionGoesOffOnce()
    {
        GameScene scene = Fresh.Running();
        ColliderBaseObject barrel = Fresh.Ahead(scene, "barrel");
        ColliderExplosion explosion = barrel.GetComponent<ColliderExplosion>();
        Engine.Run(0.5f);

        Assert.True(explosion.explosionParticle.isPlaying);
        Assert.False(explosion.renderers[0].enabled);
        // Assert.Single demands exactly one "boom", and the obstacle's OnCollision must be null
        // after the blast.
        Assert.Single(barrel.soundEmitter.oneShots, c => c.name == "boom");
        Assert.Null(barrel.OnCollision);
    }

    [Fact]
    public void LavaKillsInEveryRun()
    {
        GameScene scene = Fresh.Running();
        // Steering 40 degrees aside for 3 s reaches lava, and the first run reports game_index 0.
        scene.Look(40f);
        Engine.Run(3f);
        Assert.True(Fresh.Sent("game_index=0 progress=0 reason=lava"));

        // The 3.1 s wait lets the death and reset finish, as in the death test. A second run, with
        // the head first faced forward, then dies in lava too and reports game_index 1.
        Engine.Run(3.1f);
        scene.Look(0f);
        Fresh.Play(scene);
        scene.Look(40f);
        Engine.Run(3f);
        Assert.True(Fresh.Sent("game_index=1 progress=0 reason=lava"));
    }

    [Fact]
    public void ABoosterGivesItsPowerForFiveSeconds()
    {
        GameScene scene = Fresh.Running();
        ColliderBaseObject booster = Fresh.Ahead(scene, "power");
        Engine.Run(0.5f);

        ColliderPlayerObject boulder = scene.boulder;
        Assert.Equal(ColliderBonus.BoosterType.POWER, boulder.bonusEffect);
        // The power booster sets power to 2 and gives 10 points.
        Assert.Equal(2, boulder.power);
        Assert.True(scene.playerGui.powerIcon.activeSelf);
        Assert.False(scene.playerGui.speedIcon.activeSelf);
        Assert.Equal(10, scene.controller.levelScore);
        Assert.True(Fresh.Played(scene.sounds.shotAudioSource, "attack start"));
        Assert.True(Fresh.Played(booster.soundEmitter, "power break"));

        // Five seconds later the bonus, power and icon are back to none, and the booster object
        // itself has been destroyed.
        Engine.Run(5f);
        Assert.Equal(ColliderBonus.BoosterType.NONE, boulder.bonusEffect);
        Assert.Equal(0, boulder.power);
        Assert.False(scene.playerGui.powerIcon.activeSelf);
        Assert.True(Fresh.Played(scene.sounds.shotAudioSource, "attack stop"));
        Assert.True(booster == null);
    }

    [Fact]
    public void ALevelUpMakesTheBoulderHugeForTenSeconds()
    {
        GameScene scene = Fresh.Running();
        // 500 points reach level 1 and make the boulder huge, and a further 2000 at once still
        // leaves the level at 1.
        scene.controller.AddScore(500);

        ColliderPlayerObject boulder = scene.boulder;
        Assert.Equal(1, scene.controller.playerLevel);
        Assert.True(boulder.huge);
        Assert.True(boulder.boulderAnimator.bools["huge"]);
        Assert.True(scene.playerGui.hugeIcon.activeSelf);
        scene.controller.AddScore(2000);
        Assert.Equal(1, scene.controller.playerLevel);

        Engine.Run(5f);
        // Partway through, the ambient light's red is above 0.7, and after 10.2 s in all the huge
        // state is over.
        Assert.True(RenderSettings.ambientLight.r > 0.7f);
        Engine.Run(5.2f);
        Assert.False(boulder.huge);
        Assert.False(scene.playerGui.hugeIcon.activeSelf);
    }

    [Fact]
    public void AStalledBoulderIsPutBackOnTheChunkStart()
    {
        GameScene scene = Fresh.Running();
        Engine.Run(3f);
        Rigidbody body = scene.boulder.GetComponent<Rigidbody>();
        // A kinematic body with zero velocity, moved 2 units sideways, stalls the boulder by hand.
        body.isKinematic = true;
        body.velocity = Vector3.zero;
        scene.boulder.transform.position = scene.boulder.transform.position + new Vector3(2, 0, 0);

        // After 150 frames it still sits at x 2, and after 200 frames it sits on the current
        // chunk's start point raised by 0.5.
        Engine.Step(150);
        Assert.Equal(2f, scene.boulder.transform.position.x, 2);
        Engine.Step(50);
        Vector3 start = scene.runner.currentChunk.startPoint.transform.position + Vector3.up * 0.5f;
        Assert.True(Vector3.Distance(start, scene.boulder.transform.position) < 0.01f);
    }

    [Fact]
    public void DeathSavesTheScoresAndResetsTheTrack()
    {
        PlayerPrefs.SetInt("score", 1000);
        PlayerPrefs.SetInt("best_score", 50);
        GameScene scene = Fresh.Running();
        // The total in the log is 1000 saved plus the run's 120, which gives 1120.
        scene.controller.AddScore(120);
        scene.controller.Death("test");

        Assert.True(Fresh.Sent("end_game game_index=0 progress=0 reason=test score=1120"));
        Assert.False(scene.boulder.boulderObject.activeSelf);
        // Some Rigidbody is still found while the boulder's visible object is hidden.
        Assert.NotNull(Object.FindObjectOfType<Rigidbody>());
        // After 3.1 s the total 1120 is saved, and best rises from 50 to 120 because 120 is
        // larger. The game_index is now 1, and the track is back on chunkStart with two children
        // instead of three.
        Engine.Run(3.1f);

        Assert.Equal(1120, PlayerPrefs.GetInt("score"));
        Assert.Equal(120, PlayerPrefs.GetInt("best_score"));
        Assert.Equal(120, PlayerPrefs.GetInt("last_score"));
        Assert.Equal(1, Configuration.game_index);
        Assert.True(scene.boulder.boulderObject.activeSelf);
        Assert.True(scene.reticle.activeSelf);
        Assert.False(scene.controller.play_started);
        Assert.Equal("chunkStart", scene.runner.currentChunk.name);
        Assert.Equal(2, scene.runner.transform.childCount);
        Assert.Equal("Last: 120", scene.scoreBoard.lastScoreText.text);
    }

    [Fact]
    public void AfterARunTheResultWindowCountsTheScoreIntoTheTotal()
    {
        // The saved total 4800 plus the run's 1300 gives the 6100 that the window counts up to.
        PlayerPrefs.SetInt("score", 4800);
        PlayerPrefs.SetInt("best_score", 100);
        GameScene scene = Fresh.Running();
        UIResultWindow window = scene.resultWindow;
        Assert.DoesNotContain("show", window.GetComponent<Animator>().triggers);
        scene.controller.AddScore(1300);
        scene.controller.Death("test");
        // At first the window shows the old total; over the next 5 s it moves the run's score into
        // it, which leaves the score text at 0.
        Engine.Run(3.1f);

        Assert.Contains("show", window.GetComponent<Animator>().triggers);
        Assert.Equal("4800", window.totalText.text);
        Assert.False(window.lockerAnimator.gameObject.activeSelf);
        Engine.Run(5f);
        Assert.Equal("6100", window.totalText.text);
        Assert.Equal("0", window.scoreText.text);
        // 1300 beats the saved best of 100, so the new best animation shows.
        Assert.Contains("show", window.newBestAnimator.triggers);
        Assert.Contains("open", window.unlockImageAnimator.triggers);
        Assert.True(Fresh.Played(window.audioSource, "unlock") && Fresh.Played(window.audioSource, "change"));
        Assert.True(window.lockerAnimator.gameObject.activeSelf);
        Engine.Run(3f);
        Assert.True(window.continueText.activeSelf);
    }

    [Fact]
    public void EachSoundTransitionFadesTheNewLoopInOnTheOtherSource()
    {
        GameScene scene = Fresh.Running();
        AudioSource[] loops = scene.sounds.loopAudioSources;
        // Single throws unless exactly one loop is playing, so this also checks that only one
        // source runs after the start.
        AudioSource first = loops.Single(s => s.isPlaying);
        AudioSource second = loops.Single(s => s != first);

        // A power bonus starts the attack loop on the idle source while roll fades on the old one,
        // and the old source stops within 2 s.
        scene.boulder.TakeBonus(ColliderBonus.BoosterType.POWER);
        Engine.Run(0.5f);
        Assert.Equal("attack loop", second.clip.name);
        Assert.True(second.isPlaying);
        Assert.Equal("roll loop", first.clip.name);
        Assert.InRange(first.volume, 0.1f, 0.9f);
        Engine.Run(1.5f);
        Assert.False(first.isPlaying);

        // The shield starts its loop on the first source again, so each change moves to the other
        // source.
        scene.boulder.TakeBonus(ColliderBonus.BoosterType.SHIELD);
        Engine.Run(0.5f);
        Assert.Equal("defence loop", first.clip.name);
        Assert.True(first.isPlaying);
        Assert.Equal("attack loop", second.clip.name);
        Assert.InRange(second.volume, 0.1f, 0.9f);
        Engine.Run(1.5f);
        Assert.False(second.isPlaying);
    }

    [Fact]
    public void TheScoreBoardShowsProgressAndTheNextUnlock()
    {
        GameScene scene = Fresh.Scene();
        // The board is read without a frame step, so setting Configuration.Score updates it at
        // once.
        Configuration.Score = 1250;

        UIScoreBoard board = scene.scoreBoard;
        Assert.Equal("Total: 1250", board.scoreText.text);
        Assert.Equal("Level: 2", board.levelText.text);
        Assert.Equal("To unlock: 750", board.scoreToUnlockText.text);
        Assert.Equal("25%", board.levelProgress.progressValue.text);
        Assert.Equal("house", board.nextOpen.sprite.name);
        Assert.True(board.nextOpenLocker.activeSelf);
    }

    [Fact]
    public void WithNothingLeftToUnlockTheBoardShowsTheUnknownImage()
    {
        GameScene scene = Fresh.Scene();
        // At a score of 5000 the board shows the unknown sprite and its colour alpha, and it hides
        // the locker.
        Configuration.Score = 5000;

        UIScoreBoard board = scene.scoreBoard;
        Assert.Same(board.unknownImage, board.nextOpen.sprite);
        Assert.Equal(board.unknownColor.a, board.nextOpen.color.a);
        Assert.False(board.nextOpenLocker.activeSelf);
    }

    [Fact]
    public void GazingAtTheMusicStoneFlipsTheMusic()
    {
        GameScene scene = Fresh.Scene();
        Assert.True(scene.sounds.musicAudioSource.isPlaying);
        // A 0.8 s gaze leaves the music on, and a 1.2 s gaze turns it off.
        GameScene.Gaze(scene.musicStone, 0.8f);
        Assert.True(Configuration.Music);

        GameScene.Gaze(scene.musicStone, 1.2f);
        Assert.False(Configuration.Music);
        // The default of 1 makes a missing key fail the check, so a 0 must really have been saved.
        Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
        Assert.Equal("music off", scene.musicRenderer.sharedMaterial.mainTexture.name);
        Assert.False(scene.sounds.musicAudioSource.isPlaying);
        Assert.True(Fresh.Sent("music music=off"));
    }

    [Fact]
    public void GazingAtTheVikingPlaysAJoke()
    {
        GameScene scene = Fresh.Scene();
        EventTrigger viking = scene.Viking;
        // A 2.5 s gaze logs no easter egg, and a 3.2 s gaze plays exactly one joke trigger and one
        // sound.
        GameScene.Gaze(viking, 2.5f);
        Assert.False(Fresh.Sent("easter_egg"));

        GameScene.Gaze(viking, 3.2f);
        Assert.Single(viking.GetComponent<Animator>().triggers, t => t.StartsWith("joke"));
        Assert.Single(viking.GetComponent<AudioSource>().oneShots);
        Assert.True(Fresh.Sent("easter_egg"));
    }

    [Fact]
    public void TheFreeVersionCapsTheLevelAndTheLockerOpensTheStorePage()
    {
        // Fresh.Start leaves pro_version false, so a 100000 total shows a level capped at
        // level_to_lock + 1.
        PlayerPrefs.SetInt("score", 100000);
        GameScene scene = Fresh.Scene();
        Assert.Equal("Level: " + (Configuration.level_to_lock + 1), scene.scoreBoard.levelText.text);

        // A short gaze at the locker plays show and then hide, in that order.
        GameScene.Gaze(scene.locker, 0.5f);
        Assert.Equal(new[] { "show", "hide" }, scene.locker.GetComponent<Animator>().triggers);
        // A 2.5 s gaze at the button opens nothing, and a 3.2 s gaze opens the pro version URL.
        GameScene.Gaze(scene.lockerButton, 2.5f);
        Assert.Null(Application.openedURL);
        GameScene.Gaze(scene.lockerButton, 3.2f);
        Assert.Equal(Configuration.pro_version_url, Application.openedURL);
    }

    [Fact]
    public void SpawnPlacerSetsSpawnersFromTheirNames()
    {
        // PlaceSpawners reads the setup from each child's name: the first becomes aggressive,
        // FENCES and GROUP7, and the second becomes not aggressive and TREES.
        var root = new GameObject("spawners");
        foreach (string name in new[] { "s_agressive_fences_group7", "s_trees" })
            new GameObject(name).transform.parent = root.transform;
        SpawnPlacer placer = root.AddComponent<SpawnPlacer>();
        placer.PlaceSpawners();

        ColliderSpawner first = root.transform.GetChild(0).GetComponent<ColliderSpawner>();
        ColliderSpawner second = root.transform.GetChild(1).GetComponent<ColliderSpawner>();
        Assert.True(first.aggressive);
        Assert.Equal(AssetCollider.ColliderType.FENCES, first.colliderType);
        Assert.Equal("GROUP7", first.group);
        Assert.False(second.aggressive);
        Assert.Equal(AssetCollider.ColliderType.TREES, second.colliderType);
        // The first spawner is also turned so that its up axis points along +z.
        Assert.True(first.transform.up.z > 0.99f);

        // The gizmo icon differs by spawner: spikes.png for the first and tree.png for the second.
        first.OnDrawGizmos();
        Assert.Equal("spikes.png", Gizmos.lastIcon);
        second.OnDrawGizmos();
        Assert.Equal("tree.png", Gizmos.lastIcon);
    }

    [Fact]
    public void InTheEditorPlaceToColliderDropsAnObjectOntoTheBoxBelow()
    {
        // Application.isPlaying is set to false before Engine.Load, so the objects below are made
        // in edit mode.
        Application.isPlaying = false;
        Engine.Load();
        var ground = new GameObject("ground");
        ground.AddComponent<Collider>().size = new Vector3(4, 1, 4);
        var high = new GameObject("high");
        high.transform.position = new Vector3(0, 3, 0);
        high.AddComponent<Collider>();
        ColliderSolidObject tree = new GameObject("tree").AddComponent<ColliderSolidObject>();
        tree.gameObject.AddComponent<Collider>();
        Assert.Null(tree.GetComponent<AudioSource>());
        tree.transform.position = new Vector3(1, 5, 1);

        tree.PlaceIntoCollider();
        // By the Physics box rules, ground's top is at y 0.5 over x and z from -2 to 2, and high's
        // top is at 3.5 over x and z from -0.5 to 0.5. The tree at x 1 is outside high, so it
        // lands on ground 0.05 below its top. Its own box, with its top at 5.5 above the point at
        // y 5, is not hit.
        Assert.Equal(0.45f, tree.transform.position.y, 3);
        tree.RandomizeRotation();
        // RandomizeRotation also sets a random scale, and its x must lie between 0.7 and 1.
        Assert.InRange(tree.transform.localScale.x, 0.7f, 1f);

        ColliderSpawner spawner = new GameObject("spawner").AddComponent<ColliderSpawner>();
        spawner.transform.position = new Vector3(0, 10, 0);
        spawner.PlaceIntoCollider();
        // The spawner at x 0 is over high, so it ends at 3.45, which is 0.05 below the box's top
        // at 3.5.
        Assert.Equal(3.45f, spawner.transform.position.y, 3);
    }
}
