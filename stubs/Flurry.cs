// Stand-in for the Flurry analytics agent (not the real SDK): prints what it records.
using System;
using System.Collections.Generic;
using System.Linq;

public class FlurryAgent
{
    public void onStartSession(string apiKey) => Console.WriteLine("Flurry: session started (" + apiKey + ")");
    public void onPageView() => Console.WriteLine("Flurry: page view");
    public void logEvent(string eventName) => Console.WriteLine("Flurry: event " + eventName);
    public void logEvent(string eventName, Dictionary<string, string> parameters) =>
        Console.WriteLine("Flurry: event " + eventName + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
    public void onEndSession() => Console.WriteLine("Flurry: session ended");
}
