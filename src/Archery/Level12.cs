/*
 * Builds a ring of twelve balloons around a wood. Four random colours go to the arrow generator at
 * three arrows each. Each balloon is instantiated, placed on the wood's outer circle by angle,
 * rotated by that angle minus 90 degrees, parented under woodGroup and coloured in rotation. Then
 * two balloons get coins before base.Start().
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level12 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
        public GameObject balloon;
        override protected void Start()
        {
            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            //气球
            int balloonCount = 12;
            // 360 / balloonCount is integer division done before the float conversion; 12 balloons
            // give exactly 30 degrees.
            float degreePerBalloon = 360 / balloonCount;

            List<GameObject> balloonList = new List<GameObject>();

            for (int i = 0; i < balloonCount; i++)
            {
                float degree = degreePerBalloon * i;
                GameObject balloonCurrent = Instantiate<GameObject>(balloon, Vector3.zero, Quaternion.identity);
                Vector3 pos = GameUtils.CircleOutterLocationByDegree(wood, balloonCurrent, degree);
                balloonCurrent.transform.position = pos;
                balloonCurrent.transform.Rotate(new Vector3(0, 0, degree - 90));
                // SetParent with its default keeps the world position just assigned, so the
                // balloon stays on the circle.
                balloonCurrent.transform.SetParent(woodGroup.transform);
                balloonList.Add(balloonCurrent);
                // i % 4 cycles the colours, so each of the four appears on exactly three balloons.
                int colorIndex = i % 4;
                Utils.changeSelfColor(balloonCurrent, colorArray[colorIndex]);
            }

            //木头
            Utils.changeSelfColor(wood, ColorArray.woodColor);

            GameUtils.randomBalloonCoin(balloonList, 2);

            base.Start();
        }
    }
}//end of namespace
