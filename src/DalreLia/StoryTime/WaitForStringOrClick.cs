/*
 * A trigger that completes when the last string passed to ActivateTrigger equals stringToWaitFor,
 * or on a check made in a frame where the left mouse button is released.
 */
using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class WaitForStringOrClick : StoryTimeTrigger
    {
        public string stringToWaitFor;
        private string triggerString;

        public WaitForStringOrClick()
        {

        }

        public override void ActivateTrigger(object aObject)
        {
            // A null argument is ignored and keeps the previous string; a non-string argument
            // throws on the cast.
            if (aObject != null)
            {
                triggerString = (string)aObject;
            }
        }

        public override bool CheckConditions()
        {
            if (triggerString == stringToWaitFor)
            {
                return true;
            }
            if (Input.GetMouseButtonUp(0))
            {
                return true;
            }
            return false;
        }

        public override void ResetConditions()
        {
            triggerString = string.Empty;
        }
    }
}
