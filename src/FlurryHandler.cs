using UnityEngine;
using Analytics;

/// <summary>
/// Passes a component's analytics events on to Flurry.
/// </summary>
public class FlurryHandler : MonoBehaviour
{
    public void FlurryLogEvent(string aEvent)
    {
        Flurry.Instance.LogEvent(aEvent);
    }
}
