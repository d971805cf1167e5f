/*
 * Rotates its object with a DOTween sequence that Start builds once. The sequence turns through
 * degreeRange over a duration GameUtils maps from rotateSpeed and, when reverse is set, turns back
 * using the reverse duration. StopMovement pauses the sequence. Speeds and range are read only
 * when Start builds the sequence, so the setters and SetupDegreeRange must run before then to take
 * effect.
 */
using UnityEngine;
using DG.Tweening;

namespace Archery
{
    public class TweenRotator : MonoBehaviour, IMovement
    {
        public RotateSpeed rotateSpeed;
        public bool reverse;
        public RotateSpeed reverseRotateSpeed;


        private float  rotateDuration;
        private RotateDirection rotateDirection;

        private float reverseDuration;
        private RotateDirection reverseDirection;

        bool isClockWise;

        /// <summary>
        /// A value of zero means the range is unset, and Start then uses a full 360-degree turn.
        /// </summary>
        float degreeRange;
        Sequence sequence;

        Sequence reverseSequence;
        // Use this for initialization
        void Start()
        {

            rotateDuration = GameUtils.GetRotateDuration(rotateSpeed);
            rotateDirection = GameUtils.GetRotateDirection(rotateSpeed);
            reverseDuration = GameUtils.GetRotateDuration(reverseRotateSpeed);
            reverseDirection = GameUtils.GetRotateDirection(reverseRotateSpeed);

           if(degreeRange == 0)
            {
                degreeRange = 360;
            }

            sequence = DOTween.Sequence();
            // AnimManager.Rotate supplies the tween for each leg, and appending the legs to the
            // sequence makes them play one after another.
            sequence.Append(AnimManager.Rotate(gameObject, degreeRange, rotateDuration));

            if (reverse)
            {
                // The swing back follows the sweep in the same sequence, at the reverse speed.
                reverseSequence = DOTween.Sequence();
                reverseSequence.Append(AnimManager.Rotate(gameObject, -degreeRange, reverseDuration));
                sequence.Append(reverseSequence);
            }

            sequence.SetEase(Ease.Linear);
            // -1 means the tween loops forever, starting again from the same angle each time; with
            // reverse each loop sweeps forward and then back, so the object swings across
            // degreeRange.
            sequence.SetLoops(-1,LoopType.Restart);
        }

        public void EnableMovement()
        {
        }

        public void StopMovement()
        {
            sequence.Pause();
        }

        public void SetRotateSpeed(RotateSpeed rotateSpeed)
        {
            this.rotateSpeed = rotateSpeed;
        }

        public void SetReverseRotateSpeed(RotateSpeed reverseRotateSpeed)
        {
            this.reverseRotateSpeed = reverseRotateSpeed;
        }

        /// <summary>
        /// Centres the swing the same way Rotator does, by tilting the object back by half the
        /// range; a range of 90 from z 0 starts the swing at -45.
        /// </summary>
        public void SetupDegreeRange(float degreeRange)
        {
            this.degreeRange = degreeRange;

            float rotate = transform.eulerAngles.z;

            float rotateLeftDegree = rotate - degreeRange / 2;

            transform.eulerAngles = new Vector3(0, 0, rotateLeftDegree);
        }
    }
}
