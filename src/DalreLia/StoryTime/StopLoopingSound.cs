/*
 * Action that asks the shared sound manager to stop looping playback on a named channel.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class StopLoopingSound : StoryTimeAction {

	public string channel;

	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		StoryTimeSoundManager.GetInstance().StopLooping(channel);
	}

}
}
