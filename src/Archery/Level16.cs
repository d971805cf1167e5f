/*
 * Two-row moving balloon layout fed by two arrow generators. Start queues three random colours at
 * two arrows each into both arrowGenerator and arrowGeneratorBottom, lays out twelve balloons in
 * top and bottom rows of six, starts both row movements and puts one coin in each row.
 * generateArrow picks which generator supplies the next arrow and records it in
 * currentArrowGenerator, which GetCurrentArrowGenerator reports. getArrowLeftCount sums both
 * generators.
 */
using UnityEngine;
using System;

namespace Archery
{
    public class Level16 : SingleArrowLevel
    {
        public GameObject balloon;
        public GameObject balloonGroupTop;
        public GameObject balloonGroupBottom;
        public float balloonLimit;
        public BalloonHeadTailMovement balloonTopMovement;
        public BalloonHeadTailMovement balloonBottomMovement;
        public ArrowGenerator arrowGeneratorBottom;

	
	/// <summary>
	/// Generator that produced the latest arrow; null until generateArrow first runs.
	/// </summary>
	private ArrowGenerator currentArrowGenerator;
	
        override protected void Start()
        {
            Color[] colorArray = ColorArray.getRandomColors(3);
            int[] count = { 2, 2, 2 }; //间隔控制（作用要强于限制个数）

            for (int i = 0; i < colorArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colorArray[i], count[i]);
		// Both generators get the same colours and counts, so each colour has four arrows in
		// total.
		arrowGeneratorBottom.AddColorRange(colorArray[i], count[i]);
            }

            //气球
            int balloonCount = 12;

            int subCount = balloonCount / 2;

            // Leftmost x: the negated ScreenToWorldSize().x plus the balloon's half-width.
            float left = -Utils.ScreenToWorldSize().x + Utils.getBounds(balloon).extents.x;

            GameObject[] balloonList = new GameObject[balloonCount];
            for (int i = 0; i < balloonCount; i++)
            {                
                GameObject balloonCurrent = Instantiate<GameObject>(balloon, Vector3.zero, Quaternion.identity);

                Transform parent = null;

                if (i < subCount) {
                    parent = balloonGroupTop.transform;
                }else{
                    parent = balloonGroupBottom.transform;
                }

                balloonCurrent.transform.SetParent(parent);

                // Column is i % 6, spaced by balloonLimit; the first six balloons form the top row
                // and the last six the bottom.
                float x = left + (i % subCount)*balloonLimit;
               
                balloonCurrent.transform.position = new Vector3(x, parent.position.y,0);

                balloonList[i] = balloonCurrent;
                int colorIndex = i % colorArray.Length;
                Utils.changeSelfColor(balloonCurrent, colorArray[colorIndex]);
            }

            balloonTopMovement.init(balloonLimit);
            balloonTopMovement.EnableMovement();

            balloonBottomMovement.init(balloonLimit);
            balloonBottomMovement.EnableMovement();

            int subBalloonCount = balloonList.Length / 2;
            // Exclusive upper bounds put one coin among indices 0-5 and one among 6-11.
            int randomIndex = UnityEngine.Random.Range(0, subBalloonCount);
            GameUtils.enableBalloonCoin(balloonList[randomIndex]);


            randomIndex = UnityEngine.Random.Range(subBalloonCount, balloonList.Length);
            GameUtils.enableBalloonCoin(balloonList[randomIndex]);
        
            base.Start();
        }

	override protected GameObject generateArrow()
	{
		int arrowLeftCount1 = arrowGenerator.getArrowLeftCount();
		int arrowLeftCount2 = arrowGeneratorBottom.getArrowLeftCount();
		
		// When both generators have arrows, a coin flip decides, since Range(0, 2) gives 0 or 1.
		// Otherwise the one with arrows left is used.
		if (arrowLeftCount1 > 0 && arrowLeftCount2 > 0){
			int index = UnityEngine.Random.Range(0, 2);
			if (index == 0) {
				currentArrowGenerator = arrowGenerator;
			}else{
				currentArrowGenerator = arrowGeneratorBottom;
			}
		}else if(arrowLeftCount1 > 0){
			currentArrowGenerator = arrowGenerator;
		}else {
			currentArrowGenerator = arrowGeneratorBottom;
		}	
		GameObject arrow = currentArrowGenerator.generateArrow();
		return arrow;
	}
			
	override protected int getArrowLeftCount()
	{
		// Total across both generators, so the level sees the arrows as one pool.
		return arrowGenerator.getArrowLeftCount() + arrowGeneratorBottom.getArrowLeftCount();
	}
		
	override protected ArrowGenerator GetCurrentArrowGenerator() 
	{
		return currentArrowGenerator;
	}
    }
}//end of namespace
