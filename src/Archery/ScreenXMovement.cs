/*
 * Moves its object in a loop between four points just past the left and right screen edges, each
 * yDistance above or below the height it had when InitPosition ran. Update steers toward the head
 * of the queue and moves that point to the back on arrival, so the path repeats. isMoving is
 * private and starts false, so only EnableMovement starts the motion, and InitPosition must run
 * first because peeking an empty Queue throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Archery
{
    public class ScreenXMovement : MonoBehaviour
        , IMovement
    {
        public float moveSpeed;
        bool isMoving;

        private Queue positionQueue = new Queue();
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (isMoving)
            {
                Vector3 position = peek();


                transform.position = Vector3.MoveTowards(transform.position, position, moveSpeed * Time.deltaTime);

                if (transform.position == position)
                {
                    position = Dequeue();
                    Enqueue(position);
                }
            }
        }

        private Vector3 peek()
        {
            return (Vector3)positionQueue.Peek();
        }

        private Vector3 Dequeue()
        {
            return (Vector3)positionQueue.Dequeue();
        }

        private void Enqueue(Vector3 position)
        {
            positionQueue.Enqueue(position);
        }

        /// <summary>
        /// The order of the four enqueues sets the path: down the left side, across to the upper
        /// right point, down the right side, then across back to the upper left. For example, a
        /// world x of 5 with an xExtra of 1 puts the points at x = -6 and x = 6.
        /// </summary>
        public void InitPosition(float yDistance, float xExtra = 0)
        {
            Vector3 worldSize = Utils.ScreenToWorldSize();
            float x = worldSize.x + xExtra;
            Vector3 position1 = new Vector3(-x, transform.position.y + yDistance, 0);
            Vector3 position2 = new Vector3(-x, transform.position.y - yDistance, 0);
            Vector3 position3 = new Vector3(x, transform.position.y + yDistance, 0);
            Vector3 position4 = new Vector3(x, transform.position.y - yDistance, 0);
            Enqueue(position1);
            Enqueue(position2);
            Enqueue(position3);
            Enqueue(position4);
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
