/*
 * Base for one-shot events: the sequence calls DoEnable once, then moves on.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class StoryTimeAction : StoryTimeEvent
{	
	public StoryTimeAction () : base(StoryTimeEvent.EventType.Action) { }
	
	public virtual void DoEnable (StoryTimeSequence aParentSequence)
	{
	}
}
}
