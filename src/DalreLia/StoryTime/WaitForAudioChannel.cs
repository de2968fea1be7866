using UnityEngine;

namespace DalreLia.StoryTime
{
/// <summary>
/// Holds the sequence until the given clip's length has passed since the last reset.
/// </summary>
public class WaitForAudioChannel : StoryTimeTrigger {
	
	public StoryTimeAudioClip clipToWait = null;
	float elapsedTime = 0;
	float clipLength = 0;
	
	public override void ActivateTrigger (object aObject)
	{
		Debug.Log ("Do we even");
		if (clipToWait.GetData() == null) {
			Debug.Log("Found no " + clipLength);
			return;
		}
		
		// Timing starts from the last reset, not from this call.
		clipLength = clipToWait.GetData().length;
		Debug.Log("Waiting at length of " + clipLength);
	}
	
	public override bool CheckConditions ()
	{
		// The length is read here, so the wait holds from the first check without ActivateTrigger;
		// with no clip it stays 0 and the wait passes at once.
		if (clipToWait.GetData() != null)
			clipLength = clipToWait.GetData().length;
		elapsedTime += Time.deltaTime;
		
		if (elapsedTime >= clipLength)
			return true;
		
		return false;
	}
	
	public override void ResetConditions ()
	{
		elapsedTime = 0;
	}
}
}
