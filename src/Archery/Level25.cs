/*
 * Builds a rotating wood target chosen at random from three prefabs and makes each arrow spin
 * before it is fired. The counts returned by loadRandomWood set both the generator's arrows and
 * the colours of the wood sections. base.Start is called last, so the first arrow is generated
 * after the colours are registered. With reverse rotation on, each fired arrow flips the spin
 * direction for the next one. Each arrow's rotation at firing is saved for a rescue.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace Archery
{
    public class Level25 : SingleArrowLevel
    {
        public Vector3 woodLocation;
        public RotateSpeed woodRotateSpeed;

        public RotateSpeed arrowRotateSpeed;
        public bool arrowReverseRotate;
        public RotateSpeed arrowReverseRotateSpeed;

        /// <summary>
        /// Direction given to the next generated arrow; it stays false until an arrow is fired with
        /// reverse rotation on.
        /// </summary>
        private bool isClockWise;

        private GameObject wood;
        private Vector3 currentArrowRotation;
        protected override void Start()
        {
            int leftCount;
            int rightCount;
            int bottomCount;
            GameObject woodPrefab = loadRandomWood(out leftCount, out rightCount, out bottomCount);
            wood = Instantiate(woodPrefab, woodLocation, Quaternion.identity);
            wood.GetComponent<Rotator>().rotateSpeed = woodRotateSpeed;

            // Counts are ordered left, right, bottom, so colors[0] gets leftCount arrows.
            int[] arrowArray = new int[] { leftCount, rightCount, bottomCount };

            Color[] colors = ColorArray.getRandomColors(arrowArray.Length);
            for (int i = 0; i < arrowArray.Length; i++)
            {
                arrowGenerator.AddColorRange(colors[i], arrowArray[i]);
            }

            List<GameObject> arrowList = Utils.findChildrenByTag(wood, Global.TAG_Arrow);
            // Keeps one randomly chosen arrow already stuck in the wood and destroys every other
            // one.
            int myIndex = Random.Range(0, arrowList.Count);
            for (int i = 0; i < arrowList.Count; i++)
            {
                if (myIndex != i)
                {
                    Destroy(arrowList[i]);
                }
            }

            List<GameObject> woodList = Utils.findChildrenByTag(wood, Global.TAG_Wood);
            for (int i = 0; i < woodList.Count; i++)
            {
                // Wood sections are coloured round-robin over the three colours, in the order the
                // tag search returns them.
                int colorIndex = i % colors.Length;
                GameObject target = woodList[i];
                Utils.changeAllColor(target, colors[colorIndex]);

            }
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
                // The next arrow starts spinning opposite to the direction the fired arrow was
                // turning.
                isClockWise = !arrow.GetComponent<ArrowController>().IsRotateClockWise();
            }
            currentArrowRotation = arrow.transform.eulerAngles;
        }

        /// <summary>
        /// Integer Random.Range excludes 3, so cases 0, 1 and 2 are equally likely, and 0 falls to
        /// default. Every layout totals 12 arrows: 6+4+2, 8+2+2 or 4+4+4. The method returns the
        /// prefab loaded from Resources without instantiating it.
        /// </summary>
        public static GameObject loadRandomWood(out int leftCount, out int rightCount, out int bottomCount)
        {
            string randomPath;
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 1:
                    leftCount = 6;
                    rightCount = 4;
                    bottomCount = 2;

                    randomPath = "Prefabs/WoodGroup_3x2x1";
                    break;
                case 2:
                    leftCount = 8;
                    rightCount = 2;
                    bottomCount = 2;

                    randomPath = "Prefabs/WoodGroup_4x1x1";
                    break;
                default:
                    leftCount = 4;
                    rightCount = 4;
                    bottomCount = 4;

                    randomPath = "Prefabs/WoodGroup_1x1x1";
                    break;
            }
            return UnityEngine.Resources.Load<GameObject>(randomPath);
        }

        protected override Vector3 GetCurrentArrowRotation()
        {
            // A rescue resets the arrow to the angle it had when fired, not the generator's
            // default rotation.
            return currentArrowRotation;
        }
        protected override void onArrowReset(GameObject arrow)
        {
            arrow.GetComponent<ArrowController>().EnableMovement();
        }
    }
}
