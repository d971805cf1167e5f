/*
 * A level tutorial overlay that pulses a circle and a hand until ShowGuideImage hides the guide
 * images, records the guide as shown and closes the overlay.
 */
using Archery;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogLevelGuide : Dialog
{
    public Image imageCircle;
    public Image imageHand;
    public Image imageGuide1;

    protected override void Start()
    {
        base.Start();

        // A Yoyo loop with -1 loops grows each image from scale 1 to its target over one second
        // and back again, endlessly.
        imageCircle.transform.DOScale(1.2f, 1f).ChangeStartValue(Vector3.one).SetLoops(-1, LoopType.Yoyo);
        imageHand.transform.DOScale(1.1f, 1f).ChangeStartValue(Vector3.one).SetLoops(-1, LoopType.Yoyo);
    }

    public void ShowGuideImage()
    {
        Utils.SetActive(imageCircle, false);
        Utils.SetActive(imageHand, false);
        Utils.SetActive(imageGuide1, false);
        LevelManager.SetLevelGuideShown(true);
        Close();
    }

    /// <summary>
    /// Left empty so that Escape cannot dismiss the guide.
    /// </summary>
    protected override void OnBackPressed()
    {
    }
}
