/*
 * Forwards calls from inspector or animation events to the story dispatcher and sound manager
 * singletons; Trigger and TriggerID pass the fixed value NOTHING.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class StoryTimeActor : MonoBehaviour {
	public void Trigger () {
		StoryTimeDispatch.GetInstance().Trigger("NOTHING", false);
	}

	public void TriggerID ( string aIdentifier ) {
		StoryTimeDispatch.GetInstance().Trigger("NOTHING", aIdentifier);
	}

	public void TriggerString ( string aValue ) {
		StoryTimeDispatch.GetInstance().Trigger(aValue, false);
	}

	public void TriggerStringID ( string aValue, string aIdentifier ) {
		StoryTimeDispatch.GetInstance().Trigger(aValue, aIdentifier);
	}

	// Plays a sound effect on the given channel
	public void PlaySound( AnimationEvent aData )
	{
		// A missing object, or one that is not a clip, makes the call do nothing.
		AudioClip lClip = aData.objectReferenceParameter as AudioClip;
		
		if (lClip != null) {
			// Any nonzero int parameter loops, and the string parameter names the channel.
			bool lLoop = !( aData.intParameter == 0 );	
			StoryTimeSoundManager.GetInstance().PlaySound(lClip, aData.stringParameter, lLoop, aData.floatParameter);
		}
	}
	
	public void StopSoundEffect( string aChannel )
	{
		StoryTimeSoundManager.GetInstance().StopSoundEffect( aChannel );
	}

	public void DebugLog( string aLog )
	{
		Debug.Log( aLog );
	}
}
}
