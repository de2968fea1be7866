using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    /// <summary>
    /// Base step condition. The default CheckConditions never completes, so subclasses override it.
    /// </summary>
    public class StoryTimeTrigger : StoryTimeEvent
    {
        public StoryTimeTrigger() : base(EventType.Trigger) { }

        //This activates the trigger, sending along vital data
        public virtual void ActivateTrigger(object aObject)
        { }

        //This is used to determine when the trigger actually completes
        public virtual bool CheckConditions()
        {
            return false;
        }

        //This resets all conditions should you wanted it active twice
        public virtual void ResetConditions()
        { }
    }
}
