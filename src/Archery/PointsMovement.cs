/*
 * Moves its object around a closed loop of waypoints at moveSpeed. Update heads for the first
 * queued point and, once there, moves that point to the back so the next one leads. InitPosition
 * must fill the queue before EnableMovement, because Update peeks into it and Queue.Peek throws on
 * an empty queue.
 */
using UnityEngine;
using System.Collections;

namespace Archery
{
    public class PointsMovement : MonoBehaviour
        , IMovement
    {
        public float moveSpeed;
        public bool isMoving;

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

                // Unity's Vector3 equality is approximate, and MoveTowards lands exactly on the
                // target once it is within one step, so this test fires on arrival.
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
        /// Appends to the existing queue instead of replacing it, so a second call extends the loop
        /// with the new points.
        /// </summary>
        public void InitPosition(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                positionQueue.Enqueue(positions[i]);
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
