/*
 * Shows and hides a locker animation on pointer enter and exit, and opens the configured
 * pro-version URL once a button has been gazed at for more than three seconds before play has
 * started.
 */
using UnityEngine;

public class StarterLockerController : MonoBehaviour {

    public void OnPointerEnter()
    {
        lockerAnimator.SetTrigger("show");
    }

    public void OnPointerExit()
    {
        lockerAnimator.SetTrigger("hide");
    }

    private float PLAY_GAZE_TIME = 3;

    public void OnButtonEnter()
    {
        play_gaze = true;
        play_gaze_starttime = Time.time;
    }

    public void OnButtonExit()
    {
        play_gaze = false;
    }

    public Animator lockerAnimator;

    private float play_gaze_starttime;
    private bool play_gaze = false;

    void Update()
    {
        if (GameCore.instance.playerController.play_started)
        {
            return;
        }
        if (!play_gaze)
        {
            return;
        }

        // Fires on the first frame after more than PLAY_GAZE_TIME seconds of continuous gaze.
        float deltaTime = Time.time - play_gaze_starttime;
        if (deltaTime <= PLAY_GAZE_TIME)
        {
            return;
        }
        // Cleared so the URL opens once per gaze; the user must look away and back to trigger it
        // again.
        play_gaze = false;

        Application.OpenURL(Configuration.pro_version_url);
    }
}
