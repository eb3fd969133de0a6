/*
 * Builds analytics events as a name plus string values. Each public getter passes its fixed name
 * and key/value pairs to Create, turning numbers into text with ToString and booleans into on or
 * off.
 */
using System.Collections.Generic;

/// <summary>
/// Builds the analytics events, one per call: a name with string values.
/// </summary>
public static class AnaliticsEventConstructor
{
    public class Event
    {
        public string name;
        /// <summary>
        /// The values start empty, so events without pairs carry an empty dictionary.
        /// </summary>
        public Dictionary<string, string> values = new Dictionary<string, string>();
    }

    public static Event GetRunEvent()
    {
        return Create("run");
    }

    public static Event GetAppstartEvent()
    {
        return Create("app_start");
    }

    public static Event GetVRModeEvent(bool enabled)
    {
        return Create("vr_mode", "mode", enabled ? "on" : "off");
    }

    public static Event GetStartGameEvent(int gameIndex, int progress)
    {
        return Create("start_game", "game_index", gameIndex.ToString(), "progress", progress.ToString());
    }

    public static Event GetEndGameEvent(int gameIndex, int progress, string reason, int score, int averageFps, int seconds)
    {
        // The end_game event carries six values.
        return Create("end_game", "game_index", gameIndex.ToString(), "progress", progress.ToString(), "reason", reason,
            "score", score.ToString(), "fps", averageFps.ToString(), "seconds", seconds.ToString());
    }

    public static Event GetMusicEvent(bool enabled)
    {
        return Create("music", "music", enabled ? "on" : "off");
    }

    public static Event GetEasterEggEvent()
    {
        return Create("easter_egg");
    }

    /// <summary>
    /// Values are given as key, value, key, value...
    /// </summary>
    private static Event Create(string name, params string[] keysAndValues)
    {
        Event e = new Event();
        e.name = name;
        // Pairs are read two at a time, so ("mode", "on") gives values["mode"] = "on". A later
        // duplicate key overwrites an earlier one, and an odd count makes the last i + 1 go out of
        // range.
        for (int i = 0; i < keysAndValues.Length; i += 2)
            e.values[keysAndValues[i]] = keysAndValues[i + 1];
        return e;
    }
}
