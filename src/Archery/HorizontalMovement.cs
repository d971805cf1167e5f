/*
 * Moves its object left and right at moveSpeed while isMoving is set. It turns at a limit mirrored
 * around x = 0, which Start derives from the screen width minus screenLimit. isReverse holds the
 * current direction and can be preset in the inspector.
 */
using UnityEngine;

namespace Archery
{
    public class HorizontalMovement : MonoBehaviour
        , IMovement
    {

        private float moveWidth;
        public float moveSpeed;
        public bool isMoving;
        public float screenLimit;
        public bool isReverse;
        // Use this for initialization
        void Start()
        {
            // ScreenToWorldSize gives the world position of the screen's top-right corner, and its
            // x less screenLimit becomes the turn point. For example, an x of 5 and a screenLimit
            // of 1 make the object turn at 4 and -4.
            Vector3 size = Utils.ScreenToWorldSize();
            moveWidth = size.x - screenLimit;

        }

        // Update is called once per frame
        void Update()
        {
            if (isMoving)
            {
                if (isReverse)
                {
                    transform.Translate(Vector3.left * moveSpeed * Time.deltaTime, Space.World);
                }
                else
                {
                    transform.Translate(Vector3.right * moveSpeed * Time.deltaTime, Space.World);
                }


                // The check runs after the step, so the object may pass the limit by up to one
                // frame's movement before it turns.
                if (transform.position.x >= moveWidth)
                {
                    isReverse = true;
                }
                else if (transform.position.x <= -moveWidth)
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
            transform.Translate(Vector3.zero);
        }
    }
}
