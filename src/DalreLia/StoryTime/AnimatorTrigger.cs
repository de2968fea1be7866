/*
 * A story action that fires a named trigger on the Animator resolved from targetAnimator when the
 * action is enabled.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class AnimatorTrigger : StoryTimeAction
  {
    public StoryTimeAnimator targetAnimator;
    public string triggerName;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      Animator animator = targetAnimator.GetData();

      // If no Animator resolves, the action does nothing, so a missing target is skipped silently.
      if (animator == null)
      {
        return;
      }

      animator.SetTrigger(triggerName);
    }
  }
}
