/*
 * Holds the game's shared tuning values as static readonly fields: tag names for scene objects,
 * three-tier speed and duration tables for rotators, arrows and balloons, delays, and coin
 * amounts. Other classes read these fields directly; for example, WallController checks
 * TAG_Balloon and passes GAME_END_DELAY when a level fails.
 */
using UnityEngine;

namespace Archery
{
    public class Global
    {
        public static readonly float ArrowForce = 100;

        public static readonly int ArrowCount = 12;

        /// <summary>
        /// These tag strings are compared with CompareTag, so each one must exactly match a tag
        /// name defined in the Unity project.
        /// </summary>
        public static readonly string TAG_Wood = "Wood";
        public static readonly string TAG_Wall = "Wall";
        public static readonly string TAG_ArrowWall = "ArrowWall";
        public static readonly string TAG_Arrow = "Arrow";

        public static readonly string TAG_Balloon = "Balloon";

        public static readonly string TAG_ArrowGenerator = "ArrowGenerator";

        public static readonly string TAG_WoodLeft = "WoodLeft";
        public static readonly string TAG_WoodRight = "WoodRight";
        public static readonly string TAG_WoodTop = "WoodTop";

        public static readonly string TAG_BalloonLeft = "BalloonLeft";
        public static readonly string TAG_BalloonRight = "BalloonRight";
        public static readonly string TAG_BalloonTop = "BalloonTop";

        /// <summary>
        /// Each table has a Fast, a Medium and a Slow tier. The rates grow from Slow to Fast, while
        /// the rotate durations shrink, so Fast pairs the highest rate with the shortest duration.
        /// </summary>
        public static readonly float Rotate_Fast = 140;
        public static readonly float Rotate_Medium = 110;
        public static readonly float Rotate_Slow = 80;

        public static readonly float Rotate_Duration_Fast = 2.6f;
        public static readonly float Rotate_Duration_Medium = 3.3f;
        public static readonly float Rotate_Duration_Slow = 4.5f;

        public static readonly float Arrow_Speed_Fast = 9;
        public static readonly float Arrow_Speed_Medium = 6;
        public static readonly float Arrow_Speed_Slow = 3;

        public static readonly float Balloon_Vertical_Fast = 0.9f;
        public static readonly float Balloon_Vertical_Medium = 0.6f;
        public static readonly float Balloon_Vertical_Slow = 0.3f;

        public static readonly float Balloon_Horizontal_Fast = 9;
        public static readonly float Balloon_Horizontal_Medium = 6;
        public static readonly float Balloon_Horizontal_Slow = 3;

        public static readonly float GAME_END_DELAY = 1.0f;
        public static readonly float GAME_SUCCESS_DELAY = 1.5f;
        public static readonly float SHOW_AD_DELAY = 0.5f;

        public static readonly float ARROW_RESET_DURATION = 0.5f;

        public static readonly int COIN_LEVEL_REWARD = 20;
        public static readonly int COIN_LEVEL_COST = 20;
        public static readonly int COIN_AD_REWARD =20;

        public static readonly bool PAUSE_WHEN_FAILED;

        /// <summary>
        /// Returns true only when Debug.isDebugBuild holds (the Editor or a development build) and
        /// PAUSE_WHEN_FAILED is set; a release build gets false whatever the flag holds.
        /// </summary>
        public static bool PauseWhenGameFailed()
        {
            return Debug.isDebugBuild && Global.PAUSE_WHEN_FAILED;
        }
    }
}
