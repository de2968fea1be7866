/*
 * A story action that looks up a component by its type name on a resolved GameObject and stores it
 * in runtimeObjects under key.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class GetComponent : StoryTimeAction
  {
    public StoryTimeGameObject targetGameObject;
    public string componentName;
    public string key;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      GameObject target = targetGameObject.GetData();

      if (target == null)
      {
        return;
      }

      // The string overload of GetComponent returns null when no component of that type is
      // present.
      Component component = target.GetComponent(componentName);

      // Nothing is stored when the component is missing or key is already taken, and the earlier
      // entry stays.
      if (component != null && !aParentSequence.runtimeObjects.ContainsKey(key))
      {
        aParentSequence.runtimeObjects.Add(key, component);
      }
    }
  }
}
