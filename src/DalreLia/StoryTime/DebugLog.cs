/*
 * A story action that writes message to the Unity console each time it is enabled.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class DebugLog : StoryTimeAction
  {
    public string message;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      Debug.Log(message);
    }
  }
}
