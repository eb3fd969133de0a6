using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh engine, device and game state before each test, and the scene played to its parts.
/// </summary>
public static class Fresh
{
    public static void Start()
    {
        Engine.Reset();
        Random.InitState(1);
        GameCore.instance = null;
        typeof(GameCore).GetField("android_id", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
        Configuration.OnConfigChanged = null;
        Configuration.pro_version = false;
        Configuration.LoadPlayerPrefs();
        SceneRunner.CHUNK_FILL_COEFF = 0.5f;
        UIResultWindow.resultCache = null;
        AppsFlyer.calls.Clear();
    }

    /// <summary>
    /// The scene after its first frame.
    /// </summary>
    public static GameScene Scene()
    {
        GameScene scene = GameScene.Build();
        Engine.Step();
        return scene;
    }

    /// <summary>
    /// The scene with a run going, past the intro, on empty chunks unless filled.
    /// </summary>
    public static GameScene Running(bool filled = false)
    {
        if (!filled)
            SceneRunner.CHUNK_FILL_COEFF = 0f;
        GameScene scene = Scene();
        Play(scene);
        return scene;
    }

    /// <summary>
    /// Gazes at the start stone and waits out the intro.
    /// </summary>
    public static void Play(GameScene scene)
    {
        GameScene.Gaze(scene.startStone, 3.1f);
        Engine.Run(3.6f);
    }

    /// <summary>
    /// Puts the collider asset of that name just ahead of the boulder, as a spawner would.
    /// </summary>
    public static ColliderBaseObject Ahead(GameScene scene, string name)
    {
        AssetCollider asset = scene.assets.colliders.First(c => c.name == name);
        var node = (GameObject)Object.Instantiate(asset.prefab, scene.boulder.transform.position + new Vector3(0, 0, 1.5f), Quaternion.identity);
        ColliderBaseObject obstacle = node.GetComponent<ColliderBaseObject>();
        obstacle.InitAsset(asset);
        return obstacle;
    }

    public static bool Sent(string eventText)
    {
        return AppsFlyer.calls.Any(c => c.Contains(eventText));
    }

    public static bool Played(AudioSource source, string clip)
    {
        return source.oneShots.Any(c => c.name == clip);
    }
}
