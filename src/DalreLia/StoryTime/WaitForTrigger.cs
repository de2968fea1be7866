using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    /// <summary>
    /// Stays complete once activated until the sequence resets it. The argument is ignored.
    /// </summary>
    public class WaitForTrigger : StoryTimeTrigger
    {
        bool goodToGo = false;

        //Activates the trigger itself
        public override void ActivateTrigger(object aObject)
        {
            goodToGo = true;
        }

        //returns true when the trigger is activated
        public override bool CheckConditions()
        {
            return goodToGo;
        }

        public override void ResetConditions()
        {
            goodToGo = false;
        }
    }
}
