/*
 * Colours a shuffled set of balloons on a fixed wood so that every fifth balloon is plain. The
 * others cycle through four arrow colours, each with three arrows. Coins are placed only among the
 * coloured balloons.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level30 : SingleArrowLevel
    {
        public GameObject woodGroup;
        public GameObject wood;
        protected override void Start()
        {
            int[] arrowArray = new int[] { 3, 3, 3, 3 };

            Color[] colors = ColorArray.getRandomColors(arrowArray.Length);
            for (int i = 0; i < arrowArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], arrowArray[i]);
            }

            Utils.changeSelfColor(wood, ColorArray.woodColor);

            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            // Shuffling first means the set of plain balloons changes from play to play.
            Utils.RandomList(balloonList);
            List<GameObject> specialList = new List<GameObject>();

            for (int i = 0; i < balloonList.Count; i++)
            {
                // Positions 4, 9, 14 and so on stay plain. The rest use colors[i % 4], so i = 5
                // gets colour 1 and i = 8 gets colour 0.
                int myIndex = i % 5;
                if (myIndex < 4)
                {
                    int colorIndex = i % (colors.Length);
                    Utils.changeSelfColor(balloonList[i], colors[colorIndex]);
                    specialList.Add(balloonList[i]);
                }
                else {
                    Utils.changeSelfColor(balloonList[i], ColorArray.balloonColor);
                }

            }
            GameUtils.randomBalloonCoin(specialList, 3);

            base.Start();
        }
    }
}
