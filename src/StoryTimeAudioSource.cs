/*
 * Serializable story reference that resolves to an AudioSource.
 */
using UnityEngine;
using DalreLia.StoryTime;

[System.Serializable]
public class StoryTimeAudioSource : DalreLia.StoryTime.StoryTimeEvent.StoryTimeObject<AudioSource> { }
