using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps whether the intro is complete and the accessors that registered at their Start; completing
/// the intro activates their sparkles.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public bool IntroComplete { get; private set; }

    public List<StorytimeAccessor> ActorList { get; private set; } = new List<StorytimeAccessor>();

    void Awake()
    {
        instance = this;
    }

    public void ToggleIntro(bool aValue)
    {
        bool lBecameComplete = aValue && !IntroComplete;
        IntroComplete = aValue;

        if (lBecameComplete)
        {
            foreach (StorytimeAccessor lAccessor in ActorList)
            {
                lAccessor.ActivateSparkles();
            }
        }
    }
}
