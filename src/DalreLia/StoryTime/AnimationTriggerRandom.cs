/*
 * Sequence action that fires one of three animator triggers on the referenced animator, each with
 * equal odds; if the animator is missing, it does nothing.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class AnimationTriggerRandom : StoryTimeAction {
	public StoryTimeAnimator aController;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{		
		Animator lController = aController.GetData();
				
		if (lController == null)
			return;
			
		// The int overload excludes its upper bound, so 0, 1 or 2 comes out.
		int lRand = Random.Range(0, 3);
		
		if(lRand == 0)
		{
			lController.SetTrigger("Wiggles");
		}
		else if(lRand == 1)
		{
			lController.SetTrigger("Bounce");
		}
		else
		{
			lController.SetTrigger("WiggleBounce");
		}
	}
}

}
