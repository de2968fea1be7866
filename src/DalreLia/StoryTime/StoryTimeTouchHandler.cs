/*
 * Turns touches into press, enter, exit and release calls on StoryTimeInteractable components, and
 * keeps one instance alive across scene loads. Each frame that canInteract is set, it first sends
 * MouseUpAction for fingers that have lifted and drops their records. It then raycasts every
 * current touch: with 2D physics when the main camera is orthographic, and with 3D physics
 * otherwise. On a finger's first frame the hit target gets MouseDownAction; after that, moving
 * between targets gives MouseExitAction and MouseEnterAction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DalreLia.StoryTime
{
	public class StoryTimeTouchHandler : MonoBehaviour
	{
		/// <summary>
		/// One record per finger; the list is created only by the instance that survives Start.
		/// </summary>
		private List<TouchData> allTouchData;

		private class TouchData
		{
			/// <summary>
			/// Finger id from Unity's touch data.
			/// </summary>
			public int fingerID;
			/// <summary>
			/// Target under this finger now; it is null while the finger is over nothing
			/// interactable.
			/// </summary>
			public StoryTimeInteractable currentInteractable;
			/// <summary>
			/// Set until the finger's first frame has been processed; only that frame can send a
			/// press.
			/// </summary>
			public bool firstTouch;
			/// <summary>
			/// Last seen position. MouseUpAction uses it because a lifted finger no longer has a
			/// touch to read.
			/// </summary>
			public Vector2 tempPosition;
		}

		private void Start()
		{
			StoryTimeTouchHandler[] handlers = FindObjectsOfType<StoryTimeTouchHandler>();
			// A handler already exists, so this copy removes itself and fingers are not routed
			// twice. It is disabled too, as Destroy waits for the end of the frame.
			if (handlers.Length > 1)
			{
				enabled = false;
				Destroy(gameObject);
			}
			else
			{
				allTouchData = new List<TouchData>();
				DontDestroyOnLoad(gameObject);
			}
		}

		private void Update()
		{
			// While interaction is off, the records are frozen. A finger that lifts meanwhile is
			// released on the first frame after interaction returns.
			if(!StoryTimeInteractable.canInteract)
			{
				return;
			}

			int lTouchCount = Input.touchCount;
			Touch[] lTouches = Input.touches;

			for (int i = 0; i < allTouchData.Count; i++)
			{
				bool targetFound = false;
				for (int k = 0; k < lTouchCount; k++)
				{
					if (lTouches[k].fingerId == allTouchData[i].fingerID)
					{
						targetFound = true;
						allTouchData[i].tempPosition = lTouches[k].position;
						break;
					}
				}

				if(!targetFound)
				{
					// A release goes only to the target the finger is still over; a finger that
					// slid off a target earlier sends no release.
					if(allTouchData[i].currentInteractable != null)
					{
						allTouchData[i].currentInteractable.MouseUpAction(allTouchData[i].tempPosition);
					}
					// Removing a record shifts the later ones down by one, so i steps back.
					allTouchData.RemoveAt(i);
					i--;
				}
			}

			for (int j = 0; j < lTouchCount; j++)
			{
				// A finger with no record is new this frame and gets a record marked as its first
				// touch.
				TouchData tempTouchData = allTouchData.Find(x => x.fingerID == lTouches[j].fingerId);
				if (tempTouchData == null)
				{
					tempTouchData = new TouchData();
					tempTouchData.fingerID = lTouches[j].fingerId;
					tempTouchData.firstTouch = true;
					allTouchData.Add(tempTouchData);
				}

				if (Camera.main.orthographic)
				{
					Ray lRay = Camera.main.ScreenPointToRay(lTouches[j].position);
					RaycastHit2D lHit2D = Physics2D.Raycast(lRay.origin, lRay.direction);
					if (lHit2D.collider != null)
					{
						// The press goes to whatever interactable lies under the finger. If the
						// hit collider has none, the target stays null, and a later slide onto an
						// interactable gives only MouseEnterAction.
						if (tempTouchData.firstTouch)
						{
							tempTouchData.currentInteractable = lHit2D.collider.gameObject.GetComponent<StoryTimeInteractable>();
							if (tempTouchData.currentInteractable != null)
							{
								tempTouchData.currentInteractable.MouseDownAction(lTouches[j].position);
							}
						}
						else if (tempTouchData.currentInteractable == null)
						{
							StoryTimeInteractable lHitInteractable = lHit2D.collider.gameObject.GetComponent<StoryTimeInteractable>();
							if (lHitInteractable != null)
							{
								tempTouchData.currentInteractable = lHitInteractable;
								tempTouchData.currentInteractable.MouseEnterAction(lTouches[j].position);
							}
						}
						else
						{
							StoryTimeInteractable lHitInteractable = lHit2D.collider.gameObject.GetComponent<StoryTimeInteractable>();
							// Sliding from one target to another sends an exit to the old one. The
							// enter is skipped when the newly hit object has no interactable.
							if (lHitInteractable != tempTouchData.currentInteractable)
							{
								// This exit leaves aInteractChange false, so StoryTimeDraggable's
								// override ignores it and the drag continues.
								tempTouchData.currentInteractable.MouseExitAction(lTouches[j].position);
								tempTouchData.currentInteractable = lHitInteractable;
								if (tempTouchData.currentInteractable != null)
								{
									tempTouchData.currentInteractable.MouseEnterAction(lTouches[j].position);
								}
							}
						}
					}
					else if (tempTouchData.currentInteractable != null)
					{
						// With nothing hit, the finger leaves its target.
						tempTouchData.currentInteractable.MouseExitAction(lTouches[j].position);
						tempTouchData.currentInteractable = null;
					}
					// Cleared even after a miss, so a press in empty space never later becomes a
					// MouseDownAction.
					tempTouchData.firstTouch = false;
				}
				else
				{
					// Same routing as the 2D branch, but only objects with 3D colliders can be hit
					// here.
					Ray lRay = Camera.main.ScreenPointToRay(lTouches[j].position);
					RaycastHit lHit;
					if (Physics.Raycast(lRay, out lHit))
					{
						if (tempTouchData.firstTouch)
						{
							tempTouchData.currentInteractable = lHit.collider.gameObject.GetComponent<StoryTimeInteractable>();
							if (tempTouchData.currentInteractable != null)
							{
								tempTouchData.currentInteractable.MouseDownAction(lTouches[j].position);
							}
						}
						else if (tempTouchData.currentInteractable == null)
						{
							StoryTimeInteractable lHitInteractable = lHit.collider.gameObject.GetComponent<StoryTimeInteractable>();
							if (lHitInteractable != null)
							{
								tempTouchData.currentInteractable = lHitInteractable;
								tempTouchData.currentInteractable.MouseEnterAction(lTouches[j].position);
							}
						}
						else
						{
							StoryTimeInteractable lHitInteractable = lHit.collider.gameObject.GetComponent<StoryTimeInteractable>();
							if (lHitInteractable != tempTouchData.currentInteractable)
							{
								tempTouchData.currentInteractable.MouseExitAction(lTouches[j].position);
								tempTouchData.currentInteractable = lHitInteractable;
								if (tempTouchData.currentInteractable != null)
								{
									tempTouchData.currentInteractable.MouseEnterAction(lTouches[j].position);
								}
							}
						}
					}
					else if (tempTouchData.currentInteractable != null)
					{
						tempTouchData.currentInteractable.MouseExitAction(lTouches[j].position);
						tempTouchData.currentInteractable = null;
					}
					tempTouchData.firstTouch = false;
				}
			}
		}
	}
}
