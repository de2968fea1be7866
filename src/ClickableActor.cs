using UnityEngine;

/// <summary>
/// A 3D actor that plays an animation when PlayerInput sees it tapped.
/// </summary>
public class ClickableActor : MonoBehaviour
{
    public string triggerName;

    public void PlayAnimation()
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }
}
