using UnityEngine;

/// <summary>
/// Splash-screen hooks, presumably called from animation events or buttons.
/// </summary>
public class SplashScreen : MonoBehaviour 
{
    public Animator playdateAnim;
    public GameObject aObb;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void PlaydateStart ()
    {
        playdateAnim.SetTrigger("Intro");
    }

    /// <summary>
    /// Shows the object assigned to aObb.
    /// </summary>
    public void AndroidObbCheck ()
    {
        aObb.SetActive(true);
    }
}
