/*
 * Action that activates or deactivates the referenced object, logging a warning instead when the
 * reference resolves to nothing.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class ToggleGameObject : StoryTimeAction {
	
	public StoryTimeGameObject targetGameObject;
	public bool value;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		GameObject lTargetObject = targetGameObject.GetData();
		
		if (lTargetObject != null) {
			lTargetObject.SetActive(value);
		}
		else {
			Debug.LogWarning ("targetGameObject on ToggleGameObject event is null");
		}
	}
}

}
