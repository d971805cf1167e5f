/*
 * Fails the level when a balloon touches this wall's 2D trigger: the balloon is exploded through
 * its BalloonController, and a GAME_FAIL event is published with GAME_END_DELAY. Other colliders
 * are only logged.
 */
using UnityEngine;

namespace Archery
{
    public class WallController:MonoBehaviour
    {

        private void OnTriggerEnter2D(Collider2D other)
        {
            Debug.Log(string.Format("Wall-OnTriggerEnter2D:tag:{0},name:{1}", other.gameObject.tag, other.gameObject.name));
            if (other.gameObject.CompareTag(Global.TAG_Balloon))
            {
                // Expects every object tagged Balloon to carry a BalloonController.
                other.gameObject.GetComponent<BalloonController>().explode(false);
                onGameFail(Global.GAME_END_DELAY);
            }
            
        }

        private void onGameFail(float delayTime)
        {
            EventService.Instance.GetEvent<GameEvent.GAME_FAIL>().Publish(delayTime);
        }
        
    }
}
