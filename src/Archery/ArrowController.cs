/*
 * Runs an arrow from launch to its first hit. initArrow or ResetArrow marks the arrow alive and
 * makes its Rigidbody2D dynamic. One of the enable methods can add a movement component that moves
 * the arrow while it waits. addForce stops that movement and pushes the body along its facing. The
 * first trigger or collision while alive clears isAlive, freezes the body and picks the outcome:
 * sticking in same-colored wood or popping a same-colored balloon publishes NEXT_ARROW, while
 * walls, other arrows and color mismatches publish GAME_FAIL with a delay.
 */
using UnityEngine;
using DG.Tweening;

namespace Archery {
	public class ArrowController : MonoBehaviour {
		/// <summary>
		/// True only between initArrow/ResetArrow and the first handled contact; once cleared, any
		/// further contacts are only logged.
		/// </summary>
		private bool isAlive;

		/// <summary>
		/// Holds the component from the latest enable call; each enable call adds a new component
		/// and replaces this reference, but earlier components stay on the object.
		/// </summary>
		private IMovement movement;

		void OnTriggerEnter2D(Collider2D other) {
			if (!isAlive) { 
				Debug.Log ("Arrow-OnTriggerEnter2D:tag:" + other.gameObject.tag + ",name:" + other.gameObject.name + ",not alive");
				return;
			}
			Debug.Log ("Arrow-OnTriggerEnter2D:tag:" + other.gameObject.tag + ",name:" + other.gameObject.name);

			// Cleared before dispatch, so a second contact reported for the same hit returns early
			// instead of publishing twice.
			isAlive = false;
			stopForce ();
			// A plain wall fails at once with only the fixed end delay and no scale animation.
			if (other.gameObject.CompareTag (Global.TAG_Wall)) {
				onGameFail (Global.GAME_END_DELAY);
			} 
			else if (other.gameObject.CompareTag (Global.TAG_ArrowWall)) {
				onGameFailWithAnim ();
			} else if (other.gameObject.CompareTag (Global.TAG_Arrow)) {

				// Marking the other arrow dead stops its own handler from reporting a second fail
				// for the same hit.
				other.gameObject.GetComponent<ArrowController> ().isAlive = false;

				onGameFailWithAnim ();

			} 
            else if (other.gameObject.CompareTag(Global.TAG_Balloon)) 
            {
                hitBalloon(other.gameObject);
            }
		}



        void OnCollisionEnter2D(Collision2D other)
        {
            if (!isAlive)
            {
                Debug.Log("Arrow-OnCollisionEnter2D:tag:" + other.gameObject.tag + ",name:" + other.gameObject.name + ",not alive");
                return;
            }
            Debug.Log("Arrow-OnCollisionEnter2D:tag:" + other.gameObject.tag + ",name:" + other.gameObject.name);

            isAlive = false;
            stopForce();

            if (other.gameObject.CompareTag(Global.TAG_Wood) || other.gameObject.CompareTag(Global.TAG_WoodLeft)
                || other.gameObject.CompareTag(Global.TAG_WoodRight))
            {

                // A matching color parents the arrow to the wood, so it follows the wood's
                // movement from then on.
                if (Utils.isSameColor(gameObject, other.gameObject))
                {
                    transform.SetParent(other.gameObject.transform);
                    SoundManager.instance.playWoodSound();
                    EventService.Instance.GetEvent<GameEvent.NEXT_ARROW>().Publish();
                }
                else
                {
                    onGameFailWithAnim();
                }

            }
            else if (other.gameObject.CompareTag(Global.TAG_Arrow))
            {

                other.gameObject.GetComponent<ArrowController>().isAlive = false;

                onGameFailWithAnim();

            }
            else if (other.gameObject.CompareTag(Global.TAG_Balloon) || other.gameObject.CompareTag(Global.TAG_BalloonLeft)
                || other.gameObject.CompareTag(Global.TAG_BalloonRight) || other.gameObject.CompareTag(Global.TAG_BalloonTop))
            {

                hitBalloon(other.gameObject);

            }
        }

        /// <summary>
        /// On a color match, pops the balloon, removes this arrow and requests the next arrow; on a
        /// mismatch, fails with the animation.
        /// </summary>
        void hitBalloon(GameObject other) {
			if (Utils.isSameColor (gameObject, other)) {
				
				other.GetComponent<BalloonController> ().explode ();
				Destroy (gameObject);

				EventService.Instance.GetEvent<GameEvent.NEXT_ARROW> ().Publish ();
			} else {
				onGameFailWithAnim ();
			}
		}

		private void onGameFailWithAnim() {
			// Stops a late hit from animating or publishing a fail after the game is over.
			if (BaseLevel.HasGameEnded ()) {
				Debug.Log ("game has ended,return");
				return;
			}

			// add scale anim
			float duration = 0.2f;
			failScaleAnim (duration);

			// The delay covers the yoyo animation, 0.2s out and 0.2s back, so with a duration of
			// 0.2 it is 0.4 plus GAME_END_DELAY.
			onGameFail (duration * 2 + Global.GAME_END_DELAY);
		}

		private void onGameFail(float delayTime) {
			// publish game fail event
			EventService.Instance.GetEvent<GameEvent.GAME_FAIL> ().Publish (delayTime);
		}

		/**
		 * 箭力
		 */
		public void addForce() {
            
			// Stops the waiting movement so it no longer moves the arrow once it is launched.
			stopMove ();
			// Adds 90 because cos/sin measure from +x while the arrow at z=0 points up. For z=0
			// the degree is 90 and the force is (0, ArrowForce); for z=90 the degree is 180 and
			// the force is (-ArrowForce, 0).
			float degree = transform.eulerAngles.z + 90;
			float x = (float)(Global.ArrowForce * System.Math.Cos (Utils.toRadians (degree)));
			float y = (float)(Global.ArrowForce * System.Math.Sin (Utils.toRadians (degree)));
			GetComponent<Rigidbody2D> ().AddForce (new Vector2 (x, y));
		}

		/**
		 * 横向移动
		 * moveSpeed 箭头移动速度
		 * screenLimit 屏幕可视区域大小的一半
		 */
		public void enableHorizontalMove(float moveSpeed, float screenLimit) {
			HorizontalMovement horizontalMovement = gameObject.AddComponent<HorizontalMovement> ();
			horizontalMovement.moveSpeed = moveSpeed;
			horizontalMovement.screenLimit = screenLimit;
			horizontalMovement.EnableMovement ();
			movement = horizontalMovement;
		}

		/// <summary>
		/// Resumes the stored movement; does nothing if no enable method has been called.
		/// </summary>
		public void EnableMovement() {
			if (movement != null) {
				movement.EnableMovement ();
			}
		}

		public void enableVerticalMove(float moveSpeed, float screenLimit) {
			VerticalMovement verticalMovement = gameObject.AddComponent<VerticalMovement> ();
			verticalMovement.moveSpeed = moveSpeed;
			verticalMovement.screenLimit = screenLimit;
			verticalMovement.EnableMovement ();
			movement = verticalMovement;
		}

		/**
		 * 旋转
		 * rotateSpeed 顺时针旋转的速度
		 */
		public void enableRotation(RotateSpeed rotateSpeed, bool reverse = false, RotateSpeed reverseRotateSpeed = RotateSpeed.Slow, bool isClockWise = false) {
			// Sets the direction and both speeds before EnableMovement, so the rotator starts with
			// them.
			Rotator rotator = gameObject.AddComponent<Rotator> ();
			rotator.reverse = reverse;
			rotator.SetIsClockWise (isClockWise);
			rotator.SetRotateSpeed (rotateSpeed);
			rotator.SetReverseRotateSpeed (reverseRotateSpeed);
			rotator.EnableMovement ();
			movement = rotator;
		}



		/**
		 * 带反转的范围旋转
		 */
		public void enableRangeRotation(RotateSpeed rotateSpeed, RotateSpeed reverseRotateSpeed, float degreeRange) {

			// Range rotation always reverses, swinging back and forth within degreeRange.
			Rotator rotator = gameObject.AddComponent<Rotator> ();
			rotator.reverse = true;
			rotator.SetRotateSpeed (rotateSpeed);
			rotator.SetReverseRotateSpeed (reverseRotateSpeed);

			rotator.SetupDegreeRange (degreeRange);
			rotator.EnableMovement ();
			movement = rotator;
		}

		/**
		 * 停止平移或旋转
		 */ 
		public void stopMove() {
			if (movement != null) {
                
                movement.StopMovement ();
			}
		}

		public void stopForce() {
            Rigidbody2D rb2d = GetComponent<Rigidbody2D>();
            rb2d.velocity = Vector2.zero;
            // Kinematic, so gravity and forces no longer move the arrow after impact.
            rb2d.bodyType = RigidbodyType2D.Kinematic;
        }

		public void initArrow(float rotateDegree) {
			isAlive = true;
			// Detaches the arrow from any wood it stuck into earlier.
			transform.SetParent (null);
			transform.eulerAngles = new Vector3 (0, 0, rotateDegree);

			Rigidbody2D rb2d = GetComponent<Rigidbody2D> ();
			rb2d.velocity = Vector2.zero;
			rb2d.bodyType = RigidbodyType2D.Dynamic;
		}

		/// <summary>
		/// Same as initArrow but keeps the current rotation, which ArrowGenerator's reset tween has
		/// already set.
		/// </summary>
		public void ResetArrow() {
			isAlive = true;
			transform.SetParent (null);

			Rigidbody2D rb2d = GetComponent<Rigidbody2D> ();
			rb2d.velocity = Vector2.zero;
			rb2d.bodyType = RigidbodyType2D.Dynamic;
		}

		private void failScaleAnim(float duration = 0.2f) {

			// scale 1.06 1.1 0.2s
			Sequence s = DOTween.Sequence();
			s.Join (gameObject.transform.DOScaleX (1.06f, duration).ChangeStartValue(1f));
			s.Join (gameObject.transform.DOScaleY (1.1f, duration).ChangeStartValue(1f));
			// Two yoyo loops scale up and then back to 1, taking 2 × duration. The true flag in
			// SetUpdate makes the sequence ignore timeScale, so it plays even when the game is
			// paused.
			s.SetLoops (2, LoopType.Yoyo);
			s.SetUpdate (UpdateType.Normal, true);
		}

		public bool IsRotateClockWise() {
			// Returns false when there is no movement or the movement is not a Rotator.
			if (movement != null && movement is Rotator) {
				return ((Rotator)movement).IsClockWise ();
			}
			return false;
		}

		
	}
}
