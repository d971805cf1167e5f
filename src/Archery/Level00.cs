/*
 * First level: one wood target and no balloon. The wood gets a random color, the generator gets
 * six arrows of that color, and the guide dialog opens if it has not been seen.
 */
using UnityEngine;

namespace Archery
{
    /*
        * 第一关
        * 一个wood圈
        * 没有气球
        */
    public class Level00 : SingleArrowLevel
    {
        public GameObject wood;
        
        protected override void Start()
		{
            Color color = ColorArray.randomColor();
            Utils.changeAllColor(wood, color);
            arrowGenerator.AddColorRange(color, GetLevelArrowCount());
            base.Start();

            //弹出引导
            if (!LevelManager.HasLevelGuideShown())
            {
                DialogController.instance.ShowDialog(DialogType.LEVEL_GUIDE);
            }
        }

        protected override int GetLevelArrowCount()
        {
            return 6;
        }
    }
}
