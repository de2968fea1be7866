/*
 * Action that asks the shared sound manager to stop the sound effect on a named channel.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class StopSound : StoryTimeAction {

	public string channel;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		StoryTimeSoundManager.GetInstance().StopSoundEffect(channel);
	}

}
}
