/*
 * A story action that clears a named trigger on the Animator resolved from targetAnimator. It
 * skips the step when no Animator is found.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
  public class ResetAnimatorTrigger : StoryTimeAction
  {
    public StoryTimeAnimator targetAnimator;
    public string triggerName;

    public override void DoEnable(StoryTimeSequence aParentSequence)
    {
      Animator animator = targetAnimator.GetData();

      if (animator == null)
      {
        return;
      }

      // This clears a trigger that was set but not yet used, so it will not fire a transition
      // later.
      animator.ResetTrigger(triggerName);
    }
  }
}
