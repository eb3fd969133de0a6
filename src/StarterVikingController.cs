/*
 * Drives the starter viking: SceneRunner calls PlayerStart to play its start animation, and before
 * play, a gaze held over three seconds plays one of three random jokes with a sound and sends an
 * easter-egg analytics event. Start wires pointer enter, exit and click through the object's
 * EventTrigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StarterVikingController : MonoBehaviour
{
    public Animator vikingAnimator;
    public GameObject vikingMessages;


    public AudioClip jokeSound1;
    public AudioClip jokeSound2;
    public AudioClip jokeSound3;
    public AudioSource audioSource;

    private float PLAY_GAZE_TIME = 3;

    /// <summary>
    /// Called from SceneRunner's intro coroutine; hides the messages object as the run starts.
    /// </summary>
    public void PlayerStart()
    {
        vikingAnimator.SetTrigger("start");
        vikingMessages.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        // Once the scene is running, new gazes are ignored.
        if (GameCore.instance.sceneRunner.isRunning)
        {
            play_gaze = false;
            return;
        }
        play_gaze = true;
        play_gaze_starttime = Time.time;
    }

    public void OnPointerExit(PointerEventData data)
    {
        play_gaze = false;
    }

    public void OnPointerClick(PointerEventData data)
    {

    }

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

        float deltaTime = Time.time - play_gaze_starttime;
        if (deltaTime <= PLAY_GAZE_TIME)
        {
            return;
        }
        // Cleared so each gaze plays at most one joke.
        play_gaze = false;

        // The integer overload excludes the upper bound, so the result is 0, 1 or 2.
        int rndAnimation = Random.Range(0, 3);
        switch (rndAnimation)
        {
            case 0:
                // Only this joke leaves the messages object visible; the other two hide it.
                vikingAnimator.SetTrigger("joke1");
                audioSource.PlayOneShot(jokeSound1);
                break;
            case 1:
                vikingAnimator.SetTrigger("joke2");
                audioSource.PlayOneShot(jokeSound2);
                vikingMessages.SetActive(false);
                break;
            case 2:
                vikingAnimator.SetTrigger("joke3");
                audioSource.PlayOneShot(jokeSound3);
                vikingMessages.SetActive(false);
                break;
        }
        // Sent after every joke, whichever one was chosen.
        GameCore.instance.analitics.SendEvent(AnaliticsEventConstructor.GetEasterEggEvent());
    }

    /// <summary>
    /// Requires an EventTrigger on the same object; entries are added at runtime.
    /// </summary>
    void Start()
    {
        EventTrigger trigger = GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener((data) => { OnPointerEnter((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback.AddListener((data) => { OnPointerExit((PointerEventData)data); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) => { OnPointerClick((PointerEventData)data); });
        trigger.triggers.Add(entry);
    }
}
