/*
 * Shows a coin-gain popup from a prefab copy placed at the screen position of a world point. Its
 * text rises 100 units while the text and coin icon fade from full opacity to zero over one
 * second, and then the copy destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinAddEffect : MonoBehaviour
{
    public Text textCoin;
    public Image imageCoin;

    public static void ShowEffect(GameObject coinEffect, Vector3 position)
    {
        GameObject coinEffectObj = GameObject.Instantiate<GameObject>(coinEffect, Vector3.zero, Quaternion.identity);
		Vector3 position1 = new Vector3(position.x - 0.5f, position.y, position.z);
        // Camera.main must exist; the point is shifted half a world unit left before projection,
        // and the resulting screen coordinates go straight into the text's transform position.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(position1);
        coinEffectObj.GetComponent<CoinAddEffect>().PlayEffect(screenPos);

    }

    public void PlayEffect(Vector3 position)
    {
        textCoin.transform.position = position;
        moveUpAlpha();
    }

    private void moveUpAlpha()
    {
        float playTime = 1;
        Sequence seq = DOTween.Sequence();
        seq.Join(
            textCoin.gameObject.transform.DOBlendableMoveBy(new Vector3(0, 100, 0), playTime)
        );
        seq.Join(
            textCoin.DOFade(0, playTime).ChangeStartValue(1f, -1)
           );
        seq.Join(
            imageCoin.DOFade(0, playTime).ChangeStartValue(1f, -1)
        );
        seq.OnComplete(() => {
            Destroy(this.gameObject);
        });
        // The second argument makes the sequence ignore Time.timeScale, so the popup still
        // animates and cleans itself up while the game is paused.
        seq.SetUpdate(UpdateType.Normal, true);
    }
}
