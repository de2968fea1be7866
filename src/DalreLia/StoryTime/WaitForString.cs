using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class WaitForString : StoryTimeTrigger
    {
        public string stringToWaitFor;
        private string triggerString;

        //Waits for a trigger from any scene object
        public WaitForString()
        {

        }

        //This activates the trigger, and takes data sent
        public override void ActivateTrigger(object aObject)
        {
            if (aObject != null)
            {
                // A non-string argument throws on the cast. Null keeps the previous string.
                triggerString = (string)aObject;
            }
        }

        //Runs until trigger is activated
        public override bool CheckConditions()
        {
            // The match is exact and case-sensitive. The string is kept until reset, so once
            // matched it stays true.
            if (triggerString == stringToWaitFor)
            {
                return true;
            }
            return false;
        }

        //Resets boolean for restart
        public override void ResetConditions()
        {
            triggerString = string.Empty;
        }
    }
}
