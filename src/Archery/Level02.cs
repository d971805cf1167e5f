/*
 * Third level: a randomly chosen prefab holds two rotating wood rings, each fed by its own arrow
 * generator, and one balloon is placed on each ring. The top generator supplies the left ring's
 * arrows plus one for the left balloon, and the bottom generator supplies the right ring's arrows
 * plus one for the right balloon. One balloon, picked at random, pays coins. Each new arrow is
 * drawn from a generator chosen in proportion to the arrows it still holds, and the remaining
 * count is the sum of both.
 */
using System;
using UnityEngine;

namespace Archery
{
	/*
         * 第3关
         * 安排2个有支点的盘子
         * 气球安排到随机的盘子中
         */
    public class Level02 : SingleArrowLevel
    {
        public GameObject balloon;

        public Vector3 woodLocation;
        public RotateSpeed woodRotateSpeed;
        public bool enableWoodReserve;
        public RotateSpeed woodReverseSpeed;

        /// <summary>
        /// Feeds the left ring; the inherited arrowGenerator feeds the right ring.
        /// </summary>
        public ArrowGenerator arrowGeneratorTop;

        GameObject woodGroup;
        GameObject woodLeft;
        GameObject woodRight;
        GameObject balloonLeft;
        GameObject balloonRight;

        /// <summary>
        /// Generator of the most recent arrow; generateArrow sets it and GetCurrentArrowGenerator
        /// returns it.
        /// </summary>
        private ArrowGenerator currentArrowGenerator;

        protected override void Start()
        {
            int leftCount;
            int rightCount;
            // Ring counts per prefab are 5+5, 6+4 or 7+3, and the balloons add one arrow each
            // below, so the level holds 12 arrows in every case.
            GameObject woodPrefab = loadRandomWood(out leftCount, out rightCount);
            woodGroup = Instantiate(woodPrefab, woodLocation, Quaternion.identity);
            woodLeft = Utils.findChildByTag(woodGroup, Global.TAG_WoodLeft);
            woodRight = Utils.findChildByTag(woodGroup, Global.TAG_WoodRight);

            Color[] colors = ColorArray.getRandomColors(4);
            int[] colorCounts = {leftCount,rightCount,1,1};
            arrowGeneratorTop.AddColorRange(colors[0], leftCount);
            arrowGenerator.AddColorRange(colors[1], rightCount);
            arrowGeneratorTop.AddColorRange(colors[2], 1);
            arrowGenerator.AddColorRange(colors[3], 1);

            // Must run after woodLeft and woodRight are found and before the balloons are colored,
            // since it creates balloonLeft and balloonRight.
            randomBalloon(leftCount,rightCount);

            Utils.changeSelfColor(woodLeft, colors[0]);
            Utils.changeSelfColor(woodRight, colors[1]);
            Utils.changeSelfColor(balloonLeft, colors[2]);
            Utils.changeSelfColor(balloonRight, colors[3]);

            Rotator rotator = woodGroup.GetComponent<Rotator>();
            rotator.SetRotateSpeed(woodRotateSpeed);
            if (enableWoodReserve)
            {
                rotator.reverse = true;
                rotator.SetReverseRotateSpeed(woodReverseSpeed);
            }

            GameObject singleBalloon;
            // Both balloons stay in the scene; only the one picked here gets the coin behaviour.
            int randomBalloonIndex = UnityEngine.Random.Range(0, 2);
            if (randomBalloonIndex == 0)
            {
                singleBalloon = balloonLeft;
            }
            else
            {
                singleBalloon = balloonRight;
            }
            GameUtils.enableBalloonCoin(singleBalloon);

            base.Start();

            //弹出引导
            if (!LevelManager.HasLevelGuideShown())
            {
                DialogController.instance.ShowDialog(DialogType.LEVEL_GUIDE);
            }
        }

        void randomBalloon(int leftCount,int rightCount)
        {
            float minDegree = 90f;
            float maxDegree = 450f;
            // 360f makes this float arithmetic. Example: counts of 6 and 4 give 360·6/10 + 90 =
            // 306, so the left balloon lands in 105–291 degrees and the right one in 321–435, 15
            // degrees clear of each boundary.
            float degreeDivide = 360f * leftCount / (leftCount + rightCount) + minDegree;
            Debug.Log("degreeDivide:" + degreeDivide);
            float balloonMargin = 15f;
            float startDegreeLeft = UnityEngine.Random.Range(minDegree + balloonMargin, degreeDivide - balloonMargin);
            float startDegreeRight = UnityEngine.Random.Range(degreeDivide + balloonMargin, maxDegree - balloonMargin);

            balloonLeft = Instantiate(balloon, Vector3.zero, Quaternion.identity);
            Vector3 startLocationLeft= GameUtils.CircleOutterLocationByDegree(woodLeft, balloonLeft, startDegreeLeft);
            balloonLeft.transform.position = startLocationLeft;
            // Turns the balloon by its angle less 90 degrees about z, then parents it to the ring;
            // SetParent keeps the world position by default, so the balloon stays in place and
            // turns with the ring.
            balloonLeft.transform.Rotate(new Vector3(0f, 0f, startDegreeLeft - 90f));
            balloonLeft.transform.SetParent(woodLeft.transform);

            balloonRight = Instantiate(balloon, Vector3.zero, Quaternion.identity);
            Vector3 startLocationRight = GameUtils.CircleOutterLocationByDegree(woodRight, balloonRight, startDegreeRight);
            balloonRight.transform.position = startLocationRight;
            balloonRight.transform.Rotate(new Vector3(0f, 0f, startDegreeRight - 90f));
            balloonRight.transform.SetParent(woodRight.transform);
        }

        public static GameObject loadRandomWood(out int leftCount,out int rightCount)
        {
            // Integer Range excludes its upper bound, so 0, 1 and 2 are equally likely; default
            // shares case 0's values.
            int randIndex = UnityEngine.Random.Range(0, 3);

            string resourcePath;
            switch (randIndex)
            {
                case 1:
                    leftCount = 6;
                    rightCount = 4;
                    resourcePath = "Prefabs/WoodGroup_3x2";
                    break;
                case 2:
                    leftCount = 7;
                    rightCount = 3;
                    resourcePath = "Prefabs/WoodGroup_7x3";
                    break;
                case 0:
                default:
                    leftCount = 5;
                    rightCount = 5;
                    resourcePath = "Prefabs/WoodGroup_1x1";
                    break;
            }
            return Resources.Load<GameObject>(resourcePath);
        }


        protected override int getArrowLeftCount()
        {
            // Sum of both generators, so a win needs both of them empty.
            return arrowGenerator.getArrowLeftCount() + arrowGeneratorTop.getArrowLeftCount();
        }

        protected override GameObject generateArrow()
        {
            GameObject currentArrow;
            int bottomCount = arrowGenerator.getArrowLeftCount();
            int topCount = arrowGeneratorTop.getArrowLeftCount();
            // Both operands test topCount, so bottomCount is not checked here.
            if (topCount > 0 && topCount > 0)
            {
                // Picks a generator weighted by its stock: with 3 bottom and 1 top, indices 0–2
                // choose bottom and 3 chooses top, a 3-in-4 chance.
                int randIndex= UnityEngine.Random.Range(0,bottomCount+topCount);
                if (randIndex < bottomCount)
                {
                    currentArrow = arrowGenerator.generateArrow();
                    currentArrowGenerator = arrowGenerator;
                }
                else
                {
                    currentArrow = arrowGeneratorTop.generateArrow();
                    currentArrowGenerator = arrowGeneratorTop;
                }
            }
            else if(topCount > 0)
            {
                currentArrow = arrowGeneratorTop.generateArrow();
                currentArrowGenerator = arrowGeneratorTop;
            }
            else
            {
                currentArrow = arrowGenerator.generateArrow();
                currentArrowGenerator = arrowGenerator;
            }
            
            return currentArrow;
        }

        protected override ArrowGenerator GetCurrentArrowGenerator()
        {
            return currentArrowGenerator;
        }
    }
}
