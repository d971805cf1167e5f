/*
 * A share button that shares first and then logs a share click with its source page. The picture
 * path shares a store-link message together with an image from Resources, which is written once as
 * a JPG under persistent data.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class BtnShare : BtnBase
{
    public bool isGIF = false;
    public string fromPage;

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        if (isGIF)
        {
            shareGIF();
        }
        else
        {
            sharePic();
        }

        FBStatisticsUtils.ClickEvent("share", fromPage);
    }

    private void shareGIF()
    {
    }

    private void sharePic()
    {
        var url = "https://play.google.com/store/apps/details?id=com.example.archerygame";
        var message = "Arrows are ready, get them on:" + url;
        ShareUtil.ShareNative(message, getShareFilePath("Image/share"), url);
    }

    private string getShareFilePath(string originPath)
    {
        var texture = Resources.Load<Texture2D>(originPath);
        var targetPath = Application.persistentDataPath + "/share.jpg";
        // The JPG is written only when the file is missing, so later shares reuse the first file
        // even if the resource changes. EncodeToJPG needs a readable texture.
        if (!File.Exists(targetPath))
        {
            var bytes = texture.EncodeToJPG();
            File.WriteAllBytes(targetPath, bytes);
        }

        return targetPath;
    }

    /// <summary>
    /// A null button or a button without a BtnShare component leaves everything unchanged.
    /// </summary>
    public static void SetFromPage(Button btn, string from)
    {
        if (null != btn)
        {
            var btnShare = btn.GetComponent<BtnShare>();
            if (null != btnShare)
            {
                btnShare.fromPage = from;
            }
        }
    }
}
