/*
 * Starts a run when the player gazes at this object for PLAY_GAZE_TIME seconds while the scene is
 * not running. Start wires pointer enter, exit and click to an EventTrigger. Enter and exit set or
 * clear play_gaze and start or stop the UIStarterProgress display. Update checks the elapsed time
 * each frame, then calls PlayerController.Play and hides the reticle until the controller's
 * OnReset shows it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerGazeController : MonoBehaviour
{
    private float PLAY_GAZE_TIME = 3f;

    private float play_gaze_starttime;

    private bool play_gaze = false;

    public GameObject reticleObject;

    public void OnPointerEnter(PointerEventData data)
    {
        if (GameCore.instance.sceneRunner.isRunning)
        {
            play_gaze = false;
            return;
        }

        play_gaze = true;
        play_gaze_starttime = Time.time;
        var progress = FindObjectOfType<UIStarterProgress>();
        progress.StartProgress(PLAY_GAZE_TIME);
    }

    public void OnPointerExit(PointerEventData data)
    {
        play_gaze = false;
        // The gaze flag is cleared even during a run; only the progress display is left alone
        // then.
        if (GameCore.instance.sceneRunner.isRunning)
            return;

        var progress = FindObjectOfType<UIStarterProgress>();
        if (progress != null)
            progress.StopProgress();
    }

    public void OnPointerClick(PointerEventData data)
    {
    }

    void Start()
    {
        GameCore.instance.playerController.OnReset += OnReset;
        // Called once directly so the reticle is shown before any reset happens.
        OnReset();

        // Needs an EventTrigger on the same object.
        var trigger = gameObject.GetComponent<EventTrigger>();
        var entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((BaseEventData data) => { OnPointerEnter((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback.AddListener((BaseEventData data) => { OnPointerExit((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((BaseEventData data) => { OnPointerClick((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }

    void Update()
    {
        // The play_started check keeps a gaze held after a run has begun from calling Play again.
        if (!GameCore.instance.playerController.play_started && play_gaze && (Time.time - play_gaze_starttime) > PLAY_GAZE_TIME)
        {
            play_gaze = false;
            reticleObject.SetActive(false);
            GameCore.instance.playerController.Play();
        }
    }

    void OnReset()
    {
        reticleObject.SetActive(true);
    }
}
