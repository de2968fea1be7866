// Stand-in for the analytics SDK's Flurry class (the service is not reached from here): each event
// is written to the log through Debug.Log and nothing is sent.
using UnityEngine;

namespace Analytics
{
    public class Flurry
    {
        static readonly Flurry instance = new Flurry();

        public static Flurry Instance
        {
            get { return instance; }
        }

        public void LogEvent(string eventName)
        {
            Debug.Log("Flurry event: " + eventName);
        }
    }
}
