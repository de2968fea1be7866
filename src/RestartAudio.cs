/*
 * A story action that rewinds the resolved AudioSource to the start and sets its volume. It does
 * nothing if no source resolves.
 */
using UnityEngine;
using DalreLia.StoryTime;

public class RestartAudio : StoryTimeAction
{
  public StoryTimeAudioSource targetSource;

  public float volume;

  public override void DoEnable(StoryTimeSequence aParentSequence)
  {
    if (targetSource.GetData() == null) { return; }

    // This only rewinds and sets volume, so it does not start playback itself.
    targetSource.GetData().time = 0;
    targetSource.GetData().volume = volume;
  }
}
