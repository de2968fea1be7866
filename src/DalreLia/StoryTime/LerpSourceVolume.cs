/*
 * A story action that fades an AudioSource's volume to finalValue over fadeTime seconds. It uses a
 * per-frame coroutine on the parent sequence.
 */
using System.Collections;
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class LerpSourceVolume : StoryTimeAction
  {
    public StoryTimeAudioSource source;
    public float fadeTime;
    public float finalValue;

    private float startValue;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      // The starting point is the source's volume at the moment the action fires.
      startValue = source.GetData().volume;
      aParentSequence.StartCoroutine(LerpVolume());
    }

    private IEnumerator LerpVolume()
    {
      float elapsedTime = 0f;

      while (elapsedTime <= fadeTime)
      {
        float transitionTime = elapsedTime / fadeTime;
        float currentTransitionValue = Mathf.Lerp(startValue, finalValue, transitionTime);
        // The source is resolved again on every frame rather than cached.
        source.GetData().volume = currentTransitionValue;

        elapsedTime += Time.deltaTime;
        yield return null;
      }

      // This sets the exact final volume, because the last step inside the loop may stop below t =
      // 1.
      source.GetData().volume = finalValue;
    }
  }
}
