/*
 * Opens a scene-selection object, freezing game time and pausing all audio first, and later
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneSelection : MonoBehaviour 
{
    public GameObject sceneSelectionObj;

    private GameObject sObj;

    private bool sceneUP;

    public void PressSceneButton()
    {
        // A time scale of 0 stops time-scaled updates, and pausing the AudioListener silences all
        // non-ignoring sources.
        Time.timeScale = 0f;
        AudioListener.pause = true;

        OpenSceneSelection();
    }

    public void OpenSceneSelection()
    {
        //instantiate it into the screen
        sObj = Instantiate(sceneSelectionObj);     
    }

    public void CloseSceneSelection()
    {
		// This removes only the menu, and the pause set by PressSceneButton is not undone here.
		Destroy(sObj.gameObject);
        sObj = null;
    }
}
