/*
 * A story action that simulates releasing the mouse on the resolved interactable object.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class ForceMouseUp : StoryTimeAction
  {
    public StoryTimeInteractableObject target;
    /// <summary>
    /// This defaults to the zero vector, so MouseUpAction receives the origin unless a position is
    /// set.
    /// </summary>
    public Vector3 mousePosition = Vector3.zero;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      target.GetData().MouseUpAction(mousePosition);
    }
  }
}
