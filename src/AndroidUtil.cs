/*
 * Calls a static Java method, getIMSI, on an Android plugin class and returns the string it gives
 * back.
 */
using UnityEngine;

public class AndroidUtil {

    public static string getIMSI()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.hawk.unitylib.AndroidUtil"))
        {
            return cls.CallStatic<string>("getIMSI");
        }
    }
}
