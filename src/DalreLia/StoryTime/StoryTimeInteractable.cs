/*
 * Base class for touch targets: StoryTimeTouchHandler calls its virtual Mouse*Action methods,
 * which do nothing here. The static canInteract flag is shared by every instance. InteractCheck
 * notices when the flag goes from true to false and then calls MouseExitAction once, with
 * aInteractChange set.
 */
using UnityEngine;

namespace DalreLia.StoryTime
{
	public class StoryTimeInteractable : MonoBehaviour
	{
		/// <summary>
		/// Clearing this stops the router and makes each instance that runs InteractCheck send its
		/// exit.
		/// </summary>
		public static bool canInteract = true;

		private bool previousCanInteract = true;

		public virtual void MouseDownAction(Vector2 aPosition)
		{
			//Placeholder
		}

		public virtual void MouseUpAction(Vector2 aPosition)
		{
			//Placeholder
		}

		public virtual void MouseExitAction(Vector2 aPosition, bool aInteractChange = false)
		{
			//Placeholder
		}

		public virtual void MouseEnterAction(Vector2 aPosition)
		{
			//Placeholder
		}

		private void Update()
		{
			InteractCheck();
		}

		protected void InteractCheck()
		{
			if (previousCanInteract && !canInteract)
			{
				MouseExitAction(Input.mousePosition, true);
			}
			previousCanInteract = canInteract;
		}

	}
}
