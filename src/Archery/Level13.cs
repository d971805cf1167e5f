/*
 * Builds a ring of fifteen balloons around a wood: twelve in the four arrow colours and three in
 * ColorArray.balloonColor. Only the coloured ones are candidates for the two coin balloons. Arrows
 * are queued three per colour, the wood is recoloured, and base.Start() runs last.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level13 : SingleArrowLevel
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
            int balloonCount = 15;
            // Integer division: 360 / 15 gives 24 degrees, so fifteen steps close the ring evenly.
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
                // Every fifth balloon (i = 4, 9, 14) gets colorIndex 4, which has no arrow colour.
                // Those take balloonColor, stay out of balloonList, and so can never hold a coin.
                int colorIndex = i % 5;
                if (colorIndex < 4)
                {
                    Utils.changeSelfColor(balloonCurrent, colorArray[colorIndex]);
                    balloonList.Add(balloonCurrent);
                }
                else
                {
                    Utils.changeSelfColor(balloonCurrent, ColorArray.balloonColor);
                }
            }

            //木头
            Utils.changeSelfColor(wood, ColorArray.woodColor);


            GameUtils.randomBalloonCoin(balloonList, 2);


            base.Start();
        }
    }
}//end of namespace
