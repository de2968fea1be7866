using UnityEngine;

namespace DalreLia.StoryTime
{
	public class StoryTimeTriggerOnShake : MonoBehaviour
	{
        public string trigger;
        private StoryTimeActor actor;
        private bool shaking;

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
            // At rest, gravity alone gives about 1. This fires once as the reading rises above
            // 1.5, so one shake triggers once.
            if (Input.acceleration.magnitude > 1.5f)
            {
                if (!shaking)
                {
                    actor.TriggerString(trigger);
                }
                shaking = true;
            }
            else
            {
                shaking = false;
            }
        }
    }
}
