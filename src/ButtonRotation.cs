using UnityEngine;
using DalreLia.StoryTime;
using UnityEngine.EventSystems;

public class ButtonRotation : MonoBehaviour
{

    /// <summary>
    /// Degrees per frame, not scaled by Time.deltaTime, so turn speed follows the frame rate.
    /// </summary>
    public float buttonPressedRotation;                                         // What rotation to move the camera by when the button is pressed
    private bool buttonLeftPressed;                                             // Is the left button being pressed
    private bool buttonRightPressed;                                            // is the right button being pressed

    // Update is called once per frame
    void Update()
    {
        // Rotate the camera if one of the buttons is being pressed
        if (buttonLeftPressed)
        {
            transform.Rotate(0f, -buttonPressedRotation, 0f);
        }
        // If both buttons are held, the two turns cancel out.
        if (buttonRightPressed)
        {
            transform.Rotate(0f, buttonPressedRotation, 0f);
        }
    }

    // Called when the left button has been pressed
    public void OnPointerDownLeftButton()
    {
        buttonLeftPressed = true;
        // Marks the press as button input for PlayerInput; releasing either button clears the
        // mark.
        PlayerInput.instance.ButtonClicked = true;
    }

    // Called when the left button is released
    public void OnPointerUpLeftButton()
    {
        buttonLeftPressed = false;
        PlayerInput.instance.ButtonClicked = false;
    }

    // Called when the right button has been pressed
    public void OnPointerDownRightButton()
    {
        buttonRightPressed = true;
        PlayerInput.instance.ButtonClicked = true;
    }

    // Called when the right button is released
    public void OnPointerUpRightButton()
    {
        buttonRightPressed = false;
        PlayerInput.instance.ButtonClicked = false;
    }
}
