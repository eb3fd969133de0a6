/*
 * Fills an image over a set duration once StartProgress is called, until StopProgress empties it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarterProgress : MonoBehaviour {

    public Image image;

    private bool doProgress;
    private float expireTime;
    private float startTime;

    public void StopProgress()
    {
        doProgress = false;
        image.fillAmount = 0;
    }

    public void StartProgress(float expireTime)
    {
        this.doProgress = true;
        this.expireTime = expireTime;
        this.startTime = Time.time;
    }

    void Update()
    {
        if(!doProgress)
        {
            return;
        }
        // With expireTime 2, one second in gives 0.5; the fill is capped at 1 and stays full until
        // StopProgress.
        float progress = Mathf.Min(1, (Time.time - startTime) / expireTime);
        image.fillAmount = progress;
    }
}
