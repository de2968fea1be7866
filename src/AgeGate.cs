using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Analytics;

/// <summary>
/// Parental block: a four-digit birth year must be entered, and passing then opens settings, runs a
/// caller action or opens the store page.
/// </summary>
public class AgeGate : MonoBehaviour
{
	public Text inputYear;

	// The age a player has to have reached (the entered year must be at least this many years back).
	const int PASSING_AGE = 13;

	// Years before this one don't pass.
	const int CUTOFF_YEAR = 1800;

	// How long it takes to verify the age
	public float verifyDelay;

    //This gets activated by parent class if it is a button on settings page or on moreapps page
    public bool isMoreApps;
    public bool isSettings = true;
    public Settings settings;
    public MoreApps moreapps;
    

	// Cached Actions for callbacks
    private System.Action passAction, failAction, closeAction;

	// The current year
	private int currentYear;

	// Whether or not we're in the process of verifying a kid's age (so they can't bypass the pause!)
	private bool isCheckingAge;

	// If we're viewing this page from the options button
	private bool isOptionsButton;

	// Called when enabled.
	void OnEnable() 
	{
		// Reset the text in the input.
		inputYear.text = string.Empty;

		// Get the current year.
		currentYear = System.DateTime.Now.Year;
	}

    void OnLevelWasLoaded()
    {
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Activating opens the age gate, a.k.a. the parental block.
	/// </summary>
	public void Activate (System.Action aPassAction = null, System.Action aFailAction = null, System.Action aCloseAction = null) 
	{
		// Setup our callbacks for various situations.
		passAction = aPassAction;
		failAction = aFailAction;
		closeAction = aCloseAction;

		// Reset some things.
		isCheckingAge = false;
		inputYear.text = string.Empty;
		currentYear = System.DateTime.Now.Year;

		// Display it.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Callback for when a number is added to the age gate.
	/// </summary>
	/// <param name="aNumber">A number.</param>
	public void AppendNumber (string aNumber) 
	{
		// We can only input 4 numbers...
		if (!isCheckingAge && inputYear.text.Length < 4)
		{
			// A four digit number, please!
			inputYear.text += aNumber;
		}
	}

	/// <summary>
	/// Checks the age, so kids with this number can continue.
	/// </summary>
	IEnumerator CheckAge () 
	{
		// Block input
		isCheckingAge = true;

		// Add a delay before actually checking
		yield return new WaitForSeconds(verifyDelay);

		// Get the current age
		int inputYearValue = int.Parse(inputYear.text);

		// Disable age gate.
		Deactivate();

		// Is this input a valid age to play the game?
		if (inputYearValue <= (currentYear - PASSING_AGE) && inputYearValue >= CUTOFF_YEAR) 
		{
            // Every pass outcome, including the analytics event, runs only when settings is
            // assigned.
            if (settings != null)
            {
                // isSettings defaults to true, so isMoreApps and the store links are reached only
                // when it is cleared.
                if (isSettings)
                {
                    settings.Open();
                }

                else if (isMoreApps)
                {
                    if (passAction != null) passAction();
                }
                    
                else if (Platform.IsAmazon)
                    Application.OpenURL("http://www.kidsapps-store.example/moreapps/amazon.html");
                else
                    Application.OpenURL("http://www.kidsapps-store.example/moreapps/google.html");                

                Flurry.Instance.LogEvent("Age gate passed");
                
            }
		} 
		// Or did they mis-enter their age and actually have to be years younger than 13?
		else 
		{
			if (failAction != null) failAction();
		}
		// Callers can use callbacks to do specific actions, so just display the proper dialogue and get out.
		isCheckingAge = false;
	}

	/// <summary>
	/// Disables the age gate.
	/// </summary>
	public void Deactivate () 
	{
		inputYear.text = string.Empty;
		if (isOptionsButton)
			isOptionsButton = false;
		if (closeAction != null) closeAction();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called from the web check button.
	/// </summary>
	public void ActivateAgeCheck () 
	{
		// If there's at least 1 number, why not run through the age check?
		if (inputYear.text != string.Empty) 
		{
			StartCoroutine(CheckAge());
		}

		// Looks like we didn't have at least 1 character.  Ignore! They'll have to enter in a # to continue.
	}

	public void SetIsOptions () 
	{
		isOptionsButton = true;
	}
}
