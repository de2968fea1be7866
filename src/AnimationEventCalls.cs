/*
 * Lets an animation event hide this object, hide another given object, or destroy this object.
 */
using UnityEngine;

public class AnimationEventCalls : MonoBehaviour {

    public void DeactivateSelf()
    {
        gameObject.SetActive(false);
    }

    public void DeactivateGameObject(GameObject aGa)
    {
        aGa.SetActive(false);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
