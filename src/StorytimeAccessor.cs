/*
 * Registers itself with GameController's actor list on Start and can fire the "introComplete"
 * trigger on its StoryTimeController.
 */
using DalreLia.StoryTime;
using UnityEngine;
using UnityEngine.UI;
public class StorytimeAccessor : MonoBehaviour 
{
  public StoryTimeController targetController;
  
  public string triggerString;
  
  private void Start()
  {
    // This needs GameController.instance to exist by the time Start runs.
    GameController.instance.ActorList.Add(this);
  }
  
  public void ActivateSparkles()
  {
    // The trigger name is fixed here, and triggerString is not used.
    targetController.Trigger("introComplete");
  }
}
