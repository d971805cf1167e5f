/*
 * A dialog that can scale its panel in from zero when shown, optionally fading the panel's Image
 * as well. IsDialogAnimating stays true while that entry sequence runs, so subclasses can ignore
 * clicks. Every tween here uses independent update, so the animation plays even while
 * Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScaleAnimDialog : Dialog
{
    public GameObject panel;
    public bool enableAnim;
    /// <summary>
    /// The fade applies only when the panel has an Image component.
    /// </summary>
    public bool anableFade;
    /// <summary>
    /// Subclasses also wait this many real seconds before starting their own timed work.
    /// </summary>
    public float animDuration;

    private bool isDialogAnimating;

    protected bool IsDialogAnimating
    {
        get
        {
            return isDialogAnimating;
        }
    }

    public override void Show()
    {
        base.Show();
        if (enableAnim)
        {
            StartEnterAnim();
        }
    }

    private void StartEnterAnim()
    {
        // The scale is zeroed at once so the panel is not drawn at full size before the sequence's
        // first update.
        panel.transform.localScale = Vector3.zero;
        // This near-instant step also snaps the fade to alpha 0, so the fade-in starts from
        // transparent.
        var toZeroSequence = AnimToZero(0.001f);
        var toOneSequence = AnimToOne(animDuration);
        var sequence = DOTween.Sequence();
        sequence.Append(toZeroSequence);
        sequence.Append(toOneSequence);
        sequence.OnComplete(() =>
        {
            isDialogAnimating = false;
        });
        sequence.SetUpdate(true);
        // The flag is set only here, so when enableAnim is off it stays false and guarded actions
        // are not blocked by it.
        isDialogAnimating = true;
    }

    private Sequence AnimToZero(float duration)
    {
        var sequence = DOTween.Sequence();
        sequence.Join(panel.transform.DOScale(Vector3.zero, duration));
        if (anableFade)
        {
            var image = panel.GetComponent<Image>();
            if (image != null)
            {
                sequence.Join(image.DOFade(0, duration));
            }
        }
        sequence.SetUpdate(true);
        return sequence;
    }

    private Sequence AnimToOne(float duration)
    {
        var sequence = DOTween.Sequence();
        sequence.Join(panel.transform.DOScale(Vector3.one, duration));
        if (anableFade)
        {
            var image = panel.GetComponent<Image>();
            if (image != null)
            {
                sequence.Join(image.DOFade(1f, duration));
            }
        }
        sequence.SetUpdate(true);
        return sequence;
    }
}
