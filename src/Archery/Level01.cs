/*
 * Second level: a wood target and one coin balloon in two random colors. The generator receives
 * Global.ArrowCount − 1 arrows in the wood's color and one in the balloon's, and the guide dialog
 * opens if it has not been seen.
 */
using UnityEngine;

namespace Archery
{
	/*
		 * 第二关
		 * 大家开始介入气球
		 */
	public class Level01 : SingleArrowLevel
	{
        public GameObject wood;
        public GameObject balloon;
        // Use this for initialization
        protected override void Start()
		{
            Color[] colors = ColorArray.getRandomColors(2);
            arrowGenerator.AddColorRange(colors[0], Global.ArrowCount - 1);
            arrowGenerator.AddColorRange(colors[1], 1);
            Utils.changeAllColor(wood, colors[0]);
            Utils.changeSelfColor(balloon, colors[1]);
            GameUtils.enableBalloonCoin(balloon);
			base.Start();

            //弹出引导
            if (!LevelManager.HasLevelGuideShown())
            {
                DialogController.instance.ShowDialog(DialogType.LEVEL_GUIDE);
            }
		}
    }
}
