/*
 * Action that replaces the referenced text object's text with a fixed string; if the object is
 * missing, it does nothing.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class SetTextUI : StoryTimeAction {
	public StoryTimeText text;
	public string value;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		if (text.GetData() == null)
			return;
		
		text.GetData().text = value;
	}
}

}
