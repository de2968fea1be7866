/*
 * Handles taps on the 3D scene. On the frame the left mouse button goes down, it casts a ray from
 * the main camera through the cursor and plays the animation of any ClickableActor it hits.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
  public static PlayerInput instance;

  private bool isTouching;

  /// <summary>
  /// While this is true, scene clicks never reach actors.
  /// </summary>
  private bool buttonClicked;
  public bool ButtonClicked
  {
    get { return buttonClicked; }
    set { buttonClicked = value; }
  }

  void Awake()
  {
    // The single static instance is the last PlayerInput to run Awake.
    instance = this;
  }

  void Update ()
  {
    if (Input.GetMouseButtonDown(0))
    {
      Debug.Log("firing ray");
      RaycastHit hit;
      Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

      // The raycast runs first. The click only counts when something is hit, buttonClicked is
      // false and GameController's intro is complete.
      if (Physics.Raycast(ray, out hit) && !buttonClicked && GameController.instance.IntroComplete == true)
      {
        Debug.Log("we made it this far.");
        ClickableActor actor = hit.collider.gameObject.GetComponent<ClickableActor>();

        if (actor != null)
        {
          Debug.Log("Play anim");
          actor.PlayAnimation();
        }

        else { Debug.Log("NO CLICKABLE ACTOR"); }
      }
    }
  }
}
