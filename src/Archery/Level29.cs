/*
 * Two wood pieces, top and bottom, each take one of two colours, with six arrows per colour. Every
 * arrow swings back and forth within degreeRange before it is fired. When the game ends, the
 * rotators on both wood pieces are stopped so they freeze in place.
 */
using UnityEngine;

namespace Archery
{
    public class Level29 : SingleArrowLevel
    {
        public GameObject woodTop;
        public GameObject woodBottom;

        public RotateSpeed arrowRotateSpeed;
        public RotateSpeed arrowReverseRotateSpeed;

        public float degreeRange;
        protected override void Start()
        {
            // colors[0] goes to woodTop and colors[1] to woodBottom, so each colour's six arrows
            // match one wood piece.
            int[] arrowArray = new int[] { 6, 6 };

            Color[] colors = ColorArray.getRandomColors(arrowArray.Length);
            for (int i = 0; i < arrowArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], arrowArray[i]);
            }

            Utils.changeAllColor(woodTop, colors[0]);
            Utils.changeAllColor(woodBottom, colors[1]);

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
                // Each new arrow's swing is limited to degreeRange.
                currentArrow.GetComponent<ArrowController>().enableRangeRotation(arrowRotateSpeed, arrowReverseRotateSpeed, degreeRange);
            }
        }
        protected override void onGameEnd()
        {
            GameUtils.StopRotator(woodTop);
            GameUtils.StopRotator(woodBottom);

        }
    }
}
