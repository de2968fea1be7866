/*
 * Makes this object follow the cursor, with drag handling, and destroys it when the mouse is
 * released over it.
 */
using UnityEngine;

public class TouchSparkle : MonoBehaviour 
{
  Vector3 offset;

  void Update () 
  {
    Vector3 screenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
    Vector3 curPosition = Camera.main.ScreenToWorldPoint(screenPoint);
    Debug.Log(curPosition);
    // Each frame this moves the object to the cursor, projected at screen depth 0.
    transform.position = curPosition;
  }

  void OnMouseDown() 
  {
    // This stores the gap between the object and the cursor so the drag keeps that gap.
    offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y) );
  }

  void OnMouseDrag() 
  {
    Vector2 screenPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    // Assigning to a Vector2 drops z, so the new position has z 0.
    Vector2 curPosition = Camera.main.ScreenToWorldPoint(screenPoint) + offset;
    transform.position = curPosition;
  }

  void OnMouseUp()
  {
    Debug.Log("Up");

    // Releasing the mouse removes the object entirely.
    Destroy(gameObject);
  }
}
