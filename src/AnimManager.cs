/*
 * Builds DOTween animations for UI images and objects. FadeIn and FadeOut snap the image alpha to
 * the start value in 0.01 seconds, then tween it over the given duration while ignoring
 * Time.timeScale. Rotate adds a linear spin about the world z axis.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimManager
{
    public static Sequence FadeIn(Image image, float duration)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(image.DOFade(0, 0.01f));
        sequence.Append(image.DOFade(1, duration));
        sequence.SetUpdate(true);
        return sequence;
    }

    public static Sequence FadeOut(Image image, float duration)
    {
        var sequence = DOTween.Sequence();
        sequence.Append(image.DOFade(1, 0.01f));
        sequence.Append(image.DOFade(0, duration));
        sequence.SetUpdate(true);
        return sequence;
    }

    public static Tween Rotate(GameObject obj, float degree, float duration)
    {
        // WorldAxisAdd adds degree to the current rotation, so degree 90 from an angle of 30 ends
        // at 120, not at 90.
        var tween = obj.transform.DORotate(new Vector3(0, 0, degree), duration, RotateMode.WorldAxisAdd);
        tween.SetEase(Ease.Linear);
        return tween;
    }
}
