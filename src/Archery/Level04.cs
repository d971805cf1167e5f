/*
 * One wood and a set of balloons: the generator gets 9 arrows in the wood's color and one per
 * balloon color, the balloons take colors 1 to 3 in order, and one random balloon pays coins.
 */
using System;
using UnityEngine;

namespace Archery
{
    public class Level04 : SingleArrowLevel
    {
        public GameObject wood;
        public GameObject[] balloons;

        protected override void Start()
        {
            Color[] colors=ColorArray.getRandomColors(4);
            // Balloon i uses colors[i + 1], so the balloons array can hold at most three entries.
            int[] colorCounts = new int[] { 9, 1, 1, 1 };
            for (int i = 0; i < colors.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], colorCounts[i]);
            }
            Utils.changeAllColor(wood, colors[0]);
            for (int i = 0; i < balloons.Length; i++)
            {
                Utils.changeAllColor(balloons[i], colors[i + 1]);
            }

            int enableIndex= UnityEngine.Random.Range(0, balloons.Length);
            GameUtils.enableBalloonCoin(balloons[enableIndex]);

            base.Start();

            
        }
        
    }
}
