/*
 * Counts draggable objects dropped onto a target and, once numberNeeded have arrived, fires a
 * story trigger string through a StoryTimeActor on the same object. In Start it registers itself
 * with every listed draggable so they can call ReceiveObject. ReduceCount lowers the tally again,
 * and ResetAllDraggables sends each draggable back to its start.
 */
using UnityEngine;
using DalreLia.StoryTime;

namespace DalreLia.StoryTime
{
    public class StoryTimeDragReceiver : MonoBehaviour
    {
        public Animator targetAnimator;
        public string itemPlacedAnimation;
        public string storyTimeTrigger;
        public StoryTimeDraggable[] allDraggableObjects;
        public bool turnOffRemaining;
        public bool turnOffWhenFound;
        public int numberNeeded;

        /// <summary>
        /// Raised by one per ReceiveObject and lowered by ReduceCount, with no clamp in either
        /// direction.
        /// </summary>
        public int currentNumberOfObjects = 0;

        StoryTimeActor actor;

        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < allDraggableObjects.Length; ++i)
            {
                allDraggableObjects[i].SetReciever(this);
            }

            actor = gameObject.GetComponent<StoryTimeActor>();
            if (actor == null)
            {
                actor = gameObject.AddComponent<StoryTimeActor>();
            }
        }

        public void ReceiveObject(StoryTimeDraggable aCurrent)
        {
            ++currentNumberOfObjects;


            if (turnOffWhenFound)
            {
                // Only the dropped object's BoxCollider2D is switched off here, when it has one;
                // the rest wait for the threshold below.
                BoxCollider2D tempCollider = aCurrent.gameObject.GetComponent<BoxCollider2D>();
                if (tempCollider != null)
                {
                    tempCollider.enabled = false;
                }
            }

            if (targetAnimator != null)
            {
                targetAnimator.SetTrigger(itemPlacedAnimation);
            }

            // Each receive while the count is at or above numberNeeded fires the trigger again;
            // with numberNeeded 3, both the third and a fourth drop call TriggerString.
            if (currentNumberOfObjects >= numberNeeded)
            {
                if (turnOffRemaining)
                {
                    for (int i = 0; i < allDraggableObjects.Length; ++i)
                    {
                        BoxCollider2D tempCollider = allDraggableObjects[i].GetComponent<BoxCollider2D>();
                        if (tempCollider != null)
                        {
                            tempCollider.enabled = false;
                        }
                    }
                }

                actor.TriggerString(storyTimeTrigger);
            }
        }

        public void ReduceCount(int aAmount)
        {
            currentNumberOfObjects -= aAmount;
        }

        public void ResetAllDraggables()
        {
            for (int i = 0; i < allDraggableObjects.Length; ++i)
            {
                allDraggableObjects[i].ResetPosition();
            }
        }
    }
}
