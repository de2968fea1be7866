/*
 * Sequence action that sets a named animator bool to a fixed value; if the animator is missing,
 * the write is skipped.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class AnimatorBoolean : StoryTimeAction {
	
	public StoryTimeAnimator targetAnimator;
	public string booleanName;
	public bool value;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		Animator lAnimator = targetAnimator.GetData();
		
		if (lAnimator == null)
			return;
			
		lAnimator.SetBool(booleanName, value);
	}
}

}
