using UnityEngine;

namespace DalreLia.StoryTime
{
	public class StoryTimeTriggerOnShake : MonoBehaviour
	{
        public string trigger;
        private StoryTimeActor actor;

        void Start()
        {
            actor = gameObject.GetComponent<StoryTimeActor>();

            if (actor == null)
            {
                actor = gameObject.AddComponent<StoryTimeActor>();
            }
        }

        void Update()
        {
            // At rest, gravity alone gives about 1. This fires on every frame above 1.5, so one
            // shake can trigger several times.
            if (Input.acceleration.magnitude > 1.5f)
            {
                actor.TriggerString(trigger);
            }
        }
    }
}
