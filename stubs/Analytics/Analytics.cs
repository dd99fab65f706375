// Stand-in for the analytics service (Google Universal Analytics): each event hit is recorded; nothing
// is sent.
using System.Collections.Generic;

public class Analytics
{
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

public class GoogleUniversalAnalytics
{
    public List<string> Hits = new List<string>();

    public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
    {
        Hits.Add(eventCategory + " " + eventAction + " " + eventLabel + " " + eventValue);
    }
}
