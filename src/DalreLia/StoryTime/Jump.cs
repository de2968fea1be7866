/*
 * Branch event that always sends the sequence to its configured target.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class Jump : StoryTimeBranch
{
	public StoryTimeBranch.BranchTo jumpTo;
	
	public override StoryTimeBranch.BranchTo Evaluate()
	{
		return jumpTo;
	}
}
}
