/*
 * A story action that finds a scene object by name and stores it in the sequence's runtimeObjects
 * under key, for later actions to use.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class FindGameObject : StoryTimeAction
  {
    public string gameObjectName;
    public string key;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      GameObject foundObject = GameObject.Find(gameObjectName);

      // An existing key keeps its first object, so a repeated run never replaces it.
      if (foundObject != null && !aParentSequence.runtimeObjects.ContainsKey(key))
      {
        aParentSequence.runtimeObjects.Add(key, foundObject);
      }
    }
  }
}
