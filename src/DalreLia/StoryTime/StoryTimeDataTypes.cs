/*
 * Closed, serializable subclasses of the generic StoryTimeEvent.StoryTimeObject, one for each
 * component or asset type: GameObject, Animator, AudioClip, Camera, UI Text,
 * StoryTimeInteractable, AudioSource, Slider, BoxCollider2D and SpriteRenderer. None of them adds
 * members, so each one behaves exactly like its base with that type argument. Their only job is to
 * give each kind of reference a concrete class name that can be serialized.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreLia.StoryTime
{
	[System.Serializable]
	public class StoryTimeGameObject : StoryTimeEvent.StoryTimeObject<GameObject>
	{
	}

	[System.Serializable]
	public class StoryTimeAnimator : StoryTimeEvent.StoryTimeObject<Animator>
	{
	}

	[System.Serializable]
	public class StoryTimeAudioClip : StoryTimeEvent.StoryTimeObject<AudioClip>
	{
	}

	[System.Serializable]
	public class StoryTimeCamera : StoryTimeEvent.StoryTimeObject<Camera>
	{
	}

	[System.Serializable]
	public class StoryTimeText : StoryTimeEvent.StoryTimeObject<Text>
	{
	}

	[System.Serializable]
	public class StoryTimeInteractableObject : StoryTimeEvent.StoryTimeObject<StoryTimeInteractable>
	{
	}

	[System.Serializable]
	public class StoryTimeAudioSource : StoryTimeEvent.StoryTimeObject<AudioSource>
	{
	}

	[System.Serializable]
	public class StoryTimeSlider : StoryTimeEvent.StoryTimeObject<Slider>
	{
	}

	[System.Serializable]
	public class StoryTimeBoxCollider2D : StoryTimeEvent.StoryTimeObject<BoxCollider2D>
	{
	}

    [System.Serializable]
    public class StoryTimeSpriteRenderer : StoryTimeEvent.StoryTimeObject<SpriteRenderer>
    {
    }
}
