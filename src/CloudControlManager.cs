/*
 * Keeps a small remote configuration for level ads and the continue count. The configuration is
 * cached in PlayerPrefs and refreshed from a web endpoint at most once every six hours. The static
 * constructor creates a single hidden, persistent GameObject the first time the class is touched,
 * and it loads the cached JSON at once, so the static getters work before any network call. Init
 * checks the stored refresh time and, if a refresh is due, starts a coroutine that downloads the
 * response. Only a 200 code with data stores both the config and a new refresh time. After every
 * load or download, KeepSafeConfig replaces missing sections with defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CloudControlManager : MonoBehaviour
{
    private const string TAG = "CloudControlManager.";
    /// <summary>
    /// Set only by the static constructor; every static method reaches the shared state through it.
    /// </summary>
    private static CloudControlManager sInstance;

    /// <summary>
    /// PlayerPrefs keys, prefixed with TAG so they read "CloudControlManager.CloudConfig" and
    /// "CloudControlManager.RefreshTime".
    /// </summary>
    private string CLOUD_CONFIG = TAG + "CloudConfig";
    private string REFRESH_TIME = TAG + "RefreshTime";

    /// <summary>
    /// Stops a second download from starting while one is in flight; the coroutine clears it at its
    /// end whether the request succeeded or not.
    /// </summary>
    private bool isRunning = false;
    private CloudConfig cloudConfig;

    /// <summary>
    /// Runs once, on first use of the class; DontDestroyOnLoad keeps the component and its
    /// coroutines alive across scene loads.
    /// </summary>
    static CloudControlManager()
    {
        GameObject gameObject = new GameObject("CloudControlManager");
        DontDestroyOnLoad(gameObject);
        sInstance = gameObject.AddComponent<CloudControlManager>();
        sInstance.InitConfigFromCache();
    }

    public static void Init()
    {
        // A failed or rejected download never saves a refresh time, so the next Init tries again.
        if (sInstance.IsTimeReady())
        {
            sInstance.PullCloudConfig();
        }
        else
        {
            Debug.Log(TAG + " time is not ready");
        }
    }

    private bool IsTimeReady()
    {
        DateTime refreshTime = GetRefreshTime();
        DateTime currentTime = DateTime.Now;
        TimeSpan timeSpan = currentTime - refreshTime;
        // 6 * 60 = 360 minutes. With no stored time, GetRefreshTime returns DateTime.MinValue, so
        // the difference is huge and the first run always pulls.
        if (timeSpan.TotalMinutes >= 6 * 60)
        {
            return true;
        }
        return false;
    }

    private string GetCloudUrl()
    {
        // Debug builds query the test host, release builds the production host.
        if (Debug.isDebugBuild)
        {
            return "http://test.gamestudio.example/api/tapontime/parameters";
        }

        return "http://www.gamestudio.example/api/tapontime/parameters";
    }

    //检测云量有无变化 固定6小时 记录上次获取时间 云量保存在本地
    public void PullCloudConfig()
    {
        if(isRunning)
        {
            Debug.Log(TAG + "is running,return");
            return;
        }

        Debug.Log(TAG + "PullCloudConfig");
        StartCoroutine(CloudConfigCoroutine());
        isRunning = true;
    }

    //拉取配置
    private IEnumerator CloudConfigCoroutine()
    {
        UnityWebRequest request = UnityWebRequest.Get(GetCloudUrl());
        // Suspends the coroutine until the request finishes.
        yield return request.Send();
        if (request.isError)
        {
            Debug.Log(string.Format(TAG + "failed"));
        }
        else
        {
            string content = request.downloadHandler.text;
            Debug.Log(string.Format(TAG + "success,content{0}", content));
            try
            {
                CloudResponse response = JsonUtility.FromJson<CloudResponse>(content);
                // Only a 200 code with non-null data replaces the config; any other answer keeps
                // the cached one and leaves the refresh time alone.
                if (response.code == 200)
                {
                    if (response.data != null)
                    {
                        //更新本地配置
                        SaveRefreshTime(DateTime.Now);
                        // Replaced in memory right away; SaveCloudConfig also writes it as JSON so
                        // InitConfigFromCache can restore it on the next launch.
                        cloudConfig = response.data;
                        SaveCloudConfig(cloudConfig);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        request.Dispose();
        isRunning = false;
        // Runs on every path, so a response whose data lacks ad or game still leaves non-null
        // sections for the getters.
        KeepSafeConfig();
    }

    //从缓存加载配置
    private void InitConfigFromCache()
    {
        cloudConfig = GetCloudConfig();
        KeepSafeConfig();
    }

    /// <summary>
    /// Fills a null config or null sections with fresh objects whose field initializers give
    /// switcher "on", frequency 8 and continueCount 6.
    /// </summary>
    private void KeepSafeConfig()
    {
        if (cloudConfig == null)
        {
            cloudConfig = new CloudConfig();
        }

        if (cloudConfig.ad == null)
        {
            cloudConfig.ad = new AdConfig();
        }

        if (cloudConfig.game == null)
        {
            cloudConfig.game = new GameConfig();
        }
    }

    //本地配置
    public static bool IsLevelADEnable()
    {
        // Any value other than exactly "on" turns level ads off.
        return sInstance.cloudConfig.ad.switcher == "on";
    }

    public static int GetLevelADInterval()
    {
        return sInstance.cloudConfig.ad.frequency;
    }

    public static int GetLevelContinueCount()
    {
        return sInstance.cloudConfig.game.continueCount;
    }

    //save refresh time
    private void SaveRefreshTime(DateTime refreshTime)
    {
        // Written with DateTime.ToString and read back with DateTime.Parse, both using the current
        // culture.
        String time = refreshTime.ToString();
        PlayerPrefs.SetString(REFRESH_TIME, time);
        PlayerPrefs.Save();
    }

    //get refresh time
    private DateTime GetRefreshTime()
    {
        String time = PlayerPrefs.GetString(REFRESH_TIME, string.Empty);
        DateTime refreshTime = DateTime.MinValue;
        if (time != null && time.Length > 0)
        {
            try
            {
                // On a parse failure the exception is logged and MinValue is kept, which makes the
                // next IsTimeReady check succeed.
                refreshTime = DateTime.Parse(time);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        return refreshTime;
    }

    //保存配置
    private void SaveCloudConfig(CloudConfig cloudConfig)
    {
        // A null config leaves the previously cached JSON untouched.
        if (cloudConfig == null)
        {
            return;
        }

        try
        {
            string content = JsonUtility.ToJson(cloudConfig);
            PlayerPrefs.SetString(CLOUD_CONFIG, content);
            PlayerPrefs.Save();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    //获取配置
    private CloudConfig GetCloudConfig()
    {
        string content = PlayerPrefs.GetString(CLOUD_CONFIG, string.Empty);
        CloudConfig cloudConfig = null;
        try
        {
            // Parse errors are logged and null is returned; InitConfigFromCache then falls back to
            // defaults through KeepSafeConfig.
            cloudConfig = JsonUtility.FromJson<CloudConfig>(content);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return cloudConfig;
    }
}

/// <summary>
/// Mirrors the endpoint's JSON: code is compared with 200 and data holds the config.
/// </summary>
[Serializable]
public class CloudResponse
{
    public int code;
    public CloudConfig data;
}

[Serializable]
public class CloudConfig
{
    public AdConfig ad;
    public GameConfig game;
}

[Serializable]
public class AdConfig
{
    //on off
    public string switcher = "on";
    //show ad every n level
    public int frequency = 8;
}

[Serializable]
public class GameConfig
{
    public int continueCount = 6;
}
