/*
 * Hands out arrows from a bag of colors. AddColorRange fills the bag, and generateArrow draws one
 * color without putting it back. It then instantiates the prefab at arrowLocation, tints and names
 * the copy, and calls initArrow with the angle for direction. ResetArrow tweens an existing arrow
 * back to a pose, then calls its ArrowController.ResetArrow and an optional callback.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Archery {
	public class ArrowGenerator : MonoBehaviour {

		public GameObject arrow;
		public Vector3 arrowLocation;
		public Direction direction = Direction.Up;

		/// <summary>
		/// One entry per arrow still to come, so a color added with size 3 appears three times and
		/// the count doubles as the arrows left.
		/// </summary>
		private List<Color> colorList = new List<Color>();

		private Color currentColor;

		private int nameIndex = 0;

		public void AddColorRange(Color color, int size) {
			for (int i = 0; i < size; i++) {
				colorList.Add (color);
			}
		}

		public GameObject generateArrow() { 
			currentColor = generateColor ();
			return generateArrow (currentColor);
		}

		public GameObject generateArrow(Color color) {
			// 实例化新 Arrow
			GameObject newArrow = Instantiate (arrow, arrowLocation, Quaternion.identity);
			newArrow.GetComponent<SpriteRenderer> ().color = color;
			newArrow.name = generateName ();

			float rotateDegree = GameUtils.GetRotateDegree (direction);
			newArrow.GetComponent<ArrowController> ().initArrow (rotateDegree);
			return newArrow;
		}

		public Color generateColor() {
			// Needs a non-empty bag: with zero entries, index 0 is out of range.
			int index = Random.Range (0, colorList.Count);
			Color color = colorList [index];
			colorList.RemoveAt (index);
			return color;
		}

		public int getArrowLeftCount() {
			return colorList.Count;
		}

		public Color getCurrentColor() {
			return currentColor;
		}

		/// <summary>
		/// Picks a random color without removing it; a later generateColor draws again on its own,
		/// so it may return a different color.
		/// </summary>
		public Color peekColor() {
			int index = Random.Range (0, colorList.Count);
			return colorList [index];
		}

		public bool hasColor(Color color) {
			return colorList.Contains (color);
		}

		/// <summary>
		/// Removes only the first matching entry.
		/// </summary>
		public void removeColor(Color color) {
			colorList.Remove (color);
		}

		private string generateName() {
			// The post-increment yields Arrow_0, Arrow_1 and so on, unique per generator.
			return "Arrow_" + (nameIndex++);
		}

		public Vector3 GetArrowRotation() {
			float rotateDegree = GameUtils.GetRotateDegree (direction);
			return new Vector3 (0,0,rotateDegree);
		}

		/**
		 * 重置 
		 */
		public void ResetArrow(GameObject arrow, TweenCallback callback = null) {
			ResetArrow (arrow, arrowLocation, GetArrowRotation (), callback);
		}

		public void ResetArrow(GameObject arrow, Vector3 arrowPosition, Vector3 arrowRotation, TweenCallback callback = null) {

			float duration = Global.ARROW_RESET_DURATION;

			Sequence s = DOTween.Sequence();
			s.Join (arrow.transform.DORotate (arrowRotation, duration, RotateMode.Fast));
			s.Join (arrow.transform.DOMove (arrowPosition, duration, false));


			// Runs independent of timeScale, so an arrow can be reset while the game is paused.
			s.SetUpdate (true);
			s.OnComplete ( () => {
				// Restores the arrow's physics only after it has reached its pose.
				arrow.GetComponent<ArrowController> ().ResetArrow ();
				if (callback != null) {
					callback ();
				}
			});
		}

	}


}
