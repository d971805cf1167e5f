/*
 * Opens the Android share chooser for a PNG image plus text. It builds an ACTION_SEND intent
 * through JNI calls and starts it from the current Unity activity.
 */
using UnityEngine;

public class ShareUtil
{
    /// <summary>
    /// 分享android原生图片(使用安卓原生分享界面)
    /// </summary>
    /// <param name="shareText">分享文本信息</param>
    /// <param name="imagePath">图片路径</param>
    /// <param name="url">分享跳转地址</param>
    public static void ShareNative(string shareText, string imagePath, string url, string subject="")
    {
        AndroidJavaClass intentCls = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObj = new AndroidJavaObject("android.content.Intent");
        intentObj.Call<AndroidJavaObject>("setAction", intentCls.GetStatic<string>("ACTION_SEND"));
        AndroidJavaClass uriCls = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObj = uriCls.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_STREAM"), uriObj);
        intentObj.Call<AndroidJavaObject>("setType", "image/png");
        intentObj.Call<AndroidJavaObject>("putExtra", intentCls.GetStatic<string>("EXTRA_TEXT"), shareText);
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        // createChooser wraps the intent so the user picks the target app, and subject becomes the
        // chooser's title.
        AndroidJavaObject jChooser = intentCls.CallStatic<AndroidJavaObject>("createChooser", intentObj, subject);
        unityActivity.Call("startActivity", jChooser);

    }

}
