/*
 * Base for branch events, whose Evaluate tells the sequence which event index to move to next.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class StoryTimeBranch : StoryTimeEvent
{
	[System.Serializable]
	public class BranchTo
	{
		public int value;
		public string label;

		[SerializeField]
		private string branchGuid;
		
		public BranchTo( int aValue, string aLabel )
		{
			value = aValue;
			label = aLabel;
		}

		public string GetGuid()
		{
			return branchGuid;
		}
	}
	
	[HideInInspector]
	public static BranchTo noBranch;
	
	static StoryTimeBranch()
	{
		// A value of -1 makes the sequence step to the following event rather than jump.
		noBranch = new BranchTo( -1, "Null" );
	}
	
	public StoryTimeBranch () : base(StoryTimeEvent.EventType.Branch) { }
	
	public virtual BranchTo Evaluate()
	{
		return noBranch;
	}
	
}

}
