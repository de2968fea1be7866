/*
 * Action that passes its flag to the game controller singleton's intro toggle.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class ToggleIntro : StoryTimeAction {

	public bool value = false;

	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		GameController.instance.ToggleIntro(value);
	}

}
}
