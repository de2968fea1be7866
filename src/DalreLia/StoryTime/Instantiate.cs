/*
 * A story action that clones the blueprint GameObject and records the clone in the sequence's
 * runtimeObjects under key.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class Instantiate : StoryTimeAction
  {
    public StoryTimeGameObject blueprint;
    public string key;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      if (blueprint.GetData() == null)
      {
        return;
      }

      GameObject instance = Object.Instantiate(blueprint.GetData());

      // If key is already present, the clone still exists in the scene but is not recorded.
      if (instance != null && !aParentSequence.runtimeObjects.ContainsKey(key))
      {
        aParentSequence.runtimeObjects.Add(key, instance);
      }
    }
  }
}
