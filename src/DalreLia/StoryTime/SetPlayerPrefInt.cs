/*
 * A story action that writes an integer to PlayerPrefs under playerPrefKey.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class SetPlayerPrefInt : StoryTimeAction
  {
    public string playerPrefKey;
    public int value;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      PlayerPrefs.SetInt(playerPrefKey, value);
    }
  }
}
