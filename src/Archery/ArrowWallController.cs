using UnityEngine;

namespace Archery {
	public class ArrowWallController : MonoBehaviour {


		void OnTriggerEnter2D(Collider2D other) {

			Debug.Log ("OnTriggerEnter2D:" + other.gameObject.name);
			if (other.gameObject.CompareTag (Global.TAG_Arrow)) {
				// An arrow reaching this wall is removed at once, and the fail goes out with the
				// fixed end delay.
				Destroy (other.gameObject);
				onGameFail ();
			}
		}

		private void onGameFail() {
			// publish game fail event
			EventService.Instance.GetEvent<GameEvent.GAME_FAIL> ().Publish (Global.GAME_END_DELAY);
		}

	}
}
