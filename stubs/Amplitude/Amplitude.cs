// Analytics stand-in (Amplitude): keeps each logged event with its properties and prints it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps and prints events; Amplitude's SDK sends them to its servers.
/// </summary>
public class Amplitude
{
    public static Amplitude Instance { get; } = new Amplitude();

    public readonly List<(string name, IDictionary<string, object> properties)> Events = new List<(string, IDictionary<string, object>)>();

    public void logEvent(string event_type) => logEvent(event_type, new Dictionary<string, object>());

    public void logEvent(string event_type, IDictionary<string, object> eventProperties)
    {
        Events.Add((event_type, eventProperties));
        Debug.Log($"Event: {event_type} {string.Join(", ", eventProperties.Select(p => $"{p.Key}={p.Value}"))}");
    }
}
