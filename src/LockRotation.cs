/*
 * Resets world rotation after each frame's updates, keeping the object unrotated.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour
{	
	void LateUpdate ()
	{
			transform.rotation = Quaternion.identity;
	}
}
