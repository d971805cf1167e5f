/*
 * Runs a level where a group of balloons drifts downward once the game has started. Arrows are
 * dealt so that every colour appears once before any repeats. Start resolves the balloon and arrow
 * speeds, queues four random colours at three arrows each, keeps the colours in colorList, colours
 * the balloon group's children in rotation and marks two coin balloons. generateArrow draws from
 * the current round in tempColorList, optional horizontal movement is enabled on each new arrow,
 * and the firing position is captured for GetCurrentArrowPosition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    public class Level17 : SingleArrowLevel
    {
        public GameObject balloonGroup;
        public BalloonVerticalSpeed balloonVerticalSpeed;
        public bool arrowHorizontalMove; //箭水平移动
        public ArrowSpeedLevel arrowSpeedLevel;
        public float arrowHorizontalLimit;
   
        private float balloonSpeed;
        private float arrowSpeed;

        private Vector3 currentArrowPosition;

        /// <summary>
        /// All four level colours, used as the source to refill a round.
        /// </summary>
        private List<Color> colorList = new List<Color>();
        /// <summary>
        /// Colours not yet dealt in the current round; one colour is removed per arrow.
        /// </summary>
        private List<Color> tempColorList = new List<Color>();
        override protected void Start()
        {
            // speed init
            balloonSpeed = GameUtils.GetBalloonVerticalSpeed(balloonVerticalSpeed);
            arrowSpeed = GameUtils.GetArrowSpeed(arrowSpeedLevel);

            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）

            // 随机颜色
            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
                colorList.Add(colorArray[i]);
            }

            // 随机颜色的气球
            int childCount = balloonGroup.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Direct children are coloured in turn with i % 4, whatever their tag.
                int index = i % colorArray.Length;
                GameObject child = balloonGroup.transform.GetChild(i).gameObject;
                Utils.changeAllColor(child, colorArray[index]);
            }

            List<GameObject> balloonList = Utils.findChildrenByTag(balloonGroup, Global.TAG_Balloon);
            GameUtils.randomBalloonCoin(balloonList, 2);

            base.Start();
        }

        override protected void Update()
        {
            base.Update();

            // 进行移动
            if (gameStatus == GameStatus.Started)
            {
                // Scaled by Time.deltaTime so the fall speed is per second, not per frame.
                balloonGroup.transform.Translate(Vector3.down * balloonSpeed * Time.deltaTime);
            }
        }

        override protected GameObject generateArrow()
        {

            // A new round starts with all four colours once the previous one is used up.
            if (tempColorList.Count == 0)
            {
                tempColorList.AddRange(colorList);
            }

            Color color = arrowGenerator.peekColor();

            // Relies on peekColor eventually returning a colour still in the round. For example,
            // with C and D left, a peeked A or B is skipped.
            while (!tempColorList.Contains(color))
            {
                color = arrowGenerator.peekColor();
            }

            tempColorList.Remove(color);
            // 移除
            arrowGenerator.removeColor(color);

            GameObject currentArrow = arrowGenerator.generateArrow(color);
            onArrowGenerated(currentArrow);

            return currentArrow;
        }

        void onArrowGenerated(GameObject currentArrow)
        {
            // Movement is enabled only when the inspector flag is set and an arrow exists.
            if (arrowHorizontalMove && currentArrow != null)
            {
                currentArrow.GetComponent<ArrowController>().enableHorizontalMove(arrowSpeed, arrowHorizontalLimit);
            }
        }

		override protected void beforeArrowFired(GameObject arrow)
		{
			currentArrowPosition = arrow.transform.position;
		}
		
		override protected Vector3 GetCurrentArrowPosition()
		{
			return currentArrowPosition;
		}

        override protected void onArrowReset(GameObject arrow)
        {
            // Runs whether or not arrowHorizontalMove is set.
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}//end of namespace
