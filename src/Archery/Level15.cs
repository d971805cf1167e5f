/*
 * Lays out twelve balloons in two rows of six across the screen, top and bottom groups, each
 * driven by its own BalloonHeadTailMovement. Three random colours are queued in the arrow
 * generator at four arrows each, and the balloons are coloured in rotation. Both movements are
 * initialised with balloonLimit and started, and one coin goes to a balloon in each row before
 * base.Start().
 */
using UnityEngine;
using System;

namespace Archery
{
    public class Level15 : SingleArrowLevel
    {
        public GameObject balloon;
        public GameObject balloonGroupTop;
        public GameObject balloonGroupBottom;
        public float balloonLimit;
        public BalloonHeadTailMovement balloonTopMovement;
        public BalloonHeadTailMovement balloonBottomMovement;
        override protected void Start()
        {
            Color[] colorArray = ColorArray.getRandomColors(3);
            int[] count = { 4, 4, 4 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
            }

            //气球
            int balloonCount = 12;

            int subCount = balloonCount / 2;

            // Leftmost balloon x: the negated ScreenToWorldSize().x plus the balloon's half-width
            // taken from its bounds extents.
            float left = -Utils.ScreenToWorldSize().x + Utils.getBounds(balloon).extents.x;

            GameObject[] balloonList = new GameObject[balloonCount];
            for (int i = 0; i < balloonCount; i++)
            {                
                GameObject balloonCurrent = Instantiate<GameObject>(balloon, Vector3.zero, Quaternion.identity);

                Transform parent = null;

                // The first subCount (6) balloons go to the top group, the rest to the bottom.
                if (i < subCount) {
                    parent = balloonGroupTop.transform;
                }else{
                    parent = balloonGroupBottom.transform;
                }

                balloonCurrent.transform.SetParent(parent);

                // Column is i % subCount, spaced by balloonLimit; for example, i = 8 lands in
                // column 2 of the bottom row at left + 2 * balloonLimit.
                float x = left + (i % subCount)*balloonLimit;
               
                // World position is set after parenting, with y taken from the row's group.
                balloonCurrent.transform.position = new Vector3(x, parent.position.y,0);

                balloonList[i] = balloonCurrent;
                // i % 3 over six columns gives each row two balloons of every colour.
                int colorIndex = i % colorArray.Length;
                Utils.changeSelfColor(balloonCurrent, colorArray[colorIndex]);
            }

            balloonTopMovement.init(balloonLimit);
            balloonTopMovement.EnableMovement();

            balloonBottomMovement.init(balloonLimit);
            balloonBottomMovement.EnableMovement();

            int subBalloonCount = balloonList.Length / 2;
            // Upper bounds are exclusive, so one coin falls in indices 0-5 (top row) and one in
            // 6-11 (bottom row).
            int randomIndex = UnityEngine.Random.Range(0, subBalloonCount);
            GameUtils.enableBalloonCoin(balloonList[randomIndex]);


            randomIndex = UnityEngine.Random.Range(subBalloonCount, balloonList.Length);
            GameUtils.enableBalloonCoin(balloonList[randomIndex]);
        
            base.Start();
        }
    }
}//end of namespace
