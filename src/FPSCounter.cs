using UnityEngine;

/// <summary>
/// Counts frames and time; averageFps is the rate since the last Reset.
/// </summary>
public class FPSCounter : MonoBehaviour
{
    public float averageFps;

    private int frames;
    private float time;

    public void Reset()
    {
        frames = 0;
        time = 0f;
        averageFps = 0f;
    }

    void Update()
    {
        frames++;
        time += Time.deltaTime;
        averageFps = frames / time;
    }
}
