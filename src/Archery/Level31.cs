/*
 * Splits Global.ArrowCount arrows between a top and a bottom generator, in batches of three per
 * colour. Top colours come from the front of a four-colour array and bottom colours from the back.
 * Each next arrow comes from one of the two generators, and the level remembers which one made it.
 * The base rescue resets the arrow through that remembered generator, and the arrows-left count is
 * the sum of both generators.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level31 : SingleArrowLevel
    {
        public ArrowGenerator arrowGeneratorTop;

        public GameObject woodGroup;
        public GameObject wood;

        private ArrowGenerator currentArrowGenerator;
        protected override void Start()
        {
            // Integer Range excludes its upper bound, so the top gets 2 to 9 arrows.
            int topCount = UnityEngine.Random.Range(2, 10);
            Debug.Log("topCount:" + topCount);

            int[] topArray = getArrowCountArray(topCount);
            int[] bottomArray = getArrowCountArray(Global.ArrowCount - topCount);

            Color[] colors = ColorArray.getRandomColors(4);
            // Bottom colours are read backwards from this end, so bottomArray[0] uses colors[3]
            // and bottomArray[1] uses colors[2].
            int bottomIndex = colors.Length;

            for (int i = 0; i < topArray.Length; i++)
            {
                arrowGeneratorTop.AddColorRange(colors[i], topArray[i]);
            }

            for (int i = 0; i < bottomArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[bottomIndex - 1 - i], bottomArray[i]);
            }


            Utils.changeSelfColor(wood, ColorArray.woodColor);

            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            Utils.RandomList(balloonList);

            List<GameObject> specialList = new List<GameObject>();
            for (int i = 0; i < balloonList.Count; i++)
            {
                int myIndex = i % 5;
                if (myIndex < 4)
                {
                    // Every fifth shuffled balloon stays plain. The rest cycle through all four
                    // colours and are the only ones that can receive coins.
                    int colorIndex = i % (colors.Length);
                    Utils.changeSelfColor(balloonList[i], colors[colorIndex]);
                    specialList.Add(balloonList[i]);
                }
                else
                {
                    Utils.changeSelfColor(balloonList[i], ColorArray.balloonColor);
                }

            }
            GameUtils.randomBalloonCoin(specialList, 3);

            base.Start();
        }

        /// <summary>
        /// Splits a count into batches of three, with the remainder in the last batch. For example,
        /// 7 gives ceil(7/3) = 3 batches, [3, 3, 1], and 9 gives [3, 3, 3].
        /// </summary>
        private int[] getArrowCountArray(int arrowCount) {
            int batch = Mathf.CeilToInt(arrowCount / 3.0f);

            int[] array = new int[batch];

            for (int i = 0; i < batch; i++)
            {
                if (i == batch - 1)
                {
                    array[i] = arrowCount - (batch - 1) * 3;
                }
                else {
                    array[i] = 3;
                }
            }
			
			return array;
        }

         protected override GameObject generateArrow()
         {

            int leftBottom = arrowGenerator.getArrowLeftCount();
            int leftTop = arrowGeneratorTop.getArrowLeftCount();

            GameObject currentArrow;

            if (leftTop > 0 && leftTop > 0)
            {
                // The pick is weighted by arrows remaining. With 4 bottom and 2 top left, draws 0
                // to 3 pick the bottom and 4 to 5 pick the top.
                int whitchArrowGenerator = UnityEngine.Random.Range(0, leftBottom + leftTop);

                if (whitchArrowGenerator < leftBottom)
                {
                    currentArrow = arrowGenerator.generateArrow();
                    // The generator is remembered so a rescue resets the arrow through the
                    // generator that produced it.
                    currentArrowGenerator = arrowGenerator;
                }
                else {
                    currentArrow = arrowGeneratorTop.generateArrow();
                    currentArrowGenerator = arrowGeneratorTop;
                }
            }
            else {
                // Otherwise the top is used while it still has arrows, and the bottom takes over
                // when the top has none.
                if (leftTop > 0) {
                    currentArrow = arrowGeneratorTop.generateArrow();
                    currentArrowGenerator = arrowGeneratorTop;
                }
                else
                {
                    currentArrow = arrowGenerator.generateArrow();
                    currentArrowGenerator = arrowGenerator;
                }
            }

             return currentArrow;

         }

         protected override int getArrowLeftCount()
         {
             return arrowGenerator.getArrowLeftCount() + arrowGeneratorTop.getArrowLeftCount();
         }

        protected override ArrowGenerator GetCurrentArrowGenerator()
        {
            return currentArrowGenerator;
        }
    }
}
