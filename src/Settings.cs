/*
 * Provides settings-menu handlers that show their assigned canvases and open external pages. Each
 * canvas handler checks for null first, so any canvas left unassigned is skipped without error.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public GameObject ageGateCanvas;   
    public GameObject settingsCanvas;
    public GameObject giveFeedbackCanvas;
    public GameObject privacyPolicyCanvas;
    public GameObject creditsCanvas;

    public void OpenAgeGate ()
    {
        if (ageGateCanvas != null)
        {
            ageGateCanvas.SetActive(true);

            // Marking isSettings true tells the AgeGate that it was opened from settings.
            ageGateCanvas.GetComponent<AgeGate>().isSettings = true;
        }
    }

    public void OpenAgeGateMoreApps()
    {
        if (ageGateCanvas != null)
        {
            ageGateCanvas.SetActive(true);
            // This is the same as OpenAgeGate, except it marks the gate as not opened from
            // settings.
            ageGateCanvas.GetComponent<AgeGate>().isSettings = false;
        }
    }

    public void Open ()
    {
        if (settingsCanvas != null)
        {
            settingsCanvas.SetActive(true);
        }
    }

    public void Close()
    {
        if (settingsCanvas != null)
        {
            settingsCanvas.SetActive(false);
        }
    }

    public void KeepInTouch()
    {
        Application.OpenURL("http://www.studio.example/contact-us");
    }

    public void GiveFeedback()
    {
        if (giveFeedbackCanvas != null)
        {
            giveFeedbackCanvas.SetActive(true);
        }
    }


    public void MoreApps()
    {
        // The page opened depends on Platform.IsAmazon, with one page for Amazon and another for
        // Android.
        if(Platform.IsAmazon)
        {
            Application.OpenURL("http://www.studio.example/moreapps/amazon.html");
        }
        else
        {
            //android link
            Application.OpenURL("http://www.studio.example/moreapps/google.html");
        }
    }

    public void PrivacyPolicy()
    {
        // This only shows the canvas, and hiding it is left to the canvas itself.
        if (privacyPolicyCanvas != null)
        {
            privacyPolicyCanvas.SetActive(true);
        }
    }

    public void FaceBook()
    {
        Application.OpenURL("https://www.facebook.com/pages/Example-Studio/000000000000000");
    }

    public void StartCredits ()
    {
        if (creditsCanvas != null)
        {
            creditsCanvas.SetActive(true);
        }
    }
}
