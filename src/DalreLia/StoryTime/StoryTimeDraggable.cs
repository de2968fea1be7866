/*
 * Lets a 2D object be picked up by one or two fingers, moved, turned and pinch-scaled, then
 * dropped onto registered receivers. The touch router calls MouseDownAction for each finger that
 * lands on the object. That call records the finger id and calls SetupAnchors, which captures the
 * grip offset, the angle and the base scale. Update then tracks those finger ids each frame,
 * places the object relative to the midpoint of two anchor points, and calls DropObject once the
 * last tracked finger lifts. SetReciever must register receivers before TestCollision can report a
 * hit. Hits and misses set animator triggers and play sounds through StoryTimeSoundManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace DalreLia.StoryTime
{
	public class StoryTimeDraggable : StoryTimeInteractable
	{
        /// <summary>
        /// Volume passed to every PlaySound call here, for the pickup, hit and miss sounds alike.
        /// </summary>
        public float audioVolume = 1.0f;
        /// <summary>
        /// Gets the dragAnimation trigger on pickup and the hitAnimation or missAnimation trigger
        /// on drop; when it is null, all three triggers are skipped.
        /// </summary>
        public Animator targetAnimator;
        /// <summary>
        /// Trigger names set on targetAnimator. On pickup the missAnimation trigger is reset first,
        /// so a miss that is still pending does not fire after a new drag starts.
        /// </summary>
        public string dragAnimation;
        public string hitAnimation;
        public string missAnimation;

        /// <summary>
        /// Each sound that is left null is simply not played.
        /// </summary>
        public AudioClip pickupSound;
        public AudioClip hitSound;
        public AudioClip missSound;

        /// <summary>
        /// receiverDragAnimation is set on every registered receiver's animator at pickup;
        /// receiverMissAnimation is set only on receivers whose collider the object misses at drop.
        /// </summary>
        public string receiverDragAnimation;
        public string receiverMissAnimation;

        /// <summary>
        /// When true, a miss puts the object back at the position recorded in Start.
        /// </summary>
        public bool snapBackOnMiss = true;

        /// <summary>
        /// Limits for the x and y local scale during a pinch. While the object is flipped, x is
        /// clamped to the mirrored range, so the clamp does not undo the flip.
        /// </summary>
        public float scaleMax = 100f;
        public float scaleMin;

        /// <summary>
        /// When true, presses that land over an EventSystem UI element are ignored.
        /// </summary>
        public bool blockedByUI = false;

        /// <summary>
        /// Screen position of the last finger release, written by MouseUpAction.
        /// </summary>
        [HideInInspector] public Vector2 releasePosition;

        /// <summary>
        /// Stays null until the first SetReciever call, which creates this list and
        /// receiverColliders together.
        /// </summary>
        private List<StoryTimeDragReceiver> allRecievers;
        /// <summary>
        /// True from a press until DropObject; Update moves, turns and scales the object only while
        /// this is set.
        /// </summary>
        private bool pickedUp;
        /// <summary>
        /// Toggled by a quick single-finger double tap; records whether the x scale is currently
        /// negated.
        /// </summary>
        private bool flipped;
        /// <summary>
        /// Position captured in Start; snap-back on a miss and ResetPosition both return the object
        /// here.
        /// </summary>
        private Vector3 startingPosition;
        /// <summary>
        /// Vector from the object's position to the midpoint of the anchors. Update subtracts it so
        /// the object keeps its place under the fingers instead of jumping to centre on them.
        /// </summary>
        private Vector3 transformOffset;
        /// <summary>
        /// World point of the first tracked finger; anchorB holds the second finger, or equals
        /// anchorA when only one finger is tracked.
        /// </summary>
        private Vector3 anchorA;
        private BoxCollider2D myCollider;
        private List<ReceiverCollider> receiverColliders;
        /// <summary>
        /// z position at Start. Anchors and the object's position are kept at this z, apart from
        /// brief changes during collider tests.
        /// </summary>
        private float depth;
        /// <summary>
        /// Time.time of the previous press, compared against the 0.2 s double-tap window.
        /// </summary>
        private float timeSinceClick;
        private Vector3 anchorB;
        /// <summary>
        /// Scale and finger distance at the last two-finger setup; the pinch scale is initialScale
        /// times current distance over initialMagnitude.
        /// </summary>
        private Vector3 initialScale;
        /// <summary>
        /// Up direction that is rotated each frame toward the line running from anchorB to anchorA.
        /// </summary>
        private Vector3 tempUpVector;
        /// <summary>
        /// Signed angle, in degrees, from the object's up to the finger line at grip time. It is
        /// added back every frame so the object keeps its rotation relative to the fingers.
        /// </summary>
        private float angle;
        private float initialMagnitude;
        /// <summary>
        /// Ids of the fingers holding the object, in press order; only the first two act as
        /// anchors.
        /// </summary>
        private List<int> touchIds;
        /// <summary>
        /// Pairs a receiver's BoxCollider2D with that receiver. Receivers without such a collider
        /// are not in this list.
        /// </summary>
        private class ReceiverCollider
        {
            public BoxCollider2D collider;
            public StoryTimeDragReceiver pairedReceiver;
        }

        private void Start()
		{
            startingPosition = transform.position;
            myCollider = gameObject.GetComponent<BoxCollider2D>();
            depth = transform.position.z;

            // Anchors start at the object's position, so they are defined before any finger
            // arrives.
            anchorA = transform.position;
            anchorB = transform.position;
            touchIds = new List<int>();
        }

		private void Update()
		{
            // Runs first, so a drop caused by interaction being switched off clears touchIds
            // before they are compared with the current touches.
            InteractCheck();
            Touch[] touches = Input.touches;
            if (touches != null)
            {
                // The count is taken before lifted fingers are removed, so a change in the grip
                // can be detected afterwards.
                int count = touchIds.Count;

                //Test if any touches have lifted off the screen
                for (int i = 0; i < touchIds.Count; i++)
                {
                    bool stillTouching = false;
                    for (int j = 0; j < touches.Length; j++)
                    {
                        if (touchIds[i] == touches[j].fingerId)
                        {
                            stillTouching = true;
                            break;
                        }
                    }

                    if (!stillTouching)
                    {
                        // Removing an id shifts the later ids down by one, so i steps back to test
                        // the id that now sits at i.
                        touchIds.RemoveAt(i);
                        i--;
                    }
                }

                // When fingers have lifted and none remain, the object drops. When some remain,
                // the anchors are rebuilt from those fingers, so the offset, angle and scale base
                // match the new grip and the object does not jump.
                if (count != touchIds.Count)
                {
                    if (touchIds.Count <= 0)
                    {
                        DropObject();
                    }
                    else
                    {
                        SetupAnchors();
                    }
                }

                if (pickedUp)
                {
                    int i = 0;
                    // Any fingers beyond the first two ids are tracked only so their lifting can
                    // be noticed.
                    if (touchIds.Count >= 2)
                    {
                        for (i = 0; i < touches.Length; i++)
                        {
                            if (touches[i].fingerId == touchIds[0])
                            {
                                anchorA = Camera.main.ScreenToWorldPoint(touches[i].position);
                            }
                            else if (touches[i].fingerId == touchIds[1])
                            {
                                anchorB = Camera.main.ScreenToWorldPoint(touches[i].position);
                            }
                        }

                        // The z from ScreenToWorldPoint is replaced with depth, so the midpoint
                        // and distance are measured in the object's own plane.
                        anchorA.z = anchorB.z = depth;
                    }
                    else if (touchIds.Count == 1)
                    {
                        for (i = 0; i < touches.Length; i++)
                        {
                            if (touches[i].fingerId == touchIds[0])
                            {
                                anchorB = anchorA = Camera.main.ScreenToWorldPoint(touches[i].position);
                                break;
                            }
                        }

                        anchorA.z = anchorB.z = depth;
                    }

                    //Set position and rotation
                    transform.position = (anchorA + anchorB) / 2f - transformOffset;
                    // The Euler angles are kept so this frame's change in rotation can also be
                    // applied to transformOffset further down.
                    Vector3 originalEulers = transform.eulerAngles;
                    // A step limit of 4 radians is more than a half turn, so the up vector reaches
                    // the A-from-B direction in this one call; the magnitude step of 0 keeps its
                    // length.
                    tempUpVector = Vector3.RotateTowards(tempUpVector, Vector3.Normalize(anchorA - anchorB), 4f, 0f);
                    transform.up = tempUpVector;
                    // When B sits directly above A, the target up points straight down, and the y
                    // Euler angle is forced to 0 so the result stays a turn about z.
                    if (anchorB.x == anchorA.x && anchorB.y > anchorA.y)
                    {
                        Vector3 tempVec = transform.eulerAngles;
                        tempVec.y = 0;
                        transform.eulerAngles = tempVec;
                    }

                    // Re-applies the grip angle. For example, with angle 90 the object stays
                    // turned 90 degrees from the finger line however the fingers rotate.
                    transform.eulerAngles += Vector3.forward * angle;
                    // The offset is rotated by the same change as the object, so the gripped point
                    // stays at the same place on the object while it turns.
                    transformOffset = Quaternion.Euler(transform.eulerAngles - originalEulers) * transformOffset;
                    float currentMagnitude = Vector3.Magnitude(anchorA - anchorB);
                    // With one finger the anchors are equal and the distance is 0, so the object
                    // is not scaled. For example, fingers 2 units apart at setup that move to 3
                    // apart give 1.5 times initialScale before clamping.
                    if (currentMagnitude > 0f)
                    {
                        Vector3 oldScale = transform.localScale;
                        transform.localScale = (currentMagnitude / initialMagnitude) * initialScale;
                        Vector3 tempScale = transform.localScale;
                        if (flipped)
                        {
                            // For example, with scaleMin 0 and scaleMax 100, a flipped x of -120
                            // becomes -100.
                            tempScale.x = Mathf.Clamp(tempScale.x, -scaleMax, -scaleMin);
                        }
                        else
                        {
                            tempScale.x = Mathf.Clamp(tempScale.x, scaleMin, scaleMax);
                        }

                        tempScale.y = Mathf.Clamp(tempScale.y, scaleMin, scaleMax);
                        transform.localScale = tempScale;

                        // The offset length changes by the change in the scale vector's length.
                        // Growth pushes the object's position away from the finger midpoint and
                        // shrinking pulls it in, taking effect in the next frame's placement.
                        // There is no change when the position is within 0.1 of the midpoint or a
                        // side has reached scaleMax.
                        if (Vector3.Distance(transform.position, (anchorA + anchorB) / 2f) < 0.1f)
                        {
                            // If there is no distance no need to offset
                        }
                        else if(transform.localScale.x >= scaleMax || transform.localScale.y >= scaleMax || transform.localScale.x >= scaleMax)
                        {
                            // For scaling too big
                        }
                        else if (oldScale.magnitude < transform.localScale.magnitude)
                        {
                            Vector3 normPos = Vector3.Normalize(transform.position - ((anchorA + anchorB) / 2f)) * (oldScale.magnitude - transform.localScale.magnitude);
                            transformOffset += normPos;
                        }
                        else if (oldScale.magnitude > transform.localScale.magnitude)
                        {
                            Vector3 normPos = Vector3.Normalize(((anchorA + anchorB) / 2f) - transform.position) * (transform.localScale.magnitude - oldScale.magnitude);
                            transformOffset += normPos;
                        }
                    }
                }
            }
            else
            {
                // No touch array is available, so every finger is released and the object is
                // dropped.
                touchIds.Clear();
                DropObject();
            }
        }

		/// <summary>
		/// Each finger that lands on the object calls this again. The drag feedback therefore
		/// repeats for every finger, while the receiver count step below runs only for the first
		/// finger.
		/// </summary>
		public override void MouseDownAction(Vector2 aPosition)
        {
            //Ignore clicks over UI elements.
            if (EventSystem.current.IsPointerOverGameObject() && blockedByUI)
            {
                return;
            }

            float timeSinceLast = Time.time;
            Touch[] touches;
            // Two presses within 0.2 s while exactly one touch is on screen mirror the object by
            // negating its x scale. For example, presses at 5.00 s and 5.15 s flip it.
            if (timeSinceLast - timeSinceClick <= 0.2f)
			{
                touches = Input.touches;
                if (touches.Length == 1)
                {
                    flipped = !flipped;
                    Vector3 tempScale = transform.localScale;
                    tempScale.x *= -1;
                    transform.localScale = tempScale;
                }
            }
            timeSinceClick = timeSinceLast;

            pickedUp = true;

            touches = Input.touches;
            // Adds the first touch whose 2D ray hits this object and that is not already tracked;
            // the break means at most one id is added per call.
            for(int i = 0; i < touches.Length; i++)
            {
                Ray tempRay = Camera.main.ScreenPointToRay(touches[i].position);
                RaycastHit2D tempHit = Physics2D.Raycast(tempRay.origin, tempRay.direction);

                if(tempHit.collider != null && tempHit.collider.gameObject == gameObject)
                {
                    if(touchIds.Contains(touches[i].fingerId))
                    {
                        continue;
                    }

                    touchIds.Add(touches[i].fingerId);
                    break;
                }
            }

            // Rebuilds the grip from the new set of fingers so the object does not jump.
            SetupAnchors();
            if (pickupSound != null)
            {
                StoryTimeSoundManager.GetInstance().PlaySound(pickupSound, "DraggableSoundEffect", false, audioVolume);
            }

            if (targetAnimator != null)
            {
                targetAnimator.ResetTrigger(missAnimation);
                targetAnimator.SetTrigger(dragAnimation);
            }
            if (allRecievers != null)
            {
                // Bounds.Intersects compares in 3D, so the object is moved to each receiver's z
                // for the test and then back to depth. Each overlapped receiver loses one count on
                // the first finger only, as the drop gives it back once.
                for (int j = 0; j < receiverColliders.Count; j++)
                {
                    Vector3 tempPos = transform.position;
                    tempPos.z = receiverColliders[j].collider.gameObject.transform.position.z;
                    transform.position = tempPos;

                    if (touchIds.Count == 1 && receiverColliders[j].collider.bounds.Intersects(myCollider.bounds))
                    {
                        receiverColliders[j].pairedReceiver.ReduceCount(1);
                    }

                    tempPos.z = depth;
                    transform.position = tempPos;
                }

                // This covers every registered receiver, including those without a collider.
                for (int i = 0; i < allRecievers.Count; i++)
                {
                    if (allRecievers[i].targetAnimator != null)
                    {
                        allRecievers[i].targetAnimator.SetTrigger(receiverDragAnimation);
                    }
                }
            }
        }

        public override void MouseUpAction(Vector2 aPosition)
        {
            // Only records the position; the drop itself comes from Update once the finger is gone
            // from touchIds.
            releasePosition = aPosition;
        }

        /// <summary>
        /// Any overlapped receiver counts as a hit and gets the hit feedback; otherwise the object
        /// gets the miss feedback, including the optional snap-back.
        /// </summary>
        private void DropObject()
        {
            pickedUp = false;

            if (TestCollision())
            {
                if (targetAnimator != null)
                {
                    targetAnimator.SetTrigger(hitAnimation);
                }

                if (hitSound != null)
                {
                    StoryTimeSoundManager.GetInstance().PlaySound(hitSound, "DraggableSoundEffect", false, audioVolume);
                }
            }
            else
            {
                if (snapBackOnMiss)
                {
                    transform.position = startingPosition;
                }
                if (targetAnimator != null)
                {
                    targetAnimator.SetTrigger(missAnimation);
                }

                if (missSound != null)
                {
                    StoryTimeSoundManager.GetInstance().PlaySound(missSound, "DraggableSoundEffect", false, audioVolume);
                }
            }
        }

        /// <summary>
        /// Registering the same receiver twice adds two entries, so that receiver would get
        /// ReceiveObject twice on one drop.
        /// </summary>
        public void SetReciever(StoryTimeDragReceiver aReceiver)
        {
            if (allRecievers == null)
            {
                allRecievers = new List<StoryTimeDragReceiver>();
                receiverColliders = new List<ReceiverCollider>();
            }

            allRecievers.Add(aReceiver);

            // A receiver without a BoxCollider2D goes only into allRecievers: it gets the drag
            // trigger, but can never be hit or missed.
            BoxCollider2D tempCollider = aReceiver.GetComponent<BoxCollider2D>();
            if (tempCollider != null)
            {
                ReceiverCollider tempReceiverCollider = new ReceiverCollider();
                tempReceiverCollider.collider = tempCollider;
                tempReceiverCollider.pairedReceiver = aReceiver;
                receiverColliders.Add(tempReceiverCollider);
            }
        }

        /// <summary>
        /// Drops only when interaction was just switched off, letting go of the fingers so that
        /// their lifting does not drop it again. An ordinary finger exit leaves the drag running.
        /// </summary>
        public override void MouseExitAction(Vector2 aPosition, bool aInteractChange = false)
        {
            // Ordinary exits from the router, and exits while the object is not held, do nothing.
            if (!aInteractChange || !pickedUp)
            {
                return;
            }

            touchIds.Clear();
            DropObject();
        }

        /// <summary>
        /// Each receiver collider is tested with the object moved to that receiver's z, then moved
        /// back to depth. Every overlapped receiver gets ReceiveObject, so one drop can land on
        /// several receivers, and each receiver that is not overlapped gets receiverMissAnimation.
        /// The result is false when no receivers are registered.
        /// </summary>
        private bool TestCollision()
        {
            bool hit = false;
            if (receiverColliders != null)
            {
                for (int i = 0; i < receiverColliders.Count; i++)
                {
                    Vector3 tempPos = transform.position;
                    tempPos.z = receiverColliders[i].collider.gameObject.transform.position.z;
                    transform.position = tempPos;

                    if (receiverColliders[i].collider.bounds.Intersects(myCollider.bounds))
                    {
                        receiverColliders[i].pairedReceiver.ReceiveObject(this);
                        hit = true;
                    }
                    else
                    {
                        if (receiverColliders[i].pairedReceiver.targetAnimator != null)
                        {
                            receiverColliders[i].pairedReceiver.targetAnimator.SetTrigger(receiverMissAnimation);
                        }
                    }

                    tempPos.z = depth;
                    transform.position = tempPos;
                }
            }
            return hit;
        }

		/// <summary>
		/// Before returning to the start position, this gives each overlapped receiver the same
		/// ReduceCount(1) that a pickup would.
		/// </summary>
		public void ResetPosition()
		{

            for (int i = 0; i < receiverColliders.Count; i++)
            {
                Vector3 tempPos = transform.position;
                tempPos.z = receiverColliders[i].collider.gameObject.transform.position.z;
                transform.position = tempPos;

                if (receiverColliders[i].collider.bounds.Intersects(myCollider.bounds))
                {
                    receiverColliders[i].pairedReceiver.ReduceCount(1);
                }

                tempPos.z = depth;
                transform.position = tempPos;
            }

			transform.position = startingPosition;
		}

        /// <summary>
        /// Captures the grip for the current fingers. With two or more fingers it sets the offset,
        /// up vector, angle, base scale and base distance. With one finger it sets only the offset,
        /// and the angle and scale base keep their earlier values.
        /// </summary>
        private void SetupAnchors()
        {
            Touch[] touches = Input.touches;
            int i = 0;
            if (touchIds.Count >= 2)
            {
                for (i = 0; i < touches.Length; i++)
                {
                    if (touches[i].fingerId == touchIds[0])
                    {
                        anchorA = Camera.main.ScreenToWorldPoint(touches[i].position);
                    }
                    else if (touches[i].fingerId == touchIds[1])
                    {
                        anchorB = Camera.main.ScreenToWorldPoint(touches[i].position);
                    }
                }

                anchorA.z = anchorB.z = depth;

                transformOffset = ((anchorA + anchorB) / 2f) - transform.position;
                tempUpVector = transform.up;
                Vector3 difference = Vector3.Normalize(anchorA - anchorB);
                // Equal anchors give no direction, so the grip angle is taken as 0.
                if(anchorA == anchorB)
                {
                    angle = 0;
                }
                else
                {
                    // atan2 of the z part of up × d and of up · d gives the signed turn from up to
                    // d about z. For example, up (0,1,0) and d (1,0,0) give atan2(1, 0), which is
                    // 90 degrees.
                    angle = Mathf.Atan2(Vector3.Dot(Vector3.back, Vector3.Cross(transform.up, difference)), Vector3.Dot(transform.up, difference)) * Mathf.Rad2Deg;
                }

                initialScale = transform.localScale;
                initialMagnitude = Vector3.Magnitude(anchorA - anchorB);
            }
            else if (touchIds.Count == 1)
            {
                for (i = 0; i < touches.Length; i++)
                {
                    if (touches[i].fingerId == touchIds[0])
                    {
                        anchorB = anchorA = Camera.main.ScreenToWorldPoint(touches[i].position);
                        break;
                    }
                }

                anchorA.z = anchorB.z = depth;
                // With one finger, the offset runs from the object to the finger, so the object
                // follows the finger without centring on it.
                transformOffset = anchorA - transform.position;
            }
        }
    }
}
