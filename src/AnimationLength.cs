/*
 * Builds a lookup from animation clip name to clip length in seconds, taken from the Animator on
 * the same object. If there is no Animator, the table stays empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationLength : MonoBehaviour
{
  public Dictionary<string, float> timeTable;
    
  void Awake ()
  {
    timeTable = new Dictionary<string, float>();

    Animator animator = gameObject.GetComponent<Animator>();

    if(animator == null)
    {
      return; 
    }

    RuntimeAnimatorController ac = animator.runtimeAnimatorController;

    // Clips that share a name overwrite one another, so the last clip with that name sets the
    // length.
    for(int i = 0; i < ac.animationClips.Length; i++)
    {
      timeTable[ac.animationClips[i].name] = ac.animationClips[i].length;
    }
  }
}
