/*
 * A trigger that completes once the summed Time.deltaTime of its checks reaches secondsToWait, so
 * only frames on which it is checked count; with 0.25 s frames and secondsToWait 0.5, the second
 * check returns true.
 */
using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class WaitForSeconds : StoryTimeTrigger
    {
        public float secondsToWait;
        float elapsedTime = 0f;

        //Countsoff elapsed seconds, used to wait for set time
        public override bool CheckConditions()
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= secondsToWait)
            {
                return true;
            }
            return false;
        }

        public override void ResetConditions()
        {
            elapsedTime = 0f;
        }
    }
}
