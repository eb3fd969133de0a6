using UnityEngine;

/// <summary>
/// A fresh engine, device and game state before each test.
/// </summary>
public static class Fresh
{
    public static void Start()
    {
        Engine.Reset();
        Random.InitState(1);
        GameCore.instance = null;
        Configuration.OnConfigChanged = null;
        Configuration.pro_version = false;
        Configuration.LoadPlayerPrefs();
        UIResultWindow.resultCache = null;
        AppsFlyer.calls.Clear();
    }
}
