/*
 * Tracks the player's scores and in-run level, maps experience totals to levels through two
 * threshold tables, and raises play, reset, death and level-up through delegate fields. Play
 * starts a run once and sends a start event with progress toward the next global level. Death
 * sends an end event and raises OnDeath. Reset saves the run's score into Configuration and the
 * result cache, then clears the run counters. globalScore is loaded from Configuration.Score on
 * the "init" config change, and a "score" change rebuilds the unlocked colliders in AssetsHolder.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    // сумма опыта, должна совпадать с полями текста, для отображения кол-ва опыта до следующего уровня    
    public static int[] LEVEL_EXPIRIENCE = new int[] {500, 700, 900, 1200, 1500, 1800, 2200, 2600, 3000, 3500, 4000, 4600,
        5200, 5900, 6600, 7400, 8200, 9100, 10100, 11200, 12400, 13700};

    /// <summary>
    /// Cumulative thresholds for the global level. Configuration.level_to_lock also indexes this
    /// table for the free-version lock.
    /// </summary>
    public static int[] GLOBAL_EXPIRIENCE = new int[] { 1000, 2000, 3000, 4000, 5000, 6000, 8000, 10000, 12000, 14000, 
        18000, 22000, 27000, 32000, 38000, 44000, 51000, 60000, 71000, 84000, 99000, 117000, 135000, 160000, 190000 };

    public static int GetLevel(int exp)
    {
        int level = 0;

        // Counts the thresholds reached, so exp 1300 gives 4 and anything from 13700 up gives 22.
        while ((level < LEVEL_EXPIRIENCE.Length) && (exp >= LEVEL_EXPIRIENCE[level]))
            level++;

        return level;
    }

    /// <summary>
    /// Without clamping, 190000 or more returns 25, which is past the last index. Clamped returns
    /// 24, so the result can index GLOBAL_EXPIRIENCE.
    /// </summary>
    public static int GetGlobalLevel(int exp, bool clamped)
    {
        int level = 0;

        while ((level < GLOBAL_EXPIRIENCE.Length) && (exp >= GLOBAL_EXPIRIENCE[level]))
            level++;

        if (clamped)
            level = Mathf.Clamp(level, 0, GLOBAL_EXPIRIENCE.Length - 1);

        // Outside the pro version, the level is capped at level_to_lock whether or not clamped is
        // set.
        if(!Configuration.pro_version)
            level = Mathf.Clamp(level, 0, Configuration.level_to_lock);

        return level;
    }

    public int globalScore;
    public int levelScore;
    /// <summary>
    /// Score gathered since the last in-run level-up; it is reset to 0 at each level-up.
    /// </summary>
    public int growScore;
    public int playerLevel;
    public bool play_started = false;

    public ColliderPlayerObject playerCollider;
    public PlayerGazeController playerGaze;
    public PlayerObjectGUIHyroscope playerGui;

    public void Death(string reason)
    {
        SetGuiVisible(false);
        playerCollider.playerSounds.PlaySound(playerCollider.playerSounds.normalDie);
        // Progress is based on Configuration.Score, which Reset updates from globalScore; Death
        // itself does not update it.
        var level = PlayerController.GetGlobalLevel(Configuration.Score, true);
        int progressStart, progressEnd;
        GameCore.instance.playerController.GetProgressScore(level, out progressStart, out progressEnd);
        var progress = (int)((float)progressStart / (float)progressEnd * 100f);
        GameCore.instance.analitics.SendEvent(AnaliticsEventConstructor.GetEndGameEvent(Configuration.game_index, progress, reason, globalScore, 
                (int)GameCore.instance.fpsCounter.averageFps, (int)(Time.time - startTime)));
        if(OnDeath != null) {
            OnDeath();
        }
    }

    private float startTime;

    [ContextMenu("Play")]
    public void Play()
    {
        // Repeated calls are ignored until Reset clears play_started.
        if (play_started)
            return;

        startTime = Time.time;

        GameCore.instance.fpsCounter.Reset();
        var level = PlayerController.GetGlobalLevel(Configuration.Score, true);
        int progressStart, progressEnd;
        GameCore.instance.playerController.GetProgressScore(level, out progressStart, out progressEnd);
        var progress = (int)((float)progressStart / (float)progressEnd * 100f);
        GameCore.instance.analitics.SendEvent(AnaliticsEventConstructor.GetStartGameEvent(Configuration.game_index, progress));
        play_started = true;

        if(OnPlay != null) {
            OnPlay();
        }
    }

    public void Reset()
    {
        // total is read before Configuration.Score is overwritten below, so it holds the total
        // from before this run.
        UIResultWindow.resultCache = new UIResultWindow.ResultInfo();
        UIResultWindow.resultCache.total = Configuration.Score;
        UIResultWindow.resultCache.best = Configuration.BestScore;
        UIResultWindow.resultCache.score = levelScore;

        Configuration.LastScore = levelScore;
        if (Configuration.BestScore < levelScore)
            Configuration.BestScore = levelScore;

        Configuration.Score = globalScore;

        levelScore = 0;
        growScore = 0;
        playerLevel = 0;

        play_started = false;

        if (OnReset != null)
            OnReset();

    }

    public void AddScore(int score)
    {
        levelScore += score;
        globalScore += score;

        // While huge, score still counts toward the level and global scores but not toward growth.
        if (!playerCollider.huge)
        {
            growScore += score;

            // Because growScore restarts at 0, each next level needs the threshold at playerLevel:
            // from level 1, growScore must reach 700. A large score that passes several thresholds
            // raises playerLevel by more than one.
            int level = GetLevel(growScore);
            if (playerLevel < level)
            {
                growScore = 0;
                playerLevel = level;
                if (OnLevelUp != null) {
                    OnLevelUp();
                }
            }
        }
    }

    public delegate void PlayerEvent();
    public PlayerEvent OnPlay;
    public PlayerEvent OnReset;
    public PlayerEvent OnDeath;
    public PlayerEvent OnLevelUp;

    public void SetGuiVisible(bool value)
    {
        playerGui.gameObject.SetActive(value);
    }

    void Awake()
    {
        // Configuration.OnConfigChanged is static; removing the handler in OnDestroy stops it from
        // calling a destroyed controller.
        Configuration.OnConfigChanged += OnConfigChanged;
    }

    void OnDestroy()
    {
        Configuration.OnConfigChanged -= OnConfigChanged;
    }

    void OnConfigChanged(string key)
    {
        if (key == "init")
            globalScore = Configuration.Score;

        // Uses the same +1 as AssetsHolder.Initialize, so colliders at the current global level
        // are unlocked.
        if (key == "score")
            GameCore.instance.assetsHolder.RebuildCollections(PlayerController.GetGlobalLevel(Configuration.Score, false) + 1);
    }

    /// <summary>
    /// With Score 2500 at level 2: start = 2500 - 2000 = 500 and end = 3000 - 2000 = 1000, so the
    /// caller reports 50%. Level 0 measures from 0 against 1000.
    /// </summary>
    public void GetProgressScore(int level, out int progressStart, out int progressEnd)
    {
        progressStart = Configuration.Score - (level != 0 ? GLOBAL_EXPIRIENCE[level - 1] : 0);
        progressEnd = level != 0 ? GLOBAL_EXPIRIENCE[level] - GLOBAL_EXPIRIENCE[level - 1] : GLOBAL_EXPIRIENCE[level];
    }
}
