/*
 * Action that enables or disables one component, found by type name, on the referenced object; a
 * missing object is skipped silently.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
public class ToggleComponent : StoryTimeAction {
	
	public StoryTimeGameObject targetGameObject;
	public string componentName;
	public bool value;
	
	public override void DoEnable (StoryTimeSequence aParentSequence)
	{
		GameObject lTargetObject = targetGameObject.GetData();
		
		if (lTargetObject != null) {
			// GetComponent by name returns the first match, or null if there is none, and null
			// falls through to the warning branch.
			Component lSearchedComponent = lTargetObject.GetComponent(componentName);
			
			// Collider and Renderer are handled on their own because they do not derive from
			// Behaviour, yet have an enabled flag.
			if (lSearchedComponent is Collider) {
				Collider lCollider = (Collider)lSearchedComponent;
				lCollider.enabled = value;
			}
			else if (lSearchedComponent is Renderer) {
				Renderer lRenderer = (Renderer)lSearchedComponent;
				lRenderer.enabled = value;
			}
			else {
				// This covers scripts and other Behaviour types; components with no enabled flag,
				// such as Transform, log a warning.
				Behaviour lBehaviour = lSearchedComponent as Behaviour;
				
				if (lBehaviour != null) {
					lBehaviour.enabled = value;
				}
				else {
					Debug.LogWarning(componentName + " is not a behaviour and cannot be enabled or disabled");
				}
			}
		}
	}
}

}
