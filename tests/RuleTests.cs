/*
 * Tests covering a fixed-size circular buffer, persisted configuration with change events, camera
 * look smoothing, weighted and rank-filtered chunk picks, score-to-level thresholds, in-level
 * progress, and score-gated collider spawning. xUnit builds a new RuleTests instance for each
 * fact, so the constructor's Fresh.Start() call runs before every test. Several tests read and
 * write the static Configuration and PlayerPrefs, so results depend on tests not overlapping.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    public RuleTests()
    {
        Fresh.Start();
    }

    [Fact]
    public void CircularBufferDropsTheHeadWhenFullAndShifts()
    {
        var buffer = new CircularBuffer<int>(3);
        buffer.Enqueue(1);
        buffer.Enqueue(2);
        buffer.Enqueue(3);
        // Enqueue on a full buffer returns the head it evicts, so 1 drops out and 2 becomes index
        // 0.
        Assert.Equal(1, buffer.Enqueue(4));
        Assert.Equal(new[] { 2, 3, 4 }, buffer.ToArray());
        Assert.Equal(2, buffer[0]);
        Assert.Equal(2, buffer.IndexOf(4));

        // Inserting into the full buffer [2,3,4] at index 1 also evicts the head and shifts the
        // items, giving [9,3,4].
        buffer.Insert(1, 9);
        Assert.Equal(new[] { 9, 3, 4 }, buffer.ToArray());
        buffer.RemoveAt(0);
        Assert.Equal(new[] { 3, 4 }, buffer.ToArray());
        Assert.Equal(3, buffer.Dequeue());

        // Shrinking Capacity from 3 to 1 keeps only the newest item, 4.
        buffer.Capacity = 1;
        Assert.Equal(new[] { 4 }, buffer.ToArray());
        buffer.Clear();
        // Once the buffer is empty, Dequeue throws InvalidOperationException and any index is out
        // of range.
        Assert.Throws<InvalidOperationException>(() => buffer.Dequeue());
        Assert.Throws<ArgumentOutOfRangeException>(() => buffer[0]);
    }

    [Fact]
    public void ConfigurationSavesEachSettingAndRaisesItsKey()
    {
        PlayerPrefs.SetInt("score", 1500);
        var keys = new System.Collections.Generic.List<string>();
        // The handler records each raised key in order, so the test can check both which events
        // fire and their sequence.
        Configuration.OnConfigChanged += keys.Add;

        Configuration.LoadPlayerPrefs();
        Assert.Equal(1500, Configuration.Score);
        Assert.True(Configuration.Music);

        Configuration.Music = false;
        Configuration.LastScore = 40;
        Configuration.Score = 1540;
        // Loading raises "init" first, then each setter raises its own key in the order it is
        // assigned.
        Assert.Equal(new[] { "init", "music", "last_score", "score" }, keys);
        Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
        // After the saves, the stored game_index reads back as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("game_index"));

        // Reloading from PlayerPrefs shows that each setter persisted its value.
        Configuration.LoadPlayerPrefs();
        Assert.Equal(1540, Configuration.Score);
        Assert.Equal(40, Configuration.LastScore);
        Assert.Equal(1, Configuration.game_index);
        Assert.False(Configuration.Music);
    }

    [Fact]
    public void CameraFlowSmoothsTheHeadsSidewaysLook()
    {
        GameScene scene = Fresh.Scene();
        CameraFlow flow = scene.cameraFlow;

        // One step after a 30 degree look moves forceVector.x only partway, and 120 more steps
        // settle it near 0.5.
        scene.Look(30f);
        Engine.Step();
        Assert.InRange(flow.forceVector.x, 0.05f, 0.45f);
        Engine.Step(120);
        Assert.InRange(flow.forceVector.x, 0.49f, 0.51f);
    }

    static AssetLevel Level(string name, string tag, float weight, int terrain)
    {
        return new AssetLevel { name = name, tag = tag, weight = weight, terrain = terrain };
    }

    [Fact]
    public void ChunkPicksFollowWeightsAndRanks()
    {
        var holder = ScriptableObject.CreateInstance<AssetsHolder>();
        holder.levelAssets.Add(Level("start", "chunkStart", 0, 0));
        holder.levelAssets.Add(Level("a", "random", 1, 0));
        holder.levelAssets.Add(Level("b", "random", 3, 0));
        holder.levelAssets.Add(Level("c", "random", 4, 2));
        holder.levelAssets.Add(Level("bridge", "transition", 0, 0));

        // Among the "random" chunks the weights 1, 3 and 4 sum to 8, so in 8000 picks a should
        // come up about 1000 times and c about 4000. The weight-0 start chunk never appears.
        var all = Enumerable.Range(0, 8000).Select(i => holder.GetLevelAsset().name).ToList();
        Assert.InRange(all.Count(n => n == "a"), 800, 1200);
        Assert.InRange(all.Count(n => n == "c"), 3600, 4400);
        Assert.DoesNotContain("start", all);

        // Rank 0 keeps only the terrain-0 chunks a and b, so a's share is 1 in 4, about 1000 of
        // 4000. Ranks with no chunk return null.
        var rank0 = Enumerable.Range(0, 4000).Select(i => holder.GetLevelAsset(0).name).ToList();
        Assert.InRange(rank0.Count(n => n == "a"), 850, 1150);
        Assert.Equal(4000, rank0.Count(n => n == "a" || n == "b"));
        Assert.Equal("c", holder.GetLevelAsset(2).name);
        Assert.Null(holder.GetLevelAsset(1));
        Assert.Null(holder.GetLevelAsset(3));

        Assert.Equal("bridge", holder.GetLevelTransitionAsset(0).name);
        Assert.Null(holder.GetLevelTransitionAsset(1));
        Assert.Equal("start", holder.GetLevelAsset("start").name);
        Assert.Null(holder.GetLevelAsset("none"));
    }

    [Fact]
    public void LevelsCountThresholdsAndTheFreeVersionCapsThem()
    {
        // A score of 499 gives level 0, 1300 gives level 4 and 50000 gives level 22.
        Assert.Equal(0, PlayerController.GetLevel(499));
        Assert.Equal(4, PlayerController.GetLevel(1300));
        Assert.Equal(22, PlayerController.GetLevel(50000));

        // Without pro_version the global level is capped at level_to_lock.
        Assert.Equal(Configuration.level_to_lock, PlayerController.GetGlobalLevel(1000000, false));
        Assert.Equal(1, PlayerController.GetGlobalLevel(1999, true));

        // pro_version is static, so enabling it here lifts the cap for the rest of this test.
        Configuration.pro_version = true;
        Assert.Equal(25, PlayerController.GetGlobalLevel(1000000, false));
        Assert.Equal(24, PlayerController.GetGlobalLevel(1000000, true));
    }

    [Fact]
    public void ProgressIsMeasuredWithinTheCurrentLevel()
    {
        var controller = new GameObject("player").AddComponent<PlayerController>();
        PlayerPrefs.SetInt("score", 2500);
        Configuration.LoadPlayerPrefs();
        int start, end;

        // With a stored score of 2500, argument 2 yields start 500 and end 1000, while argument 0
        // yields start 2500 and end 1000.
        controller.GetProgressScore(2, out start, out end);
        Assert.Equal(500, start);
        Assert.Equal(1000, end);

        controller.GetProgressScore(0, out start, out end);
        Assert.Equal(2500, start);
        Assert.Equal(1000, end);
    }

    [Fact]
    public void OnlyUnlockedCollidersAreSpawned()
    {
        var holder = ScriptableObject.CreateInstance<AssetsHolder>();
        for (int open = 0; open < 3; open++)
        {
            holder.colliders.Add(new AssetCollider { name = "tree" + open, colliderType = AssetCollider.ColliderType.TREES, scoreToOpen = open });
            holder.colliders.Add(new AssetCollider { name = "spikes" + open, colliderType = AssetCollider.ColliderType.TREES, aggressive = true, scoreToOpen = open });
        }

        // Rebuilding with 2 leaves only colliders whose scoreToOpen is below 2 pickable, so tree2
        // and spikes2 are excluded from random picks. The aggressive flag switches picks to
        // spikes, and a type with no colliders returns null.
        holder.RebuildCollections(2);
        var picked = Enumerable.Range(0, 200).Select(i => holder.GetCollider(AssetCollider.ColliderType.TREES, false).name).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { "tree0", "tree1" }, picked);
        Assert.StartsWith("spikes", holder.GetCollider(AssetCollider.ColliderType.TREES, true).name);
        Assert.Null(holder.GetCollider(AssetCollider.ColliderType.FENCES, false));
        Assert.Equal(4, holder.GetColliders(2));
        Assert.Equal("tree2", holder.GetCollider(2).name);
    }
}
