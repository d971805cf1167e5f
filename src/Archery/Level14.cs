/*
 * Sets up a twelve-balloon ring around a wood and makes each generated arrow slide horizontally.
 * Start reads the arrow speed, queues four random colours at three arrows each, places and colours
 * the balloons, recolours the wood and picks two coin balloons before base.Start(). The
 * generateArrow override wraps the base to switch on horizontal movement. beforeArrowFired records
 * where the arrow was when fired, so GetCurrentArrowPosition returns that point. onArrowReset
 * restarts the movement.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level14 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
        public GameObject balloon;
        public ArrowSpeedLevel arrowHorizontalSpeed;
        public float arrowHorizontalLimit;
    
        /// <summary>
        /// Resolved from arrowHorizontalSpeed at the top of Start, before base.Start() runs, and
        /// passed to every new arrow.
        /// </summary>
        private float arrowSpeed;

        /// <summary>
        /// Snapshot of the arrow's position at firing; it stays the default zero vector until the
        /// first beforeArrowFired.
        /// </summary>
        private Vector3 currentArrowPosition;
    
        override protected void Start()
        {
            // arrow speed
            arrowSpeed = GameUtils.GetArrowSpeed(arrowHorizontalSpeed);

            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            //气球
            int balloonCount = 12;
            // Integer division: 360 / 12 = 30 degrees between balloons.
            float degreePerBalloon = 360 / balloonCount;

            List<GameObject> balloonList = new List<GameObject>();

            for (int i = 0; i < balloonCount; i++)
            {
                float degree = degreePerBalloon * i;
                GameObject balloonCurrent = Instantiate<GameObject>(balloon, Vector3.zero, Quaternion.identity);
                Vector3 pos = GameUtils.CircleOutterLocationByDegree(wood, balloonCurrent, degree);
                balloonCurrent.transform.position = pos;
                balloonCurrent.transform.Rotate(new Vector3(0, 0, degree - 90));
                balloonCurrent.transform.SetParent(woodGroup.transform);
                balloonList.Add(balloonCurrent);
                // Cycling i % 4 puts each colour on three of the twelve balloons.
                int colorIndex = i % 4;
                Utils.changeSelfColor(balloonCurrent, colorArray[colorIndex]);
            }

            //木头
            Utils.changeSelfColor(wood, ColorArray.woodColor);

            GameUtils.randomBalloonCoin(balloonList, 2);

            base.Start();
        }

        override protected GameObject generateArrow() {
            GameObject currentArrow = base.generateArrow();
            onArrowGenerated(currentArrow);
            return currentArrow;
        }

        void onArrowGenerated(GameObject currentArrow) {
            // The null check skips movement when no arrow was produced.
            if (currentArrow != null) {
                currentArrow.GetComponent<ArrowController>().enableHorizontalMove(arrowSpeed, arrowHorizontalLimit);
            }
        }

		override protected void beforeArrowFired(GameObject arrow)
		{
			currentArrowPosition = arrow.transform.position;
		}
		
		override protected Vector3 GetCurrentArrowPosition()
		{
			// Returns the snapshot taken at firing rather than reading the arrow's live transform.
			return currentArrowPosition;
		}

        override protected void onArrowReset(GameObject arrow) {
            // A reset arrow gets its movement started again.
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}//end of namespace
