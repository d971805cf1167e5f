/*
 * Prepares a level where each wood keeps a single randomly chosen arrow child. Surplus arrows are
 * destroyed first, then four random colours are queued in the arrow generator at three arrows
 * each. After that the woods and balloons are recoloured, one balloon gets a coin, and
 * base.Start() runs last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    public class Level11 : SingleArrowLevel
    {
        public GameObject woodGroup;

        override protected void Start()
        {
            // 删掉多余的箭
            List<GameObject> woodList = Utils.findChildrenByTag(woodGroup, Global.TAG_Wood);
            for (int i = 0; i < woodList.Count; i++)
            {

                List<GameObject> arrowList = Utils.findChildrenByTag(woodList[i], Global.TAG_Arrow);
                // The int Range excludes the upper bound, so this picks one valid child to keep.
                // With no arrows it yields 0 and nothing is destroyed.
                int index = UnityEngine.Random.Range(0, arrowList.Count);
                for (int j = 0; j < arrowList.Count; j++)
                {
                    if (index != j)
                    {
                        Destroy(arrowList[j]);
                    }
                }
            }

            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            int[] count = { 3, 3, 3, 3 }; //间隔控制（作用要强于限制个数）
            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            // 木头换颜色
            for (int i = 0; i < woodList.Count; i++)
            {
                // woodList is reused from the pruning pass, so wood i gets colorArray[i], and only
                // four woods fit the array.
                Utils.changeAllColor(woodList[i], colorArray[i]);
            }

            // 金币
            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            for (int i = 0; i < balloonList.Count; i++)
            {
                // All balloons take the fourth colour, the same one as the fourth wood.
                Utils.changeAllColor(balloonList[i], colorArray[3]);
            }
            GameUtils.randomBalloonCoin(balloonList, 1);

            base.Start();
        }
    }
}//end of namespace
