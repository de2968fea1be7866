/*
 * Presents a Finger as touch data: the same id, plus the finger's position with y measured from
 * the other edge of the screen.
 */
using UnityEngine;

public sealed class SimulatedTouch
{
    private Finger pairedFinger;

    public Vector3 position
    {
        get
        {
            Vector3 convertedPosition = pairedFinger.position;
            // For example, a screen height of 1080 and a finger y of 100 give 980.
            convertedPosition.y = Screen.height - convertedPosition.y;
            return convertedPosition;
        }
    }

    public int fingerId
    {
        get
        {
            return pairedFinger.fingerID;
        }
    }

}
