/*
 * Lets other code hide this component's whole GameObject on demand.
 */
using UnityEngine;

public class CollisionDust : MonoBehaviour {

    public void Disable() {
        // Deactivation also hides child objects and stops this component's updates.
        gameObject.SetActive(false);
    }
}
