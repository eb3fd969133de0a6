/*
 * Animates the last run's result: Show resets the texts, picks the next unlock icon and starts
 * CoShowWindow, which counts the run's score into the total while updating level texts and the
 * progress bar. Each time the counted total crosses a level, the loop plays an unlock animation
 * and waits until OnUnlockComplete, called through UIUnlockImage, sets unlockComplete again.
 * Invalidate derives every displayed number from resultCache and a progress fraction.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Shows the result of the last run at start and after each reset, taken from the static
/// resultCache.
/// windowIsEnabled stays true while the window is showing.
/// </summary>
public class UIResultWindow : MonoBehaviour {

    public static bool windowIsEnabled;
    /// <summary>
    /// Set by PlayerController.Reset before its OnReset; null keeps the window hidden.
    /// </summary>
    public static ResultInfo resultCache = null;

    public Animator lockerAnimator;
    public GameObject continueText;
    public Text levelText;
    public Text scoreText;
    public Text totalText;
    public Text openScoreText;
    public Text openedObjectsText;
    public Image objectImage;
    public Image lockerImage;
    public Color unknownColor;
    public GameObject bestObject;
    public UIProgress progress;

    public Animator newBestAnimator;
    public Animator unlockImageAnimator;
    /// <summary>
    /// CoShowWindow waits while this is false; OnUnlockComplete sets it back to true.
    /// </summary>
    private bool unlockComplete = true;
    public Sprite unknownImage;

    public AudioSource audioSource;
    public AudioClip soundNewBest;
    public AudioClip soundUnlock;
    public AudioClip soundChange;
    public AudioClip soundScore;

    /// <summary>
    /// Level currently shown; CoShowWindow compares it with the level of the counted total to
    /// detect a crossing.
    /// </summary>
    private int animationLevel;
    /// <summary>
    /// While true, LateUpdate forces unknownColor on the image every frame, after other updates in
    /// that frame.
    /// </summary>
    private bool correctUnknownColor = false;
    /// <summary>
    /// After the unlock animation, shows the icon of the collider for the level after
    /// animationLevel, or the unknown image with the locker hidden when there is none.
    /// </summary>
    public void OnUnlockComplete()
    {
        AssetCollider colliderGain = GameCore.instance.assetsHolder.GetCollider(animationLevel + 1);
        objectImage.sprite = colliderGain != null ? colliderGain.icon : unknownImage;
        audioSource.PlayOneShot(soundChange);
        lockerImage.gameObject.SetActive(colliderGain != null);
        correctUnknownColor = colliderGain == null;
        unlockComplete = true;
    }

    void LateUpdate()
    {
        if(!correctUnknownColor)
        {
            return;
        }
        objectImage.color = unknownColor;
    }

    void Start()
    {
        // Subscribed before the first Show, so every later reset shows the window again.
        GameCore.instance.playerController.OnReset += Show;
        Show();
    }

    void Show()
    {
        if(resultCache == null)
        {
            windowIsEnabled = false;
            return;
        }
        windowIsEnabled = true;
        continueText.SetActive(false);
        // Progress 0 shows the totals from before this run.
        Invalidate(0);
        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("show");

        // The unclamped level; the icon shown is the collider for the following level.
        animationLevel = PlayerController.GetGlobalLevel(resultCache.total, false);
        AssetCollider colliderGain = GameCore.instance.assetsHolder.GetCollider(animationLevel + 1);
        objectImage.sprite = colliderGain != null ? colliderGain.icon : unknownImage;
        lockerImage.gameObject.SetActive(colliderGain != null);
        correctUnknownColor = colliderGain == null;
        StartCoroutine(CoShowWindow());
    }

    private float lastScoreSoundTime;

    IEnumerator CoShowWindow()
    {
        yield return new WaitForSeconds(0.5f);

        // A new best is announced when the previous best is lower than this run's score.
        if(resultCache.best < resultCache.score)
        {
            newBestAnimator.SetTrigger("show");
            audioSource.PlayOneShot(soundNewBest);
        }

        // The count-up lasts 0.002 s per point, e.g. a score of 1500 takes 3 s; with a score of 0
        // the division gives infinity, so progress reaches 1 on the first step.
        float secondsForScore = 0.002f;
        float progressDuration = resultCache.score * secondsForScore;
        float progress = 0; 
        while(progress < 1)
        {
            TryToPlayScoreSound();
            progress = Mathf.Min(1, progress + Time.deltaTime / progressDuration);
            int currentLevel = PlayerController.GetGlobalLevel((int)Mathf.Lerp(resultCache.total, resultCache.total + resultCache.score, progress), false);
            Invalidate(progress);     
            yield return new WaitForEndOfFrame();

            // Checked after the frame ends; on a level crossing the unlock animation starts and
            // the inner loop pauses counting until OnUnlockComplete runs.
            if(currentLevel != animationLevel)
            {
                animationLevel = currentLevel;
                unlockComplete = false;
                unlockImageAnimator.SetTrigger("open");
                audioSource.PlayOneShot(soundUnlock);
            }
            while(!unlockComplete)
            {
                yield return null;
            }
        }

        // Result stays on screen for 3 s before hiding; continueText then appears.
        yield return new WaitForSeconds(3f);
        Animator anim = GetComponent<Animator>();
        anim.SetTrigger("hide");

        windowIsEnabled = false;

        continueText.SetActive(true);
    }

    /// <summary>
    /// Replays the score sound only once the previous clip's length has passed, so the ticks do not
    /// overlap.
    /// </summary>
    private void TryToPlayScoreSound()
    {
        float deltaTime = Time.time - lastScoreSoundTime;
        if(deltaTime < soundScore.length)
        {
            return;
        }
        audioSource.PlayOneShot(soundScore);
        lastScoreSoundTime = Time.time;
    }

    private void Invalidate(float progress)
    {
        // Total counts up while score counts down, e.g. total 100, score 50 and progress 0.4 give
        // total 120 and score 30.
        int total = (int)Mathf.Lerp(resultCache.total, resultCache.total + resultCache.score, progress);
        int score = (int)Mathf.Lerp(resultCache.score, 0, progress);
        totalText.text = total.ToString();
        scoreText.text = score.ToString();
        int globalLevelOpen = PlayerController.GetGlobalLevel(total, false);
        int globalLevelClamped = PlayerController.GetGlobalLevel(total, true);
        levelText.text = string.Format("Level: {0}", globalLevelClamped + 1);
        // GLOBAL_EXPIRIENCE is treated as cumulative thresholds: if the clamped level is 1 with
        // thresholds [100, 300] and total 150, then currentScore is 50 of a 200-point span, the
        // bar shows 0.25 and 150 remains to unlock.
        int lastScoreToLevel = globalLevelClamped != 0 ? PlayerController.GLOBAL_EXPIRIENCE[globalLevelClamped-1] : 0;
        int currentScore = total - lastScoreToLevel;

        int scoreToLevel = globalLevelClamped != 0 ? PlayerController.GLOBAL_EXPIRIENCE[globalLevelClamped] - PlayerController.GLOBAL_EXPIRIENCE[globalLevelClamped - 1] : PlayerController.GLOBAL_EXPIRIENCE[globalLevelClamped];
        this.progress.SetProgress(Mathf.Clamp01((float)currentScore / (float)scoreToLevel));
        openScoreText.text = string.Format("{0}", Mathf.Max(0, scoreToLevel - currentScore));
        // Counts the unclamped level against the length of the threshold table.
        openedObjectsText.text = string.Format("Opened: {0}/{1}", globalLevelOpen, PlayerController.GLOBAL_EXPIRIENCE.Length);

        // In the pro version the locker state is left untouched.
        if(Configuration.pro_version)
        {
            return;
        }

        if(GameCore.instance.FreeVersionLocked(total))
        {
            lockerAnimator.gameObject.SetActive(true);
            lockerAnimator.SetTrigger("show");
        }
        else
        {
            lockerAnimator.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// score is the run's points, total the sum before the run, and best the best score before the
    /// run.
    /// </summary>
    public class ResultInfo
    {
        public int score;
        public int total;
        public int best;
    }
}
