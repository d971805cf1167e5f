/*
 * Fetches the ad configuration and the player's country and passes both to Ads. Start calls
 * Ads.init(null), subscribes to RemoteSettings updates, starts a country request and arms a
 * five-second timeout that applies the built-in default. A remote update parses "Ads_config",
 * falling back to the default, passes it to Ads.init and cancels the timeout. recycle destroys the
 * object on its second call, once both the update and the country request have finished.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdsRemoteConfig : MonoBehaviour
{

    [System.Serializable]
    public class Result
    {
        public Country data;
    }

    [System.Serializable]
    public class Country
    {
        public string country;
    }

    [System.Serializable]
    public class AdsConfig
    {
        public PlatformConfig ios;

        public PlatformConfig android;

        public bool showBanner;

        public float interstitialInterval;
    }

    [System.Serializable]
    public class PlatformConfig
    {
        public List<int> order;

        public List<CountryConfig> country;
    }

    [System.Serializable]
    public class CountryConfig
    {
        public string name;

        public List<int> order;
    }

    public static AdsRemoteConfig instance;

    /// <summary>
    /// Used when "Ads_config" is absent or unparsable, and on timeout. Its Android section orders
    /// plugins 0,1,2, except CN, which gets 2,0,1.
    /// </summary>
    private const string configDefault = "{\"ios\": {\"order\": [0,1],\"country\": []},\"android\": {\"order\": [0,1,2],\"country\": [ {\"name\": \"CN\",\"order\": [2,0,1]}]},\"showBanner\":true,\"interstitialInterval\":10}";

    static AdsRemoteConfig()
    {
        GameObject go = new GameObject("ads_remote_config");

        DontDestroyOnLoad(go);
        instance = go.AddComponent<AdsRemoteConfig>();
    }

    /// <summary>
    /// The body is empty. Calling it through AdsRemoteConfig.instance runs the static constructor,
    /// which creates the object whose Start begins the requests.
    /// </summary>
    public void begin()
    {
    }


    private void Start()
    {
        RemoteSettings.Updated += handleRemoteUpdate;
        Ads.instance.init(null);
        StartCoroutine(getCountry());
        Invoke("onTimeOut", 5f);
    }

    private void OnDestroy()
    {
        RemoteSettings.Updated -= handleRemoteUpdate;
    }

    private void handleRemoteUpdate()
    {
        AdsConfig config = null;
        string configRemote = RemoteSettings.GetString("Ads_config", configDefault);
        Debug.LogError("remote ads config:" + configRemote);

        try
        {
            config = JsonUtility.FromJson<AdsConfig>(configRemote);
        }
        catch (Exception e)
        {
            Debug.LogError("parse remote ads config error:" + e.Message + "! use default config!");
            try
            {
                config = JsonUtility.FromJson<AdsConfig>(configDefault);
            }
            catch (Exception e1)
            {
                Debug.LogError("parse default ads config error:" + e1.Message);
            }
        }
        

        if (config != null)
        {
            Ads.instance.init(config);
        }
        CancelInvoke("onTimeOut");
        recycle();
    }
    /// <summary>
    /// The first recycle call only sets this; the second destroys the object.
    /// </summary>
    private bool canDestroy = false;
    private void recycle()
    {
        if (canDestroy)
        {
            Destroy(this.gameObject);
        }
        else
        {
            canDestroy = true;
        }
    }

    /// <summary>
    /// Applies the default config if no remote update arrived within five seconds. A later update
    /// still calls init again, and this path does not call recycle.
    /// </summary>
    private void onTimeOut()
    {
        AdsConfig config = null;
        try
        {
            config = JsonUtility.FromJson<AdsConfig>(configDefault);
        }
        catch (Exception e)
        {
            Debug.LogError("parse default ads config error:" + e.Message);
        }

        Ads.instance.init(config);
    }

    /// <summary>
    /// Sends the escaped IMSI, empty off Android, and expects JSON shaped like {data:{country}}. On
    /// success it sets Ads.Country; on any failure the error is logged and the country is left as
    /// it was. recycle runs either way.
    /// </summary>
    private IEnumerator getCountry()
    {
        String imsi = string.Empty;

        // The Java class is there on Android only.
        if (Application.platform == RuntimePlatform.Android)
        {
            imsi = AndroidUtil.getIMSI();
        }
        string url = "https://lscreen.example/api/ping?imsi=" + Uri.EscapeDataString(imsi ?? string.Empty); 
        WWW request = new WWW(url);
        yield return request;

        if (request.error != null)
        {
            Debug.LogError("get country error:"+request.error);
        }else
        {
        
            try
            {
                Ads.instance.Country = JsonUtility.FromJson<Result>(request.text).data.country;
            }catch (Exception e)
            {
                Debug.LogError("parse country result error:" + e.Message);
            }
        }
        recycle();
    }
}
