/*
 * Toggles music when the sound button is gazed at for more than one second before play starts, and
 * keeps the button texture in step with Configuration.Music. Start wires pointer events through
 * the object's EventTrigger and subscribes to configuration changes; OnDestroy removes that
 * subscription.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StarterSoundController : MonoBehaviour
{
    public Renderer soundRenderer;
    public Texture soundOnTexture;
    public Texture soundOffTexture;

    private float PLAY_GAZE_TIME = 1;

    public void OnPointerEnter(PointerEventData data)
    {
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

    /// <summary>
    /// Requires an EventTrigger on the same object; the entries are added at runtime and each casts
    /// the event data to PointerEventData.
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

        // Applies the current music state right away, since the subscription below only catches
        // later changes.
        OnConfigChanged("music");

        Configuration.OnConfigChanged += OnConfigChanged;
    }

    /// <summary>
    /// Unsubscribing keeps the static event from calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        Configuration.OnConfigChanged -= OnConfigChanged;
    }

    void Update()
    {
        if (GameCore.instance.playerController.play_started)
        {
            return;
        }

        if(!play_gaze)
        {
            return;
        }

        float deltaTime = Time.time - play_gaze_starttime;
        if(deltaTime <= PLAY_GAZE_TIME)
        {
            return;
        }
        // Cleared so one gaze toggles music only once; the user must look away and back to toggle
        // again.
        play_gaze = false;
        Configuration.Music = !Configuration.Music;

        GameCore.instance.analitics.SendEvent(AnaliticsEventConstructor.GetMusicEvent(Configuration.Music));
    }

    void OnConfigChanged(string key)
    {
        // Only the music and init keys affect the texture.
        if(key != "music" && key != "init")
        {
            return;
        }

        // Changing sharedMaterial affects every renderer that uses the same material.
        soundRenderer.sharedMaterial.mainTexture = Configuration.Music ? soundOnTexture : soundOffTexture;
    }
}
