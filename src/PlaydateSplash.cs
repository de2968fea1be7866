/*
 * On a left click on its collider, while enableCheck is set, this shows aObb and hides its own
 * object.
 */
using UnityEngine;

public class PlaydateSplash : MonoBehaviour 
{
    public GameObject aObb;

    public bool enableCheck;

	// Use this for initialization
	void Start () 
    {
	
	}

    void OnMouseDown()
    {
        // OnMouseDown already means a press on this collider, and both conditions must also hold.
        if (Input.GetMouseButtonDown(0) && enableCheck ==true)
        {
            AndroidObbCheck();
        }
    }

    public void AndroidObbCheck ()
    {
        aObb.SetActive(true);
        gameObject.SetActive(false);
    }
}
