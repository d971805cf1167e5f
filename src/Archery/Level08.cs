/*
 * Builds a level on the multiple-arrow base with a top and a bottom wood, each fed by its own
 * generator. A balloon is placed at a random angle on one of the two woods. That wood's generator
 * gets one arrow fewer in the wood's color plus one in the balloon's, so both generators hold
 * GetLevelArrowCount arrows. Both woods are colored and randomly rotated, the guide opens if
 * unseen, and GetArrowGenerators hands both generators to the base, top first.
 */
using System;
using UnityEngine;

namespace Archery
{
    public class Level08 : MultipleArrowLevel
    {
        public GameObject woodTop;
        public GameObject woodBottom;
        public GameObject balloon;

        public ArrowGenerator topArrowGenerator, bottomArrowGenerator;

        public float balloonStartDegree, balloonEndDegree;
        bool isBalloonAtTop;

        protected override void Start()
        {
            Color[] colors = ColorArray.getRandomColors(3);
            Color woodTopColor = colors[0];
            Color woodBottomColor = colors[1];
            Color balloonColor = colors[2];

            // Must run before the generators are filled, since it sets isBalloonAtTop.
            GameObject balloonWood= randomBalloon();

            int arrowCount = GetLevelArrowCount();
            if (isBalloonAtTop)
            {
                bottomArrowGenerator.AddColorRange(woodBottomColor, arrowCount);
                topArrowGenerator.AddColorRange(woodTopColor, arrowCount - 1);
                topArrowGenerator.AddColorRange(balloonColor, 1);
            }
            else
            {
                bottomArrowGenerator.AddColorRange(woodBottomColor, arrowCount-1);
                bottomArrowGenerator.AddColorRange(balloonColor, 1);
                topArrowGenerator.AddColorRange(woodTopColor, arrowCount);
            }


            Utils.changeAllColor(woodBottom, woodBottomColor);
            Utils.changeAllColor(woodTop, woodTopColor);
            Utils.changeAllColor(balloonWood, balloonColor);

            GameUtils.randomRotation(woodTop);
            GameUtils.randomRotation(woodBottom);
            GameUtils.enableBalloonCoin(balloonWood);

            base.Start();

            //弹出引导
            if (!LevelManager.HasLevelGuideShown())
            {
                DialogController.instance.ShowDialog(DialogType.LEVEL_GUIDE);
            }
        }

        GameObject randomBalloon()
        {
            GameObject bigWood;
            int woodIndex = UnityEngine.Random.Range(0, 2);
            if (woodIndex == 0)
            {
                bigWood = woodTop;
                isBalloonAtTop = true;
            }
            else
            {
                bigWood = woodBottom;
                isBalloonAtTop = false;
            }

            // The balloon is placed and parented against the child tagged Wood, not the group
            // root.
            bigWood = Utils.findChildByTag(bigWood,Global.TAG_Wood);

            // Float Range includes both ends, so the angle lies between the inspector's start and
            // end degrees.
            float startDegree= UnityEngine.Random.Range(balloonStartDegree, balloonEndDegree);
            
            GameObject balloonWood = GameObject.Instantiate(balloon, Vector3.zero, Quaternion.identity);
            Vector3 loc = GameUtils.CircleOutterLocationByDegree(bigWood, balloonWood, startDegree);
            balloonWood.transform.position = loc;
            balloonWood.transform.Rotate(new Vector3(0, 0, startDegree - 90));
            balloonWood.transform.SetParent(bigWood.transform);
            return balloonWood;
        }

        protected override ArrowGenerator[] GetArrowGenerators()
        {
            return new ArrowGenerator[]{ topArrowGenerator, bottomArrowGenerator };
        }
    }
}
