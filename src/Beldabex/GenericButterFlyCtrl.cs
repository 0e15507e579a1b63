/*
 * Moves a 2D butterfly and steers it away from objects it flies into. A coroutine moves it along
 * m_direction each frame at a speed shaped by a curve. It also pushes the heading away from a
 * tracked object and, on a timer, picks a new heading through SetDirection. LateUpdate stores the
 * distance to the origin that SetDirection reads, bobs the body along a height curve, turns the
 * body toward the heading and checks the visual layer. Trigger callbacks fill two slots with the
 * bounds of entered colliders and free a slot when its object is exited.
 */
using UnityEngine;
using System.Collections;

namespace Beldabex
{
    public class GenericButterFlyCtrl : Butterfly
    {
        #region Variables
        /// <summary>
        /// Lowest and highest local body height; the height curve's output is mapped linearly
        /// between them.
        /// </summary>
        [SerializeField]
        protected MinMax m_heightRange;
        [SerializeField]
        private AnimationCurve m_movementAnimationCurve;
        [SerializeField]
        private AnimationCurve m_heightAniamtionCurve;

        [SerializeField]
        private Transform m_body;
        [SerializeField]
        private Transform m_shadow;

        /// <summary>
        /// Written in LateUpdate and read by SetDirection, so a new heading uses the distance from
        /// the latest LateUpdate.
        /// </summary>
        private float m_distanceToOrigin;
        private float m_flightTime;

        private Vector3 m_bodyPosition = Vector3.zero;

        /// <summary>
        /// Two overlap slots: index 0 holds objects entered while heading up, index 1 holds objects
        /// entered while heading down or level.
        /// </summary>
        private LayeredObjectData[] m_overlappingObjects = new LayeredObjectData[2];

        /// <summary>
        /// m_avoidanceMultiplier is the length of the push added to the heading inside a tracked
        /// object's bounds, applied before normalizing.
        /// </summary>
        [Header("Generic")]
        [SerializeField]
        protected float m_avoidanceMultiplier = 5f;
        [SerializeField]
        protected float m_rotationMaxDegrees = 15f;
        [SerializeField]
        protected float m_heightCycleDuration = 3f;
        #endregion

        #region MonoBehaviour functions
        /// <summary>
        /// Each component of the starting heading is random in -5 to 5 and is not normalized here.
        /// The random m_flightTime starts each instance at a different point of its height cycle.
        /// </summary>
        protected virtual void Awake()
        {
            m_direction = Vector2.zero;
            m_direction.x = Random.Range(-5f, 5f);
            m_direction.y = Random.Range(-5f, 5f);

            m_flightTime = Random.Range(0f, m_heightCycleDuration);

            // Marks both slots as free, so the first trigger entry into each one fills it
            // outright.
            for (uint i = 0; i < m_overlappingObjects.Length; ++i)
                m_overlappingObjects[i].isDirty = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_shadow != null) m_shadow.localPosition = Vector3.zero;
            StartCoroutine(UpdateMovement_cr());
        }

        protected override void LateUpdate()
        {
            // Converting to Vector2 drops z, so only x and y count toward the distance.
            m_distanceToOrigin = Vector2.Distance(transform.position, m_worldOriginPoint);

            if (m_body != null)
            {
                m_bodyPosition = m_body.localPosition;

                // Maps the cycle phase to a height: with min 0.5, max 1.5 and a curve value of
                // 0.4, the body sits at 0.5 + 0.4 times 1.0 = 0.9.
                float flightTimeInHeightCycle = m_flightTime / m_heightCycleDuration;
                float heightValue = m_heightAniamtionCurve.Evaluate(flightTimeInHeightCycle);
                float targetHeight = (heightValue * (m_heightRange.max - m_heightRange.min)) + m_heightRange.min;

                m_bodyPosition.y = targetHeight;
                m_body.localPosition = m_bodyPosition;

                // Each frame the body's up vector moves 30% of the way toward the heading, which
                // eases the turn.
                m_body.transform.up = Vector3.Lerp(m_body.transform.up, m_direction, 0.3f);
            }

            m_flightTime += Time.deltaTime;
            // Wraps the timer back into the cycle: with a duration of 3, a time of 3.2 becomes
            // 0.2.
            if (m_flightTime >= m_heightCycleDuration)
                m_flightTime %= m_heightCycleDuration;

            UpdateVisualLayer();
        }

        /// <summary>
        /// Outside m_worldOriginRange the heading points straight back to the origin point. Inside
        /// it, the heading turns by a random amount within plus or minus m_rotationMaxDegrees.
        /// </summary>
        protected override void SetDirection()
        {
            if (m_distanceToOrigin >= m_worldOriginRange)
                m_direction = (m_worldOriginPoint - transform.position).normalized;
            else m_direction = m_direction.Rotate(Random.Range(-m_rotationMaxDegrees, m_rotationMaxDegrees));

            m_direction.Normalize();
        }
        #endregion

        #region Private
        /// <summary>
        /// Picks the slot that matches the vertical heading. When the position lies strictly inside
        /// that slot's bounds, it adds a push of length m_avoidanceMultiplier pointing away from
        /// the slot's transform and then normalizes. With a multiplier of 5, heading (0, 1) and the
        /// object straight to the left, the sum is (5, 1), which normalizes to about (0.98, 0.20).
        /// </summary>
        private void UpdateDirection()
        {
            float m = 1.0f;
            /*
             * 0 = top
             * 1 = bottom
             */
            int overlappingObjectsIndex = (m_direction.y > 0) ? 0 : 1;

            // A freed slot keeps its transform and bounds until it is refilled, so this check
            // still passes for such a slot.
            if (m_overlappingObjects[overlappingObjectsIndex].transform != null)
            {
                if (transform.position.y > m_overlappingObjects[overlappingObjectsIndex].y.min &&
                    transform.position.y < m_overlappingObjects[overlappingObjectsIndex].y.max)
                {
                    if (transform.position.x > m_overlappingObjects[overlappingObjectsIndex].x.min &&
                        transform.position.x < m_overlappingObjects[overlappingObjectsIndex].x.max)
                    {
                        m = Vector3.Distance(transform.position, m_overlappingObjects[overlappingObjectsIndex].transform.position);
                        m = Mathf.Pow(m, -1.6f);

                        m_direction += (Vector2)(transform.position - m_overlappingObjects[overlappingObjectsIndex].transform.position).normalized * m_avoidanceMultiplier;
                    }
                }
            }

            m_direction.Normalize();
        }

        /// <summary>
        /// The flag starts true and turns false for good once the position falls within the y range
        /// or the x range of a slot. For each slot checked while the flag is still true, the
        /// position is passed through MapCtrl.SyncZAxis, so a position outside both ranges of both
        /// slots is passed through twice.
        /// </summary>
        private void UpdateVisualLayer()
        {
            bool isLostInSap = true;
            for (int i = 0; i < m_overlappingObjects.Length; ++i)
            {
                if (transform.position.y >= m_overlappingObjects[i].y.min &&
                    transform.position.y <= m_overlappingObjects[i].y.max)
                    isLostInSap = false;

                if (transform.position.x >= m_overlappingObjects[i].x.min &&
                    transform.position.x <= m_overlappingObjects[i].x.max)
                    isLostInSap = false;

                if (isLostInSap)
                    transform.position = MapCtrl.SyncZAxis(transform.position);
            }
        }

        /// <summary>
        /// Records the bounds of each box or polygon collider under the entered object into the
        /// given slot. A freed slot takes them; otherwise they replace the slot only when they
        /// reach past the stored bounds on some side.
        /// </summary>
        private void UpdateLayeredObjectAtIndex(Collider2D other, int index)
        {
            if (other == null) return;

            // Replacing a slot swaps in that one collider's bounds, so the slot holds a single
            // collider's bounds rather than a union of all of them.
            Collider2D[] colliders = other.GetComponentsInChildren<Collider2D>();
            foreach (var curCollider in colliders)
            {

                // USED BY THE COLLIDER
                BoxCollider2D b = curCollider as BoxCollider2D;
                if (b != null)
                {
                    if (m_overlappingObjects[index].isDirty)
                    {
                        LayeredObjectData curOverlapping = new LayeredObjectData();
                        // Box bounds are the transform position plus and minus half the collider
                        // size, without the collider's offset or the transform's scale: a position
                        // y of 2 with a size y of 4 gives y from 0 to 4.
                        curOverlapping.y.min = b.transform.position.y - (b.size.y / 2);
                        curOverlapping.y.max = b.transform.position.y + (b.size.y / 2);
                        curOverlapping.x.min = b.transform.position.x - (b.size.x / 2);
                        curOverlapping.x.max = b.transform.position.x + (b.size.x / 2);

                        curOverlapping.isDirty = false;
                        // The entered collider's instance ID is stored rather than the child's, so
                        // OnTriggerExit2D for that same collider frees the slot; the child's
                        // transform becomes the point that UpdateDirection pushes away from.
                        curOverlapping.ID = other.GetInstanceID();
                        curOverlapping.transform = curCollider.transform;
                        m_overlappingObjects[index] = curOverlapping;

                        // Only a fresh fill of the lower slot passes the position through
                        // MapCtrl.SyncZAxis.
                        if (index == 1)
                            transform.position = MapCtrl.SyncZAxis(transform.position);
                    }
                    else
                    {
                        LayeredObjectData curOverlapping = new LayeredObjectData();
                        curOverlapping.y.min = b.transform.position.y - (b.size.y / 2);
                        curOverlapping.y.max = b.transform.position.y + (b.size.y / 2);
                        curOverlapping.x.min = b.transform.position.x - (b.size.x / 2);
                        curOverlapping.x.max = b.transform.position.x + (b.size.x / 2);

                        // Replacement needs only one side to reach further: stored x 0 to 4 is
                        // replaced by new x 1 to 5, because 5 exceeds 4, even though the left edge
                        // moves inward.
                        if (curOverlapping.y.min < m_overlappingObjects[index].y.min || curOverlapping.y.max > m_overlappingObjects[index].y.max ||
                            curOverlapping.x.min < m_overlappingObjects[index].x.min || curOverlapping.x.max > m_overlappingObjects[index].x.max)
                        {
                            curOverlapping.isDirty = false;
                            curOverlapping.ID = other.GetInstanceID();
                            curOverlapping.transform = curCollider.transform;
                            m_overlappingObjects[index] = curOverlapping;
                        }
                    }
                }
                else
                {
                    // USED BY THE COLLIDER
                    PolygonCollider2D p = curCollider as PolygonCollider2D;
                    if (p != null)
                    {
                        // The first point seeds the bounds and isFirstCheck is then set, so
                        // later points widen the bounds.
                        bool isFirstCheck = false;
                        if (m_overlappingObjects[index].isDirty)
                        {
                            LayeredObjectData curOverlapping = new LayeredObjectData();
                            curOverlapping.y.min = 0;
                            curOverlapping.y.max = 0;
                            curOverlapping.x.min = 0;
                            curOverlapping.x.max = 0;
                            Vector2 m = Vector2.zero;
                            // Points are offset by the transform position only, ignoring rotation
                            // and scale: position (1, 1) with points (0, 0), (2, -1) and (-1, 3)
                            // gives x from 0 to 3 and y from 0 to 4.
                            foreach (var cPoint in p.points)
                            {
                                m.y = p.transform.position.y + cPoint.y;
                                m.x = p.transform.position.x + cPoint.x;

                                if (!isFirstCheck)
                                {
                                    curOverlapping.y.min = m.y;
                                    curOverlapping.y.max = m.y;
                                    curOverlapping.x.min = m.x;
                                    curOverlapping.x.max = m.x;
                                    isFirstCheck = true;
                                }
                                else if (m.y < curOverlapping.y.min || m.y > curOverlapping.y.max ||
                                    m.x < curOverlapping.x.min || m.x > curOverlapping.x.max)
                                {
                                    curOverlapping.y.min = Mathf.Min(curOverlapping.y.min, m.y);
                                    curOverlapping.y.max = Mathf.Max(curOverlapping.y.max, m.y);
                                    curOverlapping.x.min = Mathf.Min(curOverlapping.x.min, m.x);
                                    curOverlapping.x.max = Mathf.Max(curOverlapping.x.max, m.x);
                                }
                            }

                            // A polygon with no points leaves all four bounds at zero.
                            curOverlapping.isDirty = false;
                            curOverlapping.ID = other.GetInstanceID();
                            curOverlapping.transform = curCollider.transform;
                            m_overlappingObjects[index] = curOverlapping;

                            if (index == 1)
                                transform.position = MapCtrl.SyncZAxis(transform.position);
                        }
                        else
                        {
                            LayeredObjectData curOverlapping = new LayeredObjectData();
                            curOverlapping.y.min = 0;
                            curOverlapping.y.max = 0;
                            curOverlapping.x.min = 0;
                            curOverlapping.x.max = 0;
                            Vector2 m = Vector2.zero;
                            foreach (var cPoint in p.points)
                            {
                                m.y = p.transform.position.y + cPoint.y;
                                m.x = p.transform.position.x + cPoint.x;

                                if (!isFirstCheck)
                                {
                                    curOverlapping.y.min = m.y;
                                    curOverlapping.y.max = m.y;
                                    curOverlapping.x.min = m.x;
                                    curOverlapping.x.max = m.x;
                                    isFirstCheck = true;
                                }
                                else if (m.y < curOverlapping.y.min || m.y > curOverlapping.y.max ||
                                    m.x < curOverlapping.x.min || m.x > curOverlapping.x.max)
                                {
                                    curOverlapping.y.min = Mathf.Min(curOverlapping.y.min, m.y);
                                    curOverlapping.y.max = Mathf.Max(curOverlapping.y.max, m.y);
                                    curOverlapping.x.min = Mathf.Min(curOverlapping.x.min, m.x);
                                    curOverlapping.x.max = Mathf.Max(curOverlapping.x.max, m.x);
                                }
                            }

                            if (curOverlapping.y.min < m_overlappingObjects[index].y.min || curOverlapping.y.max > m_overlappingObjects[index].y.max ||
                                curOverlapping.x.min < m_overlappingObjects[index].x.min || curOverlapping.x.max > m_overlappingObjects[index].x.max)
                            {
                                curOverlapping.isDirty = false;
                                curOverlapping.ID = other.GetInstanceID();
                                curOverlapping.transform = curCollider.transform;
                                m_overlappingObjects[index] = curOverlapping;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region MonoBehaviour functions
        /// <summary>
        /// Slot choice follows the same rule as UpdateDirection: a positive y heading picks slot 0,
        /// and zero or negative picks slot 1.
        /// </summary>
        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
            if (m_direction.y > 0f)
                UpdateLayeredObjectAtIndex(other, 0);
            else UpdateLayeredObjectAtIndex(other, 1);
        }

        /// <summary>
        /// Slot 0 is checked first and at most one slot is freed; the freed slot keeps its bounds
        /// and transform.
        /// </summary>
        protected virtual void OnTriggerExit2D(Collider2D other)
        {
            if (m_overlappingObjects[0].ID == other.GetInstanceID())
                m_overlappingObjects[0].isDirty = true;
            else if (m_overlappingObjects[1].ID == other.GetInstanceID())
                m_overlappingObjects[1].isDirty = true;
        }

        /// <summary>
        /// Runs once per frame with no end. Each pass applies avoidance, counts down delay, and
        /// when delay reaches zero resets it and calls SetDirection. The speed curve is sampled at
        /// delay divided by m_maxMovementSpeed: with delay 2 and max speed 4 it samples 0.5, and a
        /// curve value of 0.8 gives 3.2 units per second.
        /// </summary>
        protected override IEnumerator UpdateMovement_cr()
        {
            float delay = m_secondsUntilNextDirection;

            while (true)
            {
                UpdateDirection();
                if (delay <= 0)
                {
                    delay = m_secondsUntilNextDirection;
                    SetDirection();
                }

                float currentMovementSpeedValue = m_movementAnimationCurve.Evaluate(delay / m_maxMovementSpeed);
                float movementSpeed = m_maxMovementSpeed * currentMovementSpeedValue;

                // The Vector2 heading becomes a Vector3 with z of 0, so the move never changes z.
                transform.position += (Vector3)m_direction * movementSpeed * Time.deltaTime;
                delay -= Time.deltaTime;

                yield return null;
            }
        }
        #endregion
    }
}
