// Stand-in for the AppsFlyer SDK, an attribution service: nothing is sent; each call is printed
// and remembered in calls.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    public static List<string> calls = new List<string>();

    public static void init(string devKey) { Remember("init " + devKey); }
    public static void setAppID(string appID) { Remember("setAppID " + appID); }
    public static void setAndroidIdData(string androidId) { Remember("setAndroidIdData " + androidId); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Remember("trackRichEvent " + eventName + " " + string.Join(" ", eventValues.Select(v => v.Key + "=" + v.Value)));
    }

    static void Remember(string call)
    {
        calls.Add(call);
        Console.WriteLine("AppsFlyer." + call);
    }
}
