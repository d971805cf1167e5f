/*
 * Sets up a level of coloured wood targets. Four random colours are queued in the arrow generator,
 * three arrows each. Every wood keeps one randomly chosen arrow child, and the woods and balloons
 * are recoloured before base.Start() runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    public class Level10 : SingleArrowLevel
    {
        public GameObject woodGroup;

        override protected void Start()
        {
            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);

            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            // 木头换颜色，删掉多余的箭
            List<GameObject> woodList = Utils.findChildrenByTag(woodGroup, Global.TAG_Wood);
            for (int i = 0; i < woodList.Count; i++)
            {
                List<GameObject> arrowList = Utils.findChildrenByTag(woodList[i], Global.TAG_Arrow);
                // Range with int bounds excludes the upper bound, so index is always a valid child
                // position. With no arrow children it is 0 and the inner loop does nothing.
                int index = UnityEngine.Random.Range(0, arrowList.Count);
                for (int j = 0; j < arrowList.Count; j++)
                {
                    if (index != j)
                    {
                        Destroy(arrowList[j]);
                    }
                }
                // Wood i takes colorArray[i], so woodGroup can hold at most four Wood-tagged
                // children.
                Utils.changeAllColor(woodList[i], colorArray[i]);
            }

            // 金币
            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            for (int i = 0; i < balloonList.Count; i++)
            {
                // Every balloon shares the fourth colour, and one of them is then given a coin.
                Utils.changeAllColor(balloonList[i], colorArray[3]);
            }
            GameUtils.randomBalloonCoin(balloonList, 1);

            base.Start();
        }
    }
}//end of namespace
