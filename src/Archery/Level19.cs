/*
 * Colours the balloons attached to a wood in a shuffled order and marks two of them as coin
 * balloons. Four random colours go to the arrow generator at three arrows each, the wood is
 * recoloured, and base.Start() runs last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    /**
     * 静止两个金币气球
     * */
    public class Level19 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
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

            // Shuffling before the i % 4 colouring spreads the colours randomly over the balloons.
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

            // One coin goes in each half of the shuffled list. With 9 balloons halfIndex is 4, so
            // the picks fall in 0-3 and 4-8.
            int halfIndex = balloonList.Count / 2;
            int index1 = UnityEngine.Random.Range(0, halfIndex);
            GameUtils.enableBalloonCoin(balloonList[index1]);

            int index2 = UnityEngine.Random.Range(halfIndex, balloonList.Count);
            GameUtils.enableBalloonCoin(balloonList[index2]);

            base.Start();
        }

    }
}//end of namespace
