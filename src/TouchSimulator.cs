/*
 * Static access to an array of simulated touches, shaped like Input.touches and Input.touchCount,
 * plus cursor textures that are set on the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchSimulator : MonoBehaviour
{
	private static SimulatedTouch[] currentTouches;
	private static List<SimulatedTouch> currentTouchList;
	private static int touchID;

	public Texture cursorNormal;
	public Texture cursorHighlight;
	public Texture cursorHeld;

	public static SimulatedTouch[] touches
	{
		get { return currentTouches; }
	}

	public static int touchCount
	{
		// An array that is not yet set counts as zero touches.
		get { if (currentTouches == null) return 0; return currentTouches.Length; }
	}
}
