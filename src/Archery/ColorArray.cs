/*
 * Holds a palette of four play colors plus fixed wood and balloon colors, with helpers to pick
 * random colors or consecutive runs of them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Archery {
	public class ColorArray : MonoBehaviour {

		public static readonly Color RED = Utils.HexToColor("f1521a");
		public static readonly Color GREEN = Utils.HexToColor("08e3a8");
		public static readonly Color BLUE = Utils.HexToColor("07c3f9");
		public static readonly Color YELLOW = Utils.HexToColor("ffc601");

		private static readonly Color[] colors = new Color[]{RED, GREEN, BLUE, YELLOW};

		public static readonly Color woodColor = Utils.HexToColor("cff0a3"); // "cff0a3" 黄绿

		public static readonly Color balloonColor = Utils.HexToColor ("d0dfbe");

		public static Color randomColor() {
			int index = Random.Range (0, colors.Length);
			return colors [index];
		}

		public static int randomColorIndex() {
			return Random.Range (0, colors.Length);
		}

		/// <summary>
		/// Only indices at or above the length wrap; with four colors, index 5 becomes 1.
		/// </summary>
		public static Color getColorByIndex(int index) {
			if (index >= colors.Length) {
				index = index % colors.Length;
			}
			return colors [index];
		}

		/// <summary>
		/// Returns a run of consecutive colors from a random start, wrapping around. A start of 3
		/// with size 3 gives YELLOW, RED, GREEN; sizes above 4 repeat colors.
		/// </summary>
		public static Color[] getRandomColors(int size) {
			int index = randomColorIndex ();
			Color[] colorArray = new Color[size];
			for (int i = 0; i < size; i++) {
				colorArray [i] = getColorByIndex (index + i);
			}
			return colorArray;
		}
	}
}
