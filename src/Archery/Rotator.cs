/*
 * Spins its object about the world z axis every frame, at a rate that GameUtils maps from a
 * RotateSpeed. With reverse set, it counts how far it has turned and, after degreeRange degrees,
 * flips isClockWise, which switches between the rotateSpeed and reverseRotateSpeed rates to make a
 * back-and-forth swing. It moves from the start because isRotating begins true.
 */
using UnityEngine;

namespace Archery
{
    public class Rotator : MonoBehaviour
        , IMovement
    {
        public RotateSpeed rotateSpeed;
        public bool reverse;
        public RotateSpeed reverseRotateSpeed;

        private float rotateDegree;
        private float reverseDegree;

        private float rotation;
        private bool isClockWise;

        /// <summary>
        /// A value of zero means no range was set, and Start then replaces it with a full turn of
        /// 360.
        /// </summary>
        float degreeRange = 0;
        bool isRotating = true;

        // Use this for initialization
        void Start()
        {
            rotateDegree = GameUtils.GetRotateDegree(rotateSpeed);
            reverseDegree = GameUtils.GetRotateDegree(reverseRotateSpeed);

            if (degreeRange == 0)
            {
                degreeRange = 360;
            }



        }

        // Update is called once per frame
        void Update()
        {
            if (isRotating)
            {
                float roate;

                // isClockWise only chooses which rate applies; the sign of each rate from
                // GameUtils decides the actual direction.
                if (isClockWise)
                {

                    roate = reverseDegree * Time.deltaTime;
                }
                else
                {

                    roate = rotateDegree * Time.deltaTime;
                }

                // rotation counts the degrees turned since the last flip, and Mathf.Abs lets the
                // check work whatever sign the rate has.
                rotation += roate;

                transform.Rotate(new Vector3(0, 0, roate), Space.World);

                if (reverse)
                {
                    // For example, a degreeRange of 90 and a rate of 45 per second flip the
                    // direction after about two seconds, and rotation then restarts from 0.
                    if (Mathf.Abs(rotation) >= degreeRange)
                    {
                        isClockWise = !isClockWise;
                        rotation = 0;
                    }
                }
            }
        }

        public void EnableMovement()
        {
            isRotating = true;
        }

        public void StopMovement()
        {
            isRotating = false;
        }

        /// <summary>
        /// Recomputes the cached rate at once, so the new speed takes effect on the next frame.
        /// </summary>
        public void SetRotateSpeed(RotateSpeed rotateSpeed)
        {
            this.rotateSpeed = rotateSpeed;
            rotateDegree = GameUtils.GetRotateDegree(rotateSpeed);
        }

        public void SetReverseRotateSpeed(RotateSpeed reverseRotateSpeed)
        {
            this.reverseRotateSpeed = reverseRotateSpeed;
            reverseDegree = GameUtils.GetRotateDegree(reverseRotateSpeed);
        }

        /// <summary>
        /// Besides storing the range, tilts the object back by half of it so the swing is centred
        /// on its current angle. For example, at z 30 with a range of 90, the swing starts at -15.
        /// </summary>
        public void SetupDegreeRange(float degreeRange)
        {
            this.degreeRange = degreeRange;

            float rotate = transform.eulerAngles.z;

            float rotateLeftDegree = rotate - degreeRange / 2;

            transform.eulerAngles = new Vector3(0, 0, rotateLeftDegree);
        }

        public void SetIsClockWise(bool isClockWise)
        {
            this.isClockWise = isClockWise;
        }

        public bool IsClockWise()
        {
            return isClockWise;
        }
    }
}
