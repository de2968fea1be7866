using UnityEngine;
using DalreLia.StoryTime;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GyroHandler : MonoBehaviour
{
  
    public float gyroDeadZone;                                                  //The range that needs to be moved before the camera will move in a direction
    public float gyroSensitivity;                                               //How fast the camera will move when gyro is active
    public Text gyroDeadZoneText;                                               //  Text object to show how deadzone is measured
    public Text gyroSensitivityText;                                            //  Text object to show how sensitivity is measured

    public Quaternion originalCameraRotation;
    // Use this for initialization
    void Awake()
    {
        Debug.Log(SystemInfo.supportsGyroscope);
        // Awake must run before Start, because Start reads Input.gyro.enabled on the first run.
        if (SystemInfo.supportsGyroscope)
        {
            Debug.Log("This device supports gyro");
            Input.gyro.enabled = true;
        }
        else
        {
            Input.gyro.enabled = false;
            // On devices without a gyroscope, the button for switching modes is hidden.
            var modeButton = GameObject.Find("Mode Button");
            if(modeButton != null)
            {
                modeButton.SetActive(false);
            }
        }
    }

    void Start()
    {       
        // gyroKey values: 0 means never saved (the GetInt default), 1 means buttons, 2 means gyro.
        // On the first run the mode follows the device, and later runs use the saved value.
        if(PlayerPrefs.GetInt(PlayerPrefKeys.gyroKey) == 0)
        {
            if(Input.gyro.enabled)
            {

                TrackingController.IsGyroEnabled = true;
                TrackingController.instance.buttonLeft.SetActive(false);
                TrackingController.instance.buttonRight.SetActive(false);
                PlayerPrefs.SetInt(PlayerPrefKeys.gyroKey, 2);
                Debug.Log("Gyro is enabled.");

            } else {
                TrackingController.IsGyroEnabled = false;
                TrackingController.instance.buttonLeft.SetActive(true);
                TrackingController.instance.buttonRight.SetActive(true);
                PlayerPrefs.SetInt(PlayerPrefKeys.gyroKey, 1);
                Debug.Log("Gyro is disabled. Enabled alternate tracking mode.");
            }
        } else if(PlayerPrefs.GetInt(PlayerPrefKeys.gyroKey) == 1)
        {
            TrackingController.IsGyroEnabled = false;
            TrackingController.instance.buttonLeft.SetActive(true);
            TrackingController.instance.buttonRight.SetActive(true);
            Debug.Log("Found save with gyro off");
        } else
        {
            TrackingController.IsGyroEnabled = true;
            TrackingController.instance.buttonLeft.SetActive(false);
            TrackingController.instance.buttonRight.SetActive(false);
            Debug.Log("Found save with gyro on.");
        }
 


		// Captured after the mode is chosen; RecenterGyro restores this rotation.
		originalCameraRotation = transform.rotation;
    }

    /// <summary>
    /// Only returns the gyros y rotation for now.  Can be changed to other gyro values per usage.
    /// </summary>
    /// 
    ///<returns>
    /// Returns the rotation of the gyroscopes y value.
    /// </returns>
    private float GetGyroRotationRate()
    {
        float gyroY = Input.gyro.rotationRate.y;// Recieve the gyroscopes y rotation rate value
        return gyroY;
    }

    // Update is called once per frame
    void Update()
    {
        RotateCamera();
        // While gyro mode is on and nothing is touched, the touch sparkle stops emitting.
        if(Input.touchCount == 0)
        {
            if(TrackingController.IsGyroEnabled)
            {
                ParticleSystem newStarBabiesSparkle = TrackingController.instance.TouchSparkle;
                ParticleSystem.EmissionModule starEmissionModule = newStarBabiesSparkle.emission;
                // Set rate to 0.  Can be set to other values by other scripts using the new particle system methods.

                starEmissionModule.rateOverTime = 0f;

            }
        }
    }

    private void RotateCamera()
    {
        // The dead zone is checked against the rate's magnitude, so tilting in either direction
        // must exceed it.
        float gyroY = Mathf.Abs(GetGyroRotationRate());
        // Check if the gyro is enabled.
        if (TrackingController.IsGyroEnabled == true && GameController.instance.IntroComplete == true)
        {
            if (gyroY >= gyroDeadZone)
            {
                // Rotate around the Y axis
                transform.Rotate(0, -GetGyroRotationRate() * gyroSensitivity * Time.deltaTime, 0);
            }
        }
    }

    public void RecenterGyro()
    {
        transform.rotation = originalCameraRotation;
    }

    #region UI Methods
    /// <summary>
    /// Each press changes the value by 0.1, and the label shows the new value.
    /// </summary>
    public void IncreaseDeadZone()
    {
        gyroDeadZone += .1f;
        gyroDeadZoneText.text = "Deadzone = " + gyroDeadZone;
    }

    public void IncreaseSensitivity()
    {
        gyroSensitivity += .1f;
        gyroSensitivityText.text = "Sensitivity = " + gyroSensitivity;
    }

    public void DecreaseDeadZone()
    {
        gyroDeadZone -= .1f;
        gyroDeadZoneText.text = "Deadzone = " + gyroDeadZone;
    }

    public void DecreaseSensitivity()
    {
        gyroSensitivity -= .1f;
        gyroSensitivityText.text = "Sensitivity = " + gyroSensitivity;
    }
    #endregion

}
