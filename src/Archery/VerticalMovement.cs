/*
 * Moves its object up and down at moveSpeed while isMoving is set. It turns at a height mirrored
 * around y = 0, which Start takes from the screen's top edge minus screenLimit, and isReverse
 * holds the current direction.
 */
using UnityEngine;

namespace Archery
{
    public class VerticalMovement : MonoBehaviour
        , IMovement
    {
        private float moveHeight;
        public float moveSpeed;
        public bool isMoving;
        public float screenLimit;
        public bool isReverse;
        // Use this for initialization
        void Start()
        {
            Vector3 size = Utils.ScreenToWorldSize();
            // For example, a world top edge of 5 with a screenLimit of 0.5 turns the object at 4.5
            // and -4.5.
            moveHeight = size.y - screenLimit;

        }

        // Update is called once per frame
        void Update()
        {
            if (isMoving)
            {
                if (isReverse)
                {
                    transform.Translate(Vector3.down * moveSpeed * Time.deltaTime, Space.World);
                }
                else
                {
                    transform.Translate(Vector3.up * moveSpeed * Time.deltaTime, Space.World);
                }


                // The test runs after the step, so one frame's movement can carry the object past
                // the limit before it turns back.
                if (transform.position.y >= moveHeight)
                {
                    isReverse = true;
                }
                else if (transform.position.y <= -moveHeight)
                {
                    isReverse = false;
                }

            }


        }

        public void EnableMovement()
        {
            isMoving = true;
        }

        public void StopMovement()
        {
            isMoving = false;
        }
    }
}
