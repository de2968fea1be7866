/*
 * Branch that jumps to its target when the saved int under its key is nonzero; zero or an absent
 * key falls through.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class PlayerPrefsJump : StoryTimeBranch {

	public string PlayerPrefsKey;
	public StoryTimeBranch.BranchTo jumpTo;

	public override StoryTimeBranch.BranchTo Evaluate()
	{
		int lWasHit = PlayerPrefs.GetInt(PlayerPrefsKey);
		
		if (lWasHit == 0) {
			return noBranch;
		}
		return jumpTo;
	}
	
}
}
