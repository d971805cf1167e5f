/*
 * Wood plus moving-group balloon setup, with each arrow set to rotate within degreeRange at two
 * configured speeds. Start pools and shuffles balloons from woodGroup and balloonGroup, colours
 * them from four random colours, places one coin in each half, and adds and starts a
 * ScreenXMovement on balloonGroup. generateArrow wraps the base to enable range rotation on each
 * arrow. onGameEnd stops the wood's rotator and the group movement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    /**
    * 旋转木桩气球水平移动
    * */
    public class Level21 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
        public GameObject balloonGroup;
        public float balloonMoveSpeed;
        public float yDistance;
        public float xExtra;

        public RotateSpeed arrowRotateSpeed; //箭子旋转速度
        public RotateSpeed arrowReverseRotateSpeed; //反方向箭子旋转速度
        public float degreeRange; //旋转角度

        /// <summary>
        /// Created in Start and used again in onGameEnd to stop the group.
        /// </summary>
        private ScreenXMovement movement;
        override protected void Start()
        {
            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            balloonList.AddRange(Utils.findChildrenByTag(balloonGroup, Global.TAG_Balloon));

            Utils.RandomList(balloonList);

            //随机颜色
            for (int i = 0; i < balloonList.Count; i++)
            {
                // 随机颜色
                int index = i % colorArray.Length;
                GameObject child = balloonList[i];
                Utils.changeAllColor(child, colorArray[index]);
            }

            //木头
            Utils.changeSelfColor(wood, ColorArray.woodColor);

            // Disjoint halves of the shuffled pool give two distinct coin balloons whenever there
            // are at least two.
            int halfIndex = balloonList.Count / 2;
            int index1 = UnityEngine.Random.Range(0, halfIndex);
            GameUtils.enableBalloonCoin(balloonList[index1]);

            int index2 = UnityEngine.Random.Range(halfIndex, balloonList.Count);
            GameUtils.enableBalloonCoin(balloonList[index2]);

            movement = balloonGroup.AddComponent<ScreenXMovement>();
            movement.moveSpeed = balloonMoveSpeed;
            movement.InitPosition(yDistance, xExtra);
            movement.EnableMovement();

            base.Start();
        }

        override protected GameObject generateArrow()
        {
            GameObject currentArrow = base.generateArrow();
            onArrowGenerated(currentArrow);
            return currentArrow;
        }

        void onArrowGenerated(GameObject currentArrow)
        {
            // Skips the rotation setup when no arrow came back from the base generator.
            if (currentArrow != null)
            {
                currentArrow.GetComponent<ArrowController>().enableRangeRotation(arrowRotateSpeed, arrowReverseRotateSpeed, degreeRange);
            }
        }

        protected override void onGameEnd()
        {
            // Both stops rely on Start having run, since movement is only assigned there.
            GameUtils.StopRotator(woodGroup);
            movement.StopMovement();
        }

    }
}//end of namespace
