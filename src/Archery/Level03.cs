/*
 * Builds a level from one of three two-ring prefabs, using a single generator and one surviving
 * balloon. The chosen prefab decides the ring arrow counts, and arrows for both rings plus one for
 * the balloon all go into the one generator. The rings and the kept balloon take three random
 * colors, the other balloon is destroyed, and the level total is reported as a fixed 9.
 */
using System;
using UnityEngine;

namespace Archery
{
	public class Level03 : SingleArrowLevel
	{
        public GameObject balloon;

        public Vector3 woodLocation;
        public RotateSpeed woodRotateSpeed;
        public bool enableWoodReserve;
        public RotateSpeed woodReverseSpeed;

        GameObject woodGroup;
        GameObject woodLeft;
        GameObject woodRight;
        GameObject balloonLeft;
        GameObject balloonRight;

        protected override void Start()
		{

            int leftCount;
            int rightCount;
            // Each choice gives ring counts that add to 8, so with the balloon arrow the generator
            // holds 4+4+1, 5+3+1 or 6+2+1 = 9 arrows, the value GetLevelArrowCount returns.
            GameObject woodPrefab = loadRandomWood(out leftCount, out rightCount);
            woodGroup = Instantiate(woodPrefab, woodLocation, Quaternion.identity);
			woodLeft= Utils.findChildByTag(woodGroup, Global.TAG_WoodLeft);
			woodRight= Utils.findChildByTag(woodGroup, Global.TAG_WoodRight);

            Color[] colors = ColorArray.getRandomColors(3);
            int[] colorCounts = { leftCount, rightCount,1};
            // colors and colorCounts line up by index: left ring, right ring, then one arrow for
            // the balloon.
            for (int i = 0; i < colorCounts.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], colorCounts[i]);
            }

            // Creates both balloons; the code below keeps one and destroys the other.
            randomBalloon(leftCount, rightCount);

            Utils.changeSelfColor(woodLeft, colors[0]);
            Utils.changeSelfColor(woodRight, colors[1]);

            // Integer Range(0, 2) yields 0 or 1 with equal chance; the kept balloon takes
            // colors[2], the color of the single extra arrow.
            int randomBalloonIndex= UnityEngine.Random.Range(0, 2);
            if (randomBalloonIndex == 0)
            {
                GameUtils.enableBalloonCoin(balloonLeft);
                Utils.changeSelfColor(balloonLeft, colors[2]);
                GameObject.Destroy(balloonRight);
            }
            else
            {
                GameUtils.enableBalloonCoin(balloonRight);
                Utils.changeSelfColor(balloonRight, colors[2]);
                GameObject.Destroy(balloonLeft);
            }

            Rotator rotator = woodGroup.GetComponent<Rotator>();
            rotator.SetRotateSpeed(woodRotateSpeed);
            if (enableWoodReserve)
            {
                rotator.reverse = true;
                rotator.SetReverseRotateSpeed(woodReverseSpeed);
            }
            base.Start();

            //弹出引导
            if (!LevelManager.HasLevelGuideShown())
            {
                DialogController.instance.ShowDialog(DialogType.LEVEL_GUIDE);
            }


        }

        void randomBalloon(int leftCount, int rightCount)
        {
            float minDegree = 90f;
            float maxDegree = 450f;
            // Example: counts of 5 and 3 give 360·5/8 + 90 = 315, so the left balloon falls in
            // 105–300 degrees and the right one in 330–435.
            float degreeDivide =360f * leftCount / (leftCount + rightCount)+minDegree;
            Debug.Log("degreeDivide:" + degreeDivide);
            float balloonMargin = 15f;
            float startDegreeLeft = UnityEngine.Random.Range(minDegree + balloonMargin, degreeDivide - balloonMargin);
            float startDegreeRight = UnityEngine.Random.Range(degreeDivide + balloonMargin, maxDegree- balloonMargin);

            balloonLeft = Instantiate(balloon, Vector3.zero, Quaternion.identity);
            Vector3 startLocationLeft= GameUtils.CircleOutterLocationByDegree(woodLeft, balloonLeft, startDegreeLeft);
            balloonLeft.transform.position = startLocationLeft;
            balloonLeft.transform.Rotate(new Vector3(0f, 0f, startDegreeLeft - 90f));
            // Parented after positioning, so it keeps this place and turns with its ring.
            balloonLeft.transform.SetParent(woodLeft.transform);

            balloonRight = Instantiate(balloon, Vector3.zero, Quaternion.identity);
            Vector3 startLocationRight = GameUtils.CircleOutterLocationByDegree(woodRight, balloonRight, startDegreeRight);
            balloonRight.transform.position = startLocationRight;
            balloonRight.transform.Rotate(new Vector3(0f, 0f, startDegreeRight - 90f));
            balloonRight.transform.SetParent(woodRight.transform);
        }

        public static GameObject loadRandomWood(out int leftCount, out int rightCount)
        {
            // Gives 0, 1 or 2 with equal chance; default shares case 0's counts of 4 and 4.
            int randIndex = UnityEngine.Random.Range(0, 3);

            string resourcePath;
            switch (randIndex)
            {
                case 1:
                    leftCount = 5;
                    rightCount = 3;
                    resourcePath = "Prefabs/WoodGroup_3x2";
                    break;
                case 2:
                    leftCount = 6;
                    rightCount = 2;
                    resourcePath = "Prefabs/WoodGroup_7x3";
                    break;
                case 0:
                default:
                    leftCount = 4;
                    rightCount =4;
                    resourcePath = "Prefabs/WoodGroup_1x1";
                    break;
            }
            return Resources.Load<GameObject>(resourcePath);
        }

        /// <summary>
        /// The base uses this for the fired count (9 − arrows left) and so for the rescue check; it
        /// matches the 9 arrows added in Start.
        /// </summary>
        protected override int GetLevelArrowCount()
        {
            return 9;
        }
    }
}
