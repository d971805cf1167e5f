/*
 * Spawns one of seven balloon group prefabs at random, lets it fall while the game runs, and deals
 * horizontally moving arrows so each colour appears once per round. Start resolves speeds and
 * creates one random colour per arrowCountArray entry with that entry's arrow count. It then loads
 * and instantiates the group at balloonGroupPosition, colours its balloons in rotation and marks
 * two coins. generateArrow keeps the round in tempColorList and prunes colours the generator has
 * run out of. Firing positions are captured for GetCurrentArrowPosition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Archery
{
    public class Level22 : SingleArrowLevel
    {

        /// <summary>
        /// Not set in the inspector; Start instantiates it, and Update moves it.
        /// </summary>
        private GameObject balloonGroup;
        public BalloonVerticalSpeed balloonVerticalSpeed;
        public ArrowSpeedLevel arrowHorizontalSpeed;
        public float arrowHorizontalLimit;
        /// <summary>
        /// One entry per colour; for example, {3, 2} gives two colours with three and two arrows.
        /// </summary>
        public int[] arrowCountArray;
        public Vector3 balloonGroupPosition;
        private float arrowSpeed;

        private float balloonSpeed;
 
        private Vector3 currentArrowPosition;
 
        private List<Color> colorList = new List<Color>();
        private List<Color> tempColorList = new List<Color>();
        override protected void Start()
        {
            // speed init
            arrowSpeed = GameUtils.GetArrowSpeed(arrowHorizontalSpeed);
            balloonSpeed = GameUtils.GetBalloonVerticalSpeed(balloonVerticalSpeed);

            Color[] colorArray = ColorArray.getRandomColors(arrowCountArray.Length);

            // 随机颜色
            for (int i = 0; i < arrowCountArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], arrowCountArray[i]);
                colorList.Add(colorArray[i]);
            }

            // 气球组
            int groupType = UnityEngine.Random.Range(1,8);
            string path = "Prefabs/Game/BalloonGroup" + groupType;
            Debug.Log("balloonGroupPath:"+path);
            GameObject balloonGroupPrefab = Resources.Load<GameObject>(path);
            // Instantiated at balloonGroupPosition with no rotation and kept in balloonGroup for
            // Update.
            balloonGroup = Instantiate<GameObject>(balloonGroupPrefab,balloonGroupPosition,Quaternion.identity);
            // 随机颜色的气球
            List<GameObject> balloonList = Utils.findChildrenByTag(balloonGroup, Global.TAG_Balloon);
            for (int i = 0; i < balloonList.Count; i++)
            {
                // Colours cycle over however many colours arrowCountArray defined.
                int index = i % colorArray.Length;
                GameObject balloon = balloonList[i];
                Utils.changeAllColor(balloon, colorArray[index]);
            }

            GameUtils.randomBalloonCoin(balloonList, 2);

            base.Start();
        }

        override protected void Update()
        {
            base.Update();
            if (gameStatus == GameStatus.Started)
            {
                balloonGroup.transform.Translate(Vector3.down * balloonSpeed * Time.deltaTime);
            }
        }

        override protected GameObject generateArrow()
        {
            // A colour the generator has run out of no longer waits for its turn in this round.
            tempColorList.RemoveAll(c => !arrowGenerator.hasColor(c));
            if (tempColorList.Count == 0)
            {
                // The refill brings back every colour, exhausted ones too; the next call's
                // RemoveAll drops them again.
                tempColorList.AddRange(colorList);
            }

            Color color = arrowGenerator.peekColor();

            // Peeks until it finds a colour not yet used this round; the round holds only colours
            // the generator still has.
            while (!tempColorList.Contains(color))
            {
                color = arrowGenerator.peekColor();
            }

            tempColorList.Remove(color);

            // Taken out of the generator before an arrow of that colour is built.
            arrowGenerator.removeColor(color);

            GameObject currentArrow = arrowGenerator.generateArrow(color);
            onArrowGenerated(currentArrow);

            return currentArrow;
        }

        void onArrowGenerated(GameObject currentArrow)
        {
            // Horizontal movement is always on in this level and is skipped only when no arrow
            // exists.
            if (currentArrow != null)
            {
                currentArrow.GetComponent<ArrowController>().enableHorizontalMove(arrowSpeed, arrowHorizontalLimit);
            }
        }

        override protected void beforeArrowFired(GameObject arrow)
        {
            currentArrowPosition = arrow.transform.position;
        }

        override protected Vector3 GetCurrentArrowPosition()
        {
            // Firing-time snapshot, not the live transform.
            return currentArrowPosition;
        }

        override protected void onArrowReset(GameObject arrow)
        {
            // Restarts movement on each reset arrow.
            arrow.GetComponent<ArrowController>().EnableMovement();
        }

    }
}//end of namespace
