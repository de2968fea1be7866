/*
 * A story action that moves the resolved GameObject to a fixed world position.
 */
using UnityEngine;
using DalreLia.StoryTime;

public class SetPosition : StoryTimeAction
{
  public StoryTimeGameObject target;
  public Vector3 position;

  public override void DoEnable(StoryTimeSequence aParentSequence)
  {
    if (target.GetData() == null) { return; }

    // This sets the world-space position, not a local one.
    target.GetData().transform.position = position;
  }
}
