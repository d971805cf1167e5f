/*
 * Sets up a wood group where each wood piece keeps one random stuck arrow, plus balloons to pop.
 * There are four arrow colours: three colours with one arrow each, and nine arrows of a fourth
 * colour. The wood takes the fourth colour, while the balloons cycle through the first three.
 * Arrows spin before firing and flip direction after each shot when reverse rotation is on. The
 * angle at firing is saved for a rescue.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Archery
{
    public class Level27 : SingleArrowLevel
    {
        public GameObject woodGroup;

        public RotateSpeed arrowRotateSpeed;
        public bool arrowReverseRotate;
        public RotateSpeed arrowReverseRotateSpeed;

        private bool isClockWise;
        private Vector3 currentArrowRotation;
        protected override void Start()
        {

            List<GameObject> woodList = Utils.findChildrenByTag(woodGroup, Global.TAG_Wood);

            for (int i = 0; i < woodList.Count; i++)
            {
                List<GameObject> arrowList = Utils.findChildrenByTag(woodList[i], Global.TAG_Arrow);
                // For each wood piece, one random arrow child survives and the others are
                // destroyed.
                int myIndex = Random.Range(0, arrowList.Count);
                for (int j = 0; j < arrowList.Count; j++)
                {
                    if (myIndex != j)
                    {
                        Destroy(arrowList[j]);
                    }
                }
            }


            // Index 3 is the wood colour; indices 0 to 2 are the balloon colours with one arrow
            // each, 12 arrows in all.
            int[] arrowArray = new int[] { 1, 1, 1, 9 };

            Color[] colors = ColorArray.getRandomColors(arrowArray.Length);
            for (int i = 0; i < arrowArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], arrowArray[i]);
            }

            // The group is painted first, so the balloon loop below sets the balloons' final
            // colours.
            Utils.changeAllColor(woodGroup, colors[3]);

            List<GameObject> balloonList = Utils.findChildrenByTag(woodGroup, Global.TAG_Balloon);
            for (int i = 0; i < balloonList.Count; i++)
            {
                // Length - 1 is 3, so balloons cycle through colours 0, 1 and 2 and never take the
                // wood colour.
                int colorIndex = i % (arrowArray.Length - 1);
                GameObject target = balloonList[i];
                Utils.changeAllColor(target, colors[colorIndex]);

            }
            GameUtils.randomBalloonCoin(balloonList, 1);

            base.Start();
        }

        protected override GameObject generateArrow()
        {

            GameObject go = base.generateArrow();

            onArrowGenerated(go);

            return go;
        }
        private void onArrowGenerated(GameObject currentArrow)
        {
            if (currentArrow != null)
            {
                currentArrow.GetComponent<ArrowController>().enableRotation(arrowRotateSpeed, arrowReverseRotate, arrowReverseRotateSpeed, isClockWise);
            }
        }

        protected override void beforeArrowFired(GameObject arrow)
        {
            if (arrowReverseRotate)
            {
                // The next arrow starts spinning opposite to how this one was turning.
                isClockWise = !arrow.GetComponent<ArrowController>().IsRotateClockWise();
            }
            currentArrowRotation = arrow.transform.eulerAngles;
        }

        protected override Vector3 GetCurrentArrowRotation()
        {
            return currentArrowRotation;
        }

        protected override void onArrowReset(GameObject arrow)
        {
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}
