/*
 * When a finger lifts while on this object, sends the string aValue to the StoryTimeActor on the
 * same GameObject. Start adds an actor if none exists, so one is present for MouseUpAction.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
	public class StoryTimeTriggerOnClick : StoryTimeInteractable
	{
        private StoryTimeActor myActor;
        public string aValue;

        private void Start()
        {
            myActor = gameObject.GetComponent<StoryTimeActor>();

            if (myActor == null)
            {
                myActor = gameObject.AddComponent<StoryTimeActor>();
            }
        }

        public override void MouseUpAction(Vector2 aPosition)
        {
            myActor.TriggerString(aValue);
        }
    }
}
