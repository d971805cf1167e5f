/*
 * Sets up a wood with its balloons plus a separate balloon group that slides horizontally.
 * Balloons from both parents are pooled, shuffled and coloured in rotation from four random
 * colours. Two coins are placed, one per half of the shuffled pool. A ScreenXMovement is added to
 * balloonGroup at runtime and started before base.Start().
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    /**
    * 旋转木桩气球水平移动
    * */
    public class Level20 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
        public GameObject balloonGroup;
        public float balloonMoveSpeed;
        public float yDistance;
        public float xExtra;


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
            // Pooling both sets means colours and coins can land on either the wood's balloons or
            // the moving group.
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

            // The halves of the shuffled pool use exclusive upper bounds, so the two coins are
            // different balloons whenever the pool has two or more.
            int halfIndex = balloonList.Count / 2;
            int index1 = UnityEngine.Random.Range(0, halfIndex);
            GameUtils.enableBalloonCoin(balloonList[index1]);

            int index2 = UnityEngine.Random.Range(halfIndex, balloonList.Count);
            GameUtils.enableBalloonCoin(balloonList[index2]);

            // The component is created at runtime and kept in movement; moveSpeed is assigned
            // before InitPosition and EnableMovement run.
            movement = balloonGroup.AddComponent<ScreenXMovement>();
            movement.moveSpeed = balloonMoveSpeed;
            movement.InitPosition(yDistance, xExtra);
            movement.EnableMovement();


            base.Start();
        }

    }
}//end of namespace
