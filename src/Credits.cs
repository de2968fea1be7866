using UnityEngine;

/// <summary>
/// The credits screen that Settings.StartCredits opens.
/// </summary>
public class Credits : MonoBehaviour
{
    public void EndCredits()
    {
        gameObject.SetActive(false);
    }
}
