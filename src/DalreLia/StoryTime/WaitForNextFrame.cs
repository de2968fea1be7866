/*
 * A trigger that reports done from the second check after a reset: the first CheckConditions call
 * only arms it and returns false, and every later call returns true until ResetConditions clears
 * it.
 */
using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class WaitForNextFrame : StoryTimeTrigger
    {
        bool goodToGo = false;

        //Waits until one frame has passed
        public override bool CheckConditions()
        {
            if (!goodToGo)
            {
                goodToGo = true;
                return false;
            }
            else
            {
                return true;
            }
        }

        public override void ResetConditions()
        {
            goodToGo = false;
        }
    }
}
