using UnityEngine;

/// <summary>
/// The camera tracking mode (gyro or the turn buttons), the turn buttons and the touch sparkle.
/// </summary>
public class TrackingController : MonoBehaviour
{
    public static TrackingController instance;

    public static bool IsGyroEnabled;

    public bool IsMagnetizing;

    public GameObject buttonLeft;
    public GameObject buttonRight;

    public ParticleSystem TouchSparkle;

    void Awake()
    {
        instance = this;
    }
}
