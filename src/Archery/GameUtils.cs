/*
 * Static helpers for the game: pausing and resuming through timeScale, placing one object on a
 * circle around another's bounds, spreading coins or angles randomly over equal slices, and
 * mapping speed and direction enums to Global constants or angles.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

namespace Archery {
	public class GameUtils {
		
		public static void PauseGame() {
			Debug.Log ("PauseGame--timeScale:" + Time.timeScale);
			// A timeScale of 0 halts physics and scaled tweens; tweens set to ignore timeScale
			// keep running.
			Time.timeScale = 0;
		}

		public static void ResumeGame() {
			Time.timeScale = 1;
			Debug.Log ("ResumeGame--timeScale:" + Time.timeScale);
		}

		/// <summary>
		/// The radius is the inner half-width plus the outer's larger half-size, so the outer
		/// object sits just outside. With inner extents.x 2, outer extents (0.5, 0.3) and degree
		/// 90, the radius is 2.5 and the point is 2.5 above the center.
		/// </summary>
		public static Vector3 CircleOutterLocationByDegree(GameObject inner, GameObject outter, float degree) {
			Bounds innerBounds = Utils.getBounds (inner);
			Vector2 innerCenter = innerBounds.center;
			Vector2 innerExternal = innerBounds.extents;
			Vector2 outterExternal = Utils.getBounds (outter).extents;

			// get max external
			float maxExternal = System.Math.Max(outterExternal.x, outterExternal.y);

			// to 1/4 circle,x(0~90) y 等于 height
			float maxOutterRadius = innerExternal.x + maxExternal;

			float x = (float)(maxOutterRadius * System.Math.Cos (Utils.toRadians (degree)));
			float y = (float)(maxOutterRadius * System.Math.Sin (Utils.toRadians (degree)));

			return new Vector3 (innerCenter.x + x, innerCenter.y + y, 0);
		}

		public static Vector3 CircleOutterLocationByDegree(Bounds innerBounds, Bounds outterBounds, float degree) {
			Vector2 innerCenter = innerBounds.center;
			Vector2 innerExternal = innerBounds.extents;
			Vector2 outterExternal = outterBounds.extents;

			// get max external
			float maxExternal = System.Math.Max(outterExternal.x, outterExternal.y);

			// to 1/4 circle,x(0~90) y 等于 height
			float maxOutterRadius = innerExternal.x + maxExternal;

			float x = (float)(maxOutterRadius * System.Math.Cos (Utils.toRadians (degree)));
			float y = (float)(maxOutterRadius * System.Math.Sin (Utils.toRadians (degree)));

			return new Vector3 (innerCenter.x + x, innerCenter.y + y, 0);
		}

		/// <summary>
		/// Uses the inner half-width minus the outer's larger half-size, so the object sits just
		/// inside the rim.
		/// </summary>
		public static Vector3 CircleInnerLocationByDegree(Bounds innerBounds, Bounds outterBounds, float degree) {
			Vector2 innerCenter = innerBounds.center;
			Vector2 innerExternal = innerBounds.extents;
			Vector2 outterExternal = outterBounds.extents;

			// get max external
			float maxExternal = System.Math.Max(outterExternal.x, outterExternal.y);

			// to 1/4 circle,x(0~90) y 等于 height
			float maxOutterRadius = innerExternal.x - maxExternal;

			float x = (float)(maxOutterRadius * System.Math.Cos (Utils.toRadians (degree)));
			float y = (float)(maxOutterRadius * System.Math.Sin (Utils.toRadians (degree)));

			return new Vector3 (innerCenter.x + x, innerCenter.y + y, 0);
		}

		// 环形气球5个或10个，随机1个或2个有金币
		public static void randomBalloonCoin(List<GameObject> balloons, int coinCount) {

			// 1/2 1/3 1/4 ...
			int part = balloons.Count / coinCount;

			// 0,1/4,2/4,3/4,4/4
			int start = 0;

			// 1/4,2/4,3/4,4/4
			for (int i = 1; i <= coinCount; i++) {
				
				// 1/4的倍数 与 总数相比较，取最小值
				int end = Mathf.Min (part * i, balloons.Count);

				// random 0~n
				int index = Random.Range (start, end);

				// balloon enableCoin
				enableBalloonCoin (balloons [index]);

				// The next slice starts where this one ended, so each coin lands on a different
				// balloon.
				start = end;
			}
		}

		public static void randomChildrenBalloonCoin(GameObject obj) {
			if (obj == null) {
				return;
			}
			// With no children, GetChild throws.
			int index = Random.Range (0, obj.transform.childCount);
			GameObject balloon = obj.transform.GetChild (index).gameObject;
			if (balloon != null) {
				enableBalloonCoin (balloon);
			}
		}

		public static void enableBalloonCoin(GameObject obj) {
			if (obj != null) {
				BalloonController bc = obj.GetComponent<BalloonController> ();
				if (bc != null) {
					bc.enableCoin (true);
				}
			}
		}

		public static void randomRotation(GameObject obj) {
			if (obj != null) {
				// The integer Range excludes 360; Rotate adds 0–359 degrees to the current
				// rotation rather than setting it.
				int z = Random.Range (0, 360);
				obj.transform.Rotate (new Vector3 (0, 0, z));
			}
		}

		/// <summary>
		/// Reverse variants negate the speed; Slow and any unlisted value fall to Rotate_Slow.
		/// </summary>
		public static float GetRotateDegree(RotateSpeed speed) {
			switch (speed) {
			case RotateSpeed.Fast:
				return Global.Rotate_Fast;
			case RotateSpeed.Fast_Reverse:
				return -Global.Rotate_Fast;
			case RotateSpeed.Medium:
				return Global.Rotate_Medium;
			case RotateSpeed.Medium_Reverse:
				return -Global.Rotate_Medium;
			case RotateSpeed.Slow_Reverse:
				return -Global.Rotate_Slow;
			default:
				return Global.Rotate_Slow;
			}
		}

		public static float GetRotateDuration(RotateSpeed speed) {
			switch (speed) {
			case RotateSpeed.Fast:
				return Global.Rotate_Duration_Fast;
			case RotateSpeed.Fast_Reverse:
				return Global.Rotate_Duration_Fast;
			case RotateSpeed.Medium:
				return Global.Rotate_Duration_Medium;
			case RotateSpeed.Medium_Reverse:
				return Global.Rotate_Duration_Medium;
			case RotateSpeed.Slow_Reverse:
				return Global.Rotate_Duration_Slow;
			default:
				return Global.Rotate_Duration_Slow;
			}
		}

		public static RotateDirection GetRotateDirection(RotateSpeed speed) {
			switch (speed) {
			case RotateSpeed.Slow_Reverse:
			case RotateSpeed.Medium_Reverse:
			case RotateSpeed.Fast_Reverse:
				return RotateDirection.ClockWise;
			default:
				return RotateDirection.AntiClockWise;
			}
		}

		public static float GetArrowSpeed(ArrowSpeedLevel speed) {
			switch (speed) {
			case ArrowSpeedLevel.Fast:
				return Global.Arrow_Speed_Fast;
			case ArrowSpeedLevel.Medium:
				return Global.Arrow_Speed_Medium;
			default:
				return Global.Arrow_Speed_Slow;
			}
		}

		public static float GetBalloonVerticalSpeed(BalloonVerticalSpeed speed) {
			switch (speed) {
			case BalloonVerticalSpeed.Fast:
				return Global.Balloon_Vertical_Fast;
			case BalloonVerticalSpeed.Medium:
				return Global.Balloon_Vertical_Medium;
			default:
				return Global.Balloon_Vertical_Slow;
			}
		}

		public static float GetBalloonHorizontalSpeed(BalloonHorizontalSpeed speed) {
			switch (speed) {
			case BalloonHorizontalSpeed.Fast:
				return Global.Balloon_Horizontal_Fast;
			case BalloonHorizontalSpeed.Medium:
				return Global.Balloon_Horizontal_Medium;
			default:
				return Global.Balloon_Horizontal_Slow;
			}
		}

		/// <summary>
		/// Matches the arrow facing: z=90 turns the up-pointing arrow to the left, and -90 turns it
		/// to the right.
		/// </summary>
		public static float GetRotateDegree(Direction direction) {
			float z;
			switch (direction) {
			case Direction.Left:
				z = 90;
				break;
			case Direction.Right:
				z = -90;
				break;
			case Direction.Down:
				z = 180;
				break;
			default:
				z = 0;
				break;
			}
			return z;
		}


		/**
		 *  随机1/8 2/8 3/8 
		 *  offset偏移
		 */
		public static float[] randomCircleDegree(float degree, int count, float offset) {
			// Splits degree into count equal slices and picks one angle inside each, kept offset
			// away from both edges. For 360, 4 and 10 the ranges are 10–80, 100–170, 190–260 and
			// 280–350.
			float[] array = new float[count];
			float part = degree / count;

			// 当前取值起点
			float start = 0;

			for (int i = 0; i < count; i++) {
				float end = part * (i + 1);

				// 随机区域
				array[i] = Random.Range (start + offset, end - offset);

				start = end;

			}


			return array;
		}

		/**
		 *  随机1/8 2/8 3/8 
		 *  offset偏移
		 */
		public static float[] randomCircleDegree(float degree, int count, float excludeDegree, float excludeOffset) {
			float[] array = new float[count];
			float part = degree / count;

			// 当前取值起点
			float start = 0;

			for (int i = 0; i < count; i++) {
				float end = part * (i + 1);

				// 随机区域
				float result = Random.Range (start, end);

				// Redraws until the angle is farther than excludeOffset from excludeDegree; a
				// slice lying entirely inside that band never returns.
				while (Mathf.Abs(result - excludeDegree) <= excludeOffset) {
					result = Random.Range (start, end);
				}

				array[i] = result;

				start = end;

			}


			return array;
		}


		/// <summary>
		/// Stopping and starting both do nothing for a null object or one without a Rotator.
		/// </summary>
		public static void StopRotator(GameObject obj) {
			if (obj != null) {
				Rotator rotator = obj.GetComponent<Rotator> ();
				if (rotator != null) {
					rotator.StopMovement ();
				}
			}
		}

		public static void StartRotator(GameObject obj) {
			if (obj != null) {
				Rotator rotator = obj.GetComponent<Rotator> ();
				if (rotator != null) {
					rotator.EnableMovement ();
				}
			}
		}


	}

}
