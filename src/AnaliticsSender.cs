using UnityEngine;

/// <summary>
/// Hands each event to the analytics SDK that GameCore starts.
/// </summary>
public class AnaliticsSender : MonoBehaviour
{
    public void SendEvent(AnaliticsEventConstructor.Event e)
    {
        AppsFlyer.trackRichEvent(e.name, e.values);
    }
}
