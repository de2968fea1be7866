/*
 * Drives a pressed, released and left look for a clickable object by firing Animator triggers from
 * the four mouse callbacks of StoryTimeInteractable, and does nothing when no Animator is
 * assigned.
 */
using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class StoryTimeButton : StoryTimeInteractable
    {
        public Animator myAnimator;

        StoryTimeActor myActor;

        // Use this for initialization
        void Start()
        {
            // Reuses a StoryTimeActor already on the object and adds one only when none is found,
            // so there is one to use without adding a second.
            myActor = gameObject.GetComponent<StoryTimeActor>();
            if (myActor == null)
            {
                myActor = gameObject.AddComponent<StoryTimeActor>();
            }
        }

        public override void MouseDownAction(Vector2 aPosition)
        {
            if (myAnimator != null)
            {
                // Clearing queued ButtonUp and ButtonOut first keeps a trigger left from an
                // earlier release or exit from firing after this press.
                myAnimator.ResetTrigger("ButtonUp");
                myAnimator.ResetTrigger("ButtonOut");
                myAnimator.SetTrigger("ButtonDown");
            }
        }

        public override void MouseUpAction(Vector2 aPosition)
        {
            if (myAnimator != null)
            {
                myAnimator.SetTrigger("ButtonUp");
            }
        }

        public override void MouseExitAction(Vector2 aPosition, bool aInteractChange)
        {
            if (myAnimator != null)
            {
                myAnimator.SetTrigger("ButtonOut");
            }
        }

        public override void MouseEnterAction(Vector2 aPosition)
        {
            if (myAnimator != null)
            {
                myAnimator.ResetTrigger("ButtonOut");
            }
        }
    }
}
