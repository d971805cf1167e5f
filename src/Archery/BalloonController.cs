/*
 * A balloon that may carry a coin. explode removes it, plays a sound and spawns a particle burst
 * tinted with its color, destroyed after one second. If a coin is enabled, it also shows the coin
 * effect and publishes BALLOON_COIN with 1.
 */
using UnityEngine;

namespace Archery {
	public class BalloonController : MonoBehaviour {

		// 是否有金币
		private bool hasCoin = false;



		public GameObject lightDot;

		public GameObject coin;

		public ParticleSystem particle;

		public GameObject coinAddEffect;

		private bool hasResetLightColor = false;

		void Start() {
			coin.SetActive (hasCoin);
		}

		/// <summary>
		/// Runs once on the first frame, setting the light dot and coin back to white; the flag
		/// keeps later frames from repeating it.
		/// </summary>
		void Update() {
			if (!hasResetLightColor) {
				lightDot.GetComponent<SpriteRenderer> ().color = Color.white;
				coin.GetComponent<SpriteRenderer> ().color = Color.white;
				hasResetLightColor = true;
			}
		}

		public void enableCoin(bool hasCoin) {
			this.hasCoin = hasCoin;
			coin.SetActive (hasCoin);
		}

		public void explode(bool enableCoin = true) {
			// 1、消失
			// 2、声音
			// 3、爆炸效果
			Debug.Log("balloon explode");
			// Destroy takes effect at the end of the frame, so transform and SpriteRenderer below
			// are still readable.
			Destroy (this.gameObject);

			// sound
			SoundManager.instance.playBalloonExplode ();

			// particle
			ParticleSystem ps = Instantiate (particle, transform.position, Quaternion.identity);
			Utils.ChangeParticleColor (ps, gameObject.GetComponent<SpriteRenderer> ().color);
			Destroy (ps.gameObject, 1.0f);

			// coin
			if (enableCoin && hasCoin) {
				// Reached only when the caller allows coins and enableCoin(true) was set; passing
				// false pops the balloon without awarding.
				Debug.Log("balloon has Coin");
				CoinAddEffect.ShowEffect (coinAddEffect, transform.position);
				
				EventService.Instance.GetEvent<GameEvent.BALLOON_COIN> ().Publish (1);
			}

		}

		/// <summary>
		/// A static wrapper that does nothing for a null object or one without a BalloonController.
		/// </summary>
		public static void Explode(GameObject balloon) {
			if (balloon != null) {
				BalloonController bc = balloon.GetComponent<BalloonController> ();
				if (bc != null) {
					bc.explode ();
				}
			}
		}
	}
}
