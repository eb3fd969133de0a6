using UnityEngine;

/// <summary>
/// The saved settings, kept in PlayerPrefs. Each setter saves and raises OnConfigChanged with its
/// key ("score", "best_score", "last_score", "music"); LoadPlayerPrefs raises "init".
/// </summary>
public static class Configuration
{
    public delegate void ConfigEvent(string key);
    public static ConfigEvent OnConfigChanged;

    /// <summary>
    /// The free version's last global level, an index into PlayerController.GLOBAL_EXPIRIENCE.
    /// </summary>
    public static int level_to_lock = 5;
    public static bool pro_version = false;

    /// <summary>
    /// Runs played. It steps on when a run's result is stored, so one run's start and end events
    /// carry the same index.
    /// </summary>
    public static int game_index;

    private static int score;
    private static int bestScore;
    private static int lastScore;
    private static bool music = true;

    /// <summary>
    /// The full version's store page.
    /// </summary>
    public static string pro_version_url
    {
        get { return "market://details?id=" + Application.bundleIdentifier + ".pro"; }
    }

    public static int Score
    {
        get { return score; }
        set { score = value; Save("score", value); }
    }

    public static int BestScore
    {
        get { return bestScore; }
        set { bestScore = value; Save("best_score", value); }
    }

    public static int LastScore
    {
        get { return lastScore; }
        set
        {
            lastScore = value;
            game_index++;
            PlayerPrefs.SetInt("game_index", game_index);
            Save("last_score", value);
        }
    }

    public static bool Music
    {
        get { return music; }
        set { music = value; Save("music", value ? 1 : 0); }
    }

    public static void LoadPlayerPrefs()
    {
        score = PlayerPrefs.GetInt("score", 0);
        bestScore = PlayerPrefs.GetInt("best_score", 0);
        lastScore = PlayerPrefs.GetInt("last_score", 0);
        music = PlayerPrefs.GetInt("music", 1) == 1;
        game_index = PlayerPrefs.GetInt("game_index", 0);

        if (OnConfigChanged != null)
            OnConfigChanged("init");
    }

    private static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);

        if (OnConfigChanged != null)
            OnConfigChanged(key);
    }
}
