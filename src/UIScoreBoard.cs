/*
 * Refreshes the score board from Configuration whenever the init or score key changes: totals,
 * level, progress toward the next level and the icon of the next unlockable collider.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class UIScoreBoard : MonoBehaviour {
    public Text lastScoreText;
    public Text bestScoreText;
    public Text scoreText;
    public Text levelText;
    public Text scoreToUnlockText;

    public UIProgress levelProgress;
    public Image nextOpen;
    public GameObject nextOpenLocker;
    public Color unknownColor;
    public Sprite unknownImage;

    void Start()
    {
        Configuration.OnConfigChanged += OnConfigChanged;
        // Called once directly so the board is filled before any change event arrives.
        OnConfigChanged("init");
    }

    void OnDestroy()
    {
        Configuration.OnConfigChanged -= OnConfigChanged;
    }

    void OnConfigChanged(string key)
    {
        if(key != "init" && key != "score")
        {
            return;
        }
        // The clamped level drives the level text and progress; the unclamped level below picks
        // the next collider.
        int level = PlayerController.GetGlobalLevel(Configuration.Score, true);
        scoreText.text = string.Format("Total: {0}", Configuration.Score);
        levelText.text = string.Format("Level: {0}", level + 1);
        lastScoreText.text = string.Format("Last: {0}", Configuration.LastScore);
        bestScoreText.text = string.Format("Best: {0}", Configuration.BestScore);

        int currentExp, maxExpForLevel;
        GameCore.instance.playerController.GetProgressScore(level, out currentExp, out maxExpForLevel);
        levelProgress.SetProgress(Mathf.Clamp01((float)currentExp / (float)maxExpForLevel));

        int levelGain = PlayerController.GetGlobalLevel(Configuration.Score, false);
        AssetCollider colliderGain = GameCore.instance.assetsHolder.GetCollider(levelGain + 1);
        nextOpen.sprite = colliderGain != null ? colliderGain.icon : unknownImage;
        // Remaining points come from the same values as the bar and never go below 0.
        scoreToUnlockText.text = string.Format("To unlock: {0}", Mathf.Max(0, maxExpForLevel - currentExp));

        // Color and locker are only changed here; when a collider exists they keep whatever state
        // they already had.
        if(colliderGain == null)
        {
            nextOpen.color = unknownColor;
            nextOpenLocker.SetActive(false);
        }
    }
}
