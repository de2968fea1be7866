using UnityEngine;
using UnityEngine.SceneManagement;

// Script created for our Android builds.  On Amazon builds we go straight to the title scene,
// otherwise the splash logos are hidden and the OBB expansion file check object is shown.

public class AndroidObbChecker : MonoBehaviour
{
    public GameObject obb;
    public GameObject pdd;
    public GameObject ralrelia;
    
    // Use this for initialization
    void Start()
    {
        Debug.Log("We are in android mode. Continue...");
        // Amazon builds skip straight to the title scene; other builds hide the splash logos and
        // show the OBB check object.
        if (Platform.IsAmazon)
        {
            SceneManager.LoadScene("Title");
        }
        else
        {
            ralrelia.SetActive(false);
            pdd.SetActive(false);
            obb.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
