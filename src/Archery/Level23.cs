/*
 * Sets up a level where one sideways-sliding arrow is shot at a falling column of six balloon
 * pairs, each pair placed at a random x position. Start gives each colour its arrow count in the
 * generator, spawns and colours the balloons, and then calls the base Start. That base Start
 * generates the first arrow. generateArrow hands out each remaining colour once per round. The
 * arrow's position at the moment of firing is saved, so a rescue puts the arrow back where it was
 * shot from.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;
using System;

namespace Archery
{
    public class Level23 : SingleArrowLevel
    {
        public GameObject balloonGroup;
        public BalloonVerticalSpeed balloonVerticalSpeed;
        public ArrowSpeedLevel arrowHorizontalSpeed;

        public float arrowHorizontalLimit;
        public int[] arrowCountArray;
        public GameObject balloonPair;

        public float balloonScreenLimit;
        public float balloonPairHeight;
        public float balloonPairLimit;

        private float arrowSpeed;
        private float balloonSpeed;
        private Vector3 currentArrowPosition;


        /// <summary>
        /// Every colour used in this level, in the order it was assigned; each new round is
        /// refilled from this list.
        /// </summary>
        private List<Color> colorList = new List<Color>();
        /// <summary>
        /// Colours still owed in the current round; generateArrow empties this list and refills it.
        /// </summary>
        private List<Color> tempColorList = new List<Color>();

        protected override void Start()
        {
            arrowSpeed = GameUtils.GetArrowSpeed(arrowHorizontalSpeed);
            balloonSpeed = GameUtils.GetBalloonVerticalSpeed(balloonVerticalSpeed);

            // colors[i] pairs with arrowCountArray[i], so counts of {4,4,4} give three colours
            // with four arrows each.
            Color[] colors = ColorArray.getRandomColors(arrowCountArray.Length);
            for (int i = 0; i < arrowCountArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], arrowCountArray[i]);
                colorList.Add(colors[i]);
            }

            float screenWidth = Utils.ScreenToWorldSize().x - balloonScreenLimit;
            Debug.Log("screenWidth:" + screenWidth);

            float lastPosition = 0;
            // Each pass places one pair. Its x is drawn from [0, screenWidth) and redrawn until it
            // lies more than balloonPairLimit from the previous pair. The first pair is compared
            // against 0. Its y steps down by balloonPairHeight, so a group at y 5 with height 2
            // gives 5, 3, 1, -1, -3, -5.
            for (int i = 0; i < 6; i++)
            {
                float random = UnityEngine.Random.Range(0f, screenWidth);
                while (Math.Abs(random - lastPosition) <= balloonPairLimit)
                {
                    random = UnityEngine.Random.Range(0f, screenWidth);
                }
                lastPosition = random;
                float height = balloonGroup.transform.position.y - i * balloonPairHeight;
                Vector3 newPosition = new Vector3(random, height, 0);
                Debug.Log("newPosition:" + newPosition);
                GameObject obj = Instantiate(balloonPair, newPosition, Quaternion.identity);
                // Parenting the pair to balloonGroup lets Update move all pairs together and lets
                // the tag search below find them.
                obj.transform.SetParent(balloonGroup.transform);
            }

            List<GameObject> balloonList = Utils.findChildrenByTag(balloonGroup, Global.TAG_Balloon);
            for (int i = 0; i < balloonList.Count; i++)
            {
                // Balloons are coloured round-robin, so with three colours balloon 3 takes colour
                // 0 again.
                int colorIndex = i % colors.Length;
                GameObject target = balloonList[i];
                Utils.changeAllColor(target, colors[colorIndex]);
            }

            GameUtils.randomBalloonCoin(balloonList, 2);

            // This runs after the colours are registered, because the base Start generates the
            // first arrow from the generator.
            base.Start();

        }

        protected override void Update()
        {
            base.Update();

            if (gameStatus == GameStatus.Started)
            {
                // The group falls balloonSpeed world units per second, independent of frame rate,
                // and only while the game is started.
                balloonGroup.transform.Translate(Vector3.down * balloonSpeed * Time.deltaTime);
            }
        }

        protected override GameObject generateArrow()
        {
            // A colour the generator has run out of no longer waits for its turn in this round.
            tempColorList.RemoveAll(c => !arrowGenerator.hasColor(c));
            // An empty list starts a new round from the full colour list.
            if (tempColorList.Count == 0)
            {
                tempColorList.AddRange(colorList);
            }


            Color peekColor = arrowGenerator.peekColor();

            // Keeps peeking until the generator offers a colour not yet used this round; the round
            // holds only colours the generator still has.
            while (!tempColorList.Contains(peekColor))
            {
                peekColor = arrowGenerator.peekColor();
            }
            tempColorList.Remove(peekColor);

            arrowGenerator.removeColor(peekColor);

            GameObject go = arrowGenerator.generateArrow(peekColor);

            onArrowGenerated(go);

            return go;
        }

        private void onArrowGenerated(GameObject currentArrow)
        {
            if (currentArrow != null)
            {
                // Each new arrow starts sliding sideways at arrowSpeed, within
                // arrowHorizontalLimit.
                currentArrow.GetComponent<ArrowController>().enableHorizontalMove(arrowSpeed, arrowHorizontalLimit);
            }
        }

        protected override void beforeArrowFired(GameObject arrow)
        {
            // The arrow keeps moving, so its position at firing is stored for
            // GetCurrentArrowPosition. The base rescue uses this value instead of the generator's
            // fixed location.
            currentArrowPosition = arrow.transform.position;
        }

        protected override Vector3 GetCurrentArrowPosition()
        {
            return currentArrowPosition;
        }

        protected override void onArrowReset(GameObject arrow)
        {
            // After a rescue reset, movement is switched back on so the returned arrow slides
            // again.
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}
