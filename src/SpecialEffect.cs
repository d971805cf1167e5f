/*
 * Showcase scene whose public methods each play one effect. The effects are a coin gain, a
 * counting coin label, a coloured particle burst, and arrow scale and rotation tweens. Escape or
 * Back loads Home.
 */
using UnityEngine;
using UnityEngine.UI;
using Archery;
using DG.Tweening;

public class SpecialEffect : MonoBehaviour
{
    public GameObject coinAddEffect;
    public Vector3 coinPosition;

    public ParticleSystem particle;
    public Vector3 particlePosition;

    public GameObject arrow;

    public Text textCoin;
    public int startCoin;
    public int endCoin;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }
    }

    public void back()
    {
        SceneManagerExt.LoadScene("Home");
    }

    public void addCoin()
    {
        CoinAddEffect.ShowEffect(coinAddEffect, coinPosition);
    }

    public void addCoinText()
    {
        textCoin.text = startCoin.ToString();
        // The setter only writes the text and never stores back into startCoin. So every call
        // counts from the same startCoin up to endCoin over 0.5 seconds.
        DOTween.To(() => startCoin, txt => textCoin.text = txt.ToString(), endCoin, 0.5f);
    }

    public void balloonExplode()
    {
        ParticleSystem ps = Instantiate(particle, particlePosition, Quaternion.identity);
        Utils.ChangeParticleColor(ps, ColorArray.randomColor());
        // The particle object is destroyed one second after it spawns.
        Destroy(ps.gameObject, 1f);
    }

    public void arrowEffect()
    {
        float duration = 0.2f;
        Sequence sequence = DOTween.Sequence();
        sequence.Join(arrow.transform.DOScaleX(1.1f, duration).ChangeStartValue(1f));
        sequence.Join(arrow.transform.DOScaleY(1.2f, duration).ChangeStartValue(1f));
        // Two yoyo loops play the 0.2 second scale-up and then reverse it, ending at normal scale
        // after 0.4 seconds.
        sequence.SetLoops(2, LoopType.Yoyo);
    }

    public void RotateArrow()
    {
        // Fast mode takes the shortest way to z = 90 over one second.
        arrow.transform.DORotate(new Vector3(0, 0, 90), 1f, RotateMode.Fast);
    }
}
