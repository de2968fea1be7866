/*
 * A story action that fades a named sound-manager channel from its current volume to finalValue
 * over fadeTime seconds. The fade runs as a coroutine on the parent sequence, so DoEnable returns
 * at once and the fade then advances one step per frame.
 */
using System.Collections;
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class LerpSoundVolume : StoryTimeAction
  {
    public string channelName;
    public float fadeTime;
    public float finalValue;

    private float startValue;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      // The start volume is read when the action fires, so the fade begins from whatever level the
      // channel has at that moment.
      startValue = StoryTimeSoundManager.GetInstance().GetChannelVolume(channelName);
      aParentSequence.StartCoroutine(LerpVolume());
    }

    private IEnumerator LerpVolume()
    {
      float elapsedTime = 0f;

      while (elapsedTime <= fadeTime)
      {
        // For example, with fadeTime 2, a start of 1 and finalValue 0, elapsed 0.5 gives t = 0.25
        // and a volume of 0.75.
        float transitionTime = elapsedTime / fadeTime;
        float currentTransitionValue = Mathf.Lerp(startValue, finalValue, transitionTime);
        StoryTimeSoundManager.GetInstance().SetChannelVolume(channelName, currentTransitionValue);

        elapsedTime += Time.deltaTime;
        yield return null;
      }

      // The last loop step can land just short of t = 1, so the exact target is set once the loop
      // ends.
      StoryTimeSoundManager.GetInstance().SetChannelVolume(channelName, finalValue);
    }
  }
}
