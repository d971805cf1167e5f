/*
 * Two prebuilt wood groups, each already carrying stuck arrows and a balloon, are fed by separate
 * top and bottom generators. Start keeps four random stuck arrows on the top group and two on the
 * bottom, keeps one balloon at random, and loads 7 bottom-color and 4 top-color arrows plus one
 * balloon arrow into that balloon's side. Each new arrow comes from a generator weighted by what
 * it holds and is turned by arrowRotateDegree, or 180 degrees more on the bottom. Its angles are
 * saved just before firing for GetCurrentArrowRotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Archery
{
    public class Level06 : SingleArrowLevel
    {
        public ArrowGenerator arrowGeneratorTop;

        public GameObject woodGroupTop;
        public GameObject woodGroupBottom;
        /// <summary>
        /// Angle for top arrows; bottom arrows get this plus 180 degrees.
        /// </summary>
        public float arrowRotateDegree;
        bool isBalloonAtTop;

        private ArrowGenerator currentArrowGenerator;
        /// <summary>
        /// Euler angles captured in beforeArrowFired and returned by GetCurrentArrowRotation.
        /// </summary>
        private Vector3 currentArrowRotation;

        // Use this for initialization
        protected override void Start()
        {
            // Order is bottom wood, top wood, balloon: 7 + 4 + 1 = 12 arrows in all.
            int[] colorCounts = new int[] { 7, 4, 1};
            Color[] colors = ColorArray.getRandomColors(colorCounts.Length);
            Utils.changeAllColor(woodGroupBottom, colors[0]);
            Utils.changeAllColor(woodGroupTop, colors[1]);

            int randomBalloonIndex = UnityEngine.Random.Range(0, 2);
            if (randomBalloonIndex == 0)
            {
                isBalloonAtTop = true;
            }
            else
            {
                isBalloonAtTop = false;
            }

            // Random subsets survive: 4 stuck arrows on top and 2 on the bottom.
            KeepWoodArrow(woodGroupTop, 4);
            KeepWoodArrow(woodGroupBottom, 2);

            GameObject topBalloon = Utils.findChildByTag(woodGroupTop,Global.TAG_Balloon);
            GameObject bottomBalloon = Utils.findChildByTag(woodGroupBottom, Global.TAG_Balloon);
            if (!isBalloonAtTop)
            {
                GameObject.Destroy(topBalloon);
                Utils.changeSelfColor(bottomBalloon, colors[2]);
                GameUtils.enableBalloonCoin(bottomBalloon);
            }
            else
            {
                GameObject.Destroy(bottomBalloon);
                Utils.changeSelfColor(topBalloon, colors[2]);
                GameUtils.enableBalloonCoin(topBalloon);
            }
            // The balloon arrow goes to the generator on the same side as the kept balloon, so
            // that color is shot from that side.
            arrowGenerator.AddColorRange(colors[0], colorCounts[0]);
            arrowGeneratorTop.AddColorRange(colors[1], colorCounts[1]);
            if (isBalloonAtTop)
            {
                arrowGeneratorTop.AddColorRange(colors[2], colorCounts[2]);
            }
            else
            {
                arrowGenerator.AddColorRange(colors[2], colorCounts[2]);
            }

            GameUtils.randomRotation(woodGroupTop);
            GameUtils.randomRotation(woodGroupBottom);

            base.Start();
        }
        /// <summary>
        /// 留下几只arrow，其他进行销毁
        /// </summary>
        /// <param name="woodGroup"></param>
        /// <param name="arrowCount"></param>
        void KeepWoodArrow(GameObject woodGroup, int arrowCount)
        {
            List<GameObject> arrows = Utils.findChildrenByTag(woodGroup, Global.TAG_Arrow);
            Utils.RandomList(arrows);
            // After the shuffle, entries from index arrowCount on are destroyed; if there are
            // arrowCount children or fewer, nothing is removed.
            for (int i = 0; i < arrows.Count; i++)
            {
                if (i >= arrowCount)
                {
                    GameObject.Destroy(arrows[i]);
                }
            }
        }

        /// <summary>
        /// 去除突出的气球
        /// </summary>
        /// <param name="woodGroup"></param>
        void DestroyWoodBalloon(GameObject woodGroup)
        {
            GameObject balloon = Utils.findChildByTag(woodGroup, Global.TAG_Balloon);
            GameObject.Destroy(balloon);
        }

        protected override int getArrowLeftCount()
        {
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
                // Weighted by remaining stock: with 5 bottom and 2 top, indices 0–4 pick bottom
                // and 5–6 pick top.
                int randIndex = UnityEngine.Random.Range(0, bottomCount + topCount);
                if (randIndex < bottomCount)
                {
                    currentArrow = arrowGenerator.generateArrow();
                    currentArrowGenerator = arrowGenerator;
                    onBottomArrowGenerated(currentArrow);
                }
                else
                {
                    currentArrow = arrowGeneratorTop.generateArrow();
                    currentArrowGenerator = arrowGeneratorTop;
                    onTopArrowGenerated(currentArrow);
                }
            }
            else if (topCount > 0)
            {
                currentArrow = arrowGeneratorTop.generateArrow();
                currentArrowGenerator = arrowGeneratorTop;
                onTopArrowGenerated(currentArrow);
            }
            else
            {
                currentArrow = arrowGenerator.generateArrow();
                currentArrowGenerator = arrowGenerator;
                onBottomArrowGenerated(currentArrow);
            }

            return currentArrow;
        }

        private void onTopArrowGenerated(GameObject currentArrow)
        {
            ArrowController arrowController = currentArrow.GetComponent<ArrowController>();
            arrowController.initArrow(arrowRotateDegree);
        }

        private void onBottomArrowGenerated(GameObject currentArrow)
        {
            ArrowController arrowController = currentArrow.GetComponent<ArrowController>();
            arrowController.initArrow(180 + arrowRotateDegree);
        }

        protected override ArrowGenerator GetCurrentArrowGenerator()
        {
            return currentArrowGenerator;
        }

        protected override Vector3 GetCurrentArrowRotation()
        {
            return currentArrowRotation;
        }

        protected override void beforeArrowFired(GameObject arrow)
        {
            // Saves the arrow's angles just before it is fired, so GetCurrentArrowRotation returns
            // them afterwards.
            this.currentArrowRotation = arrow.transform.eulerAngles;
        }
    }
}
