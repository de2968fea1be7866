/*
 * Action that sets the tracking controller singleton's magnetizing flag to its value.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class ToggleMagnetization : StoryTimeAction {
	
	public bool value = false;

	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		TrackingController.instance.IsMagnetizing = value;
	}
}
}
