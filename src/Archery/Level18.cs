/*
 * Drives a falling balloon group with arrows from two generators, optionally making every arrow
 * slide vertically. Start resolves speeds, splits four random colours unevenly between
 * arrowGenerator and arrowGeneratorRight, colours the group's children in rotation and marks two
 * coins. Update moves the group down while the game is Started. generateArrow picks a generator at
 * random among those with arrows left and remembers it for GetCurrentArrowGenerator.
 * getArrowLeftCount sums both, and beforeArrowFired captures the firing position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    public class Level18 : SingleArrowLevel
    {
        public GameObject balloonGroup;
        public BalloonVerticalSpeed balloonVerticalSpeed;
        public bool arrowVerticalMove; //箭竖直移动
        public ArrowSpeedLevel arrowSpeedLevel;
        public float arrowVerticalLimit;

        /**
        生成射出的箭
        */
        public ArrowGenerator arrowGeneratorRight;

        private float balloonSpeed;
        private float arrowSpeed;
    
        /// <summary>
        /// Last generator chosen in generateArrow; null until the first arrow.
        /// </summary>
        private ArrowGenerator currentArrowGenerator;
        private Vector3 currentArrowPosition;

        override protected void Start()
        {
            // speed init
            balloonSpeed = GameUtils.GetBalloonVerticalSpeed(balloonVerticalSpeed);
            arrowSpeed = GameUtils.GetArrowSpeed(arrowSpeedLevel);

            // 四种颜色
            Color[] colorArray = ColorArray.getRandomColors(4);
            // Left-side counts per colour. With count2 below, each colour totals three arrows:
            // colours 0 and 1 come mostly from arrowGenerator, colours 2 and 3 mostly from
            // arrowGeneratorRight.
            int[] count1 = { 2, 2, 1, 1 };

            // count1.Length is 4, matching the four colours requested.
            for (int i = 0; i < count1.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count1[i]);
            }


            int[] count2 = { 1, 1, 2, 2 };
            for (int i = 0; i < count2.Length; i++)
            {
                arrowGeneratorRight.AddColorRange(colorArray[i], count2[i]);
            }

            // 随机颜色的气球
            int childCount = balloonGroup.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Children are coloured in turn by i % 4 regardless of tag; only Balloon-tagged
                // ones are coin candidates.
                int index = i % colorArray.Length;
                GameObject child = balloonGroup.transform.GetChild(i).gameObject;
                Utils.changeAllColor(child, colorArray[index]);
            }

            List<GameObject> balloonList = Utils.findChildrenByTag(balloonGroup, Global.TAG_Balloon);
            GameUtils.randomBalloonCoin(balloonList, 2);

            base.Start();
        }

        override protected void Update()
        {
            base.Update();

            // 进行移动
            if (gameStatus == GameStatus.Started)
            {
                // Fall speed is per second via Time.deltaTime, and the group moves only while the
                // game is Started.
                balloonGroup.transform.Translate(Vector3.down * balloonSpeed * Time.deltaTime);
            }
        }
        
        override protected GameObject generateArrow() {
            
            int arrowLeftCount1 = arrowGenerator.getArrowLeftCount();
            int arrowLeftCount2 = arrowGeneratorRight.getArrowLeftCount();

            // Coin flip when both generators have arrows, otherwise the one that has arrows. When
            // both are empty, the right generator is used.
            if (arrowLeftCount1 > 0 && arrowLeftCount2 > 0){
                int index = UnityEngine.Random.Range(0, 2);
                if (index == 0) {
                    currentArrowGenerator = arrowGenerator;
                }else{
                    currentArrowGenerator = arrowGeneratorRight;
                }
            }else if(arrowLeftCount1 > 0){
                    currentArrowGenerator = arrowGenerator;
            }else {
                currentArrowGenerator = arrowGeneratorRight;
            }
            
            GameObject currentArrow = currentArrowGenerator.generateArrow();
            onArrowGenerated(currentArrow);
            return currentArrow;
        }
        
        override protected int getArrowLeftCount () {
            // Combined count so the level treats both generators as one supply.
            return arrowGenerator.getArrowLeftCount() + arrowGeneratorRight.getArrowLeftCount();
        }
        
        override protected ArrowGenerator GetCurrentArrowGenerator() {
            return currentArrowGenerator;
        }

        void onArrowGenerated(GameObject currentArrow)
        {
            // Vertical movement is enabled only when the flag is set and an arrow was produced.
            if (arrowVerticalMove && currentArrow != null)
            {
                currentArrow.GetComponent<ArrowController>().enableVerticalMove(arrowSpeed, arrowVerticalLimit);
            }
        }

		override protected void beforeArrowFired(GameObject arrow)
		{
			currentArrowPosition = arrow.transform.position;
		}
		
		override protected Vector3 GetCurrentArrowPosition()
		{
			// Returns the position stored at firing, not the arrow's live transform.
			return currentArrowPosition;
		}
		
        override protected void onArrowReset(GameObject arrow)
        {
            // Re-enabled for any reset arrow, even when arrowVerticalMove is off.
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}//end of namespace
