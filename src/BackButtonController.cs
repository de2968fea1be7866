using UnityEngine;
using DalreLia.StoryTime;
using UnityEngine.SceneManagement;

public class BackButtonController : MonoBehaviour
{
    public bool exitGame;                                               // Are we in the main menu and this will exit the game?
    public bool isInPage;                                               // Are we not in the main menu and this is true to go back to the main menu?

    public GameObject ageGateObject;                                    // Reference to the age gate screen
    public GameObject settingsObject;                                   // Reference to the settings screen
    public GameObject privacyObject;                                    // Reference to the privacy screen
    public GameObject feedbackObject;                                   // Reference to the feedback screen
    public GameObject creditsObject;                                    // Reference to the credits screen
    public GameObject tutorialObject;                                   // Reference to the tutorial screen
    public PageNavigationButton pScript;

    private bool navOpen;

    /// <summary>
    /// Escape closes the topmost overlay first: the age gate, then settings; only when neither is
    /// open does it navigate.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // If the age gate is active, disable it
            if (ageGateObject != null && ageGateObject.activeSelf)
            {
                ageGateObject.GetComponent<AgeGate>().Deactivate();
                return;
            }
            // Or if the settings object is open, close it
            else if (settingsObject != null && settingsObject.activeSelf)
            {
                // privacyObject, feedbackObject, tutorialObject and creditsObject are not
                // null-checked here, so all must be assigned whenever settingsObject is.
                settingsObject.SetActive(false);
                privacyObject.SetActive(false);
                feedbackObject.SetActive(false);
                if (tutorialObject.activeSelf)
                {
                    tutorialObject.SetActive(false);
                }
                if (creditsObject.activeSelf)
                {
                    // Credits are ended through their own component rather than deactivated
                    // directly.
                    creditsObject.GetComponent<Credits>().EndCredits();
                }
                return;
            }

            else if (PageNavigationButton.isNavOpen == true)
            {
                // The music, effects and voice channels are stopped so they don't carry into the
                // title scene.
                StoryTimeSoundManager.GetInstance().StopSoundEffect("mus");
                StoryTimeSoundManager.GetInstance().StopSoundEffect("sfx");
                StoryTimeSoundManager.GetInstance().StopSoundEffect("vo");

                SceneManager.LoadScene("Title");
            }
            // Or if the back button is pressed in a page
            if (isInPage == true)
            {
                // If the tutorial panel is running in the menu, turn it off
                if (tutorialObject != null)
                {
                    if (tutorialObject.activeSelf)
                        tutorialObject.SetActive(false);
                }
                pScript.OpenNavigation();
            }

            // Or if the back button is pressed in the title scene and exit game is enabled, exit the game
            else if (exitGame)
            {
                Debug.Log("Leaving App");
                Application.Quit();
            }
        }
    }
}
