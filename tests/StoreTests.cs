/*
 * Tests in-app purchases from the home screen through a fake store. The store declines purchases
 * unless Host.ApprovePurchases(true) is set, and every test switches approval back off in finally.
 * Results are read from the balance, the level unlocks, the private no-ads flag, the analytics
 * "from result" pairs and the log. Static state reached by reflection (Home.inited,
 * BtnBase.clickTime, IAPManager.m_StoreController, Ads.noAds) is reset or restored so tests do not
 * leak into each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : WorldTest
{
    /// <summary>
    /// Private fields, whether static or instance, can be reached with these flags.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    /// <summary>Home as the player starts it: the kept managers (PurchaseResultManager) and the store, initialised.</summary>
    static void Home()
    {
        // With no DontDestroy clone present, Home's static inited flag is cleared so loading Home
        // sets everything up again.
        if (Host.Find("DontDestroy(Clone)") == null) typeof(Home).GetField("inited", Hidden).SetValue(null, false);
        Scenes.Register();
        Host.LoadScene("Home");
        // Three frames pass so Home's start-up has run before anything is tapped.
        Host.Step(3);
    }

    /// <summary>Taps the first live button of that name, a while after any earlier tap (BtnBase's guard), then steps a frame.</summary>
    static void Tap(string name)
    {
        // Setting clickTime to the DateTime default makes the last tap look long past, so the
        // guard lets this tap through.
        typeof(BtnBase).GetField("clickTime", Hidden).SetValue(null, default(DateTime));
        Assert.True(Host.Tap(Host.Find(name).GetComponent<Button>()), name);
        Host.Step();
    }

    /// <summary>The statistics events of that name, each as "from result" (from only when sent).</summary>
    static List<string> Stats(string name)
    {
        return Host.AnalyticsCalls.Where(c => c.Method == "LogAppEvent" && (string)c.Args[0] == name).Select(c =>
        {
            // The third argument is the parameter dictionary; "result" is always read and "from"
            // only when present.
            Dictionary<string, object> p = (Dictionary<string, object>)c.Args[2];
            return (p.ContainsKey("from") ? p["from"] + " " : "") + p["result"];
        }).ToList();
    }

    [Fact]
    public void CoinPackFromTheShopFailsUnpaidAndPaysWhenApproved()
    {
        Home();
        Tap("Shop");
        Tap("coins_500");
        // An unapproved buy credits nothing, clears the purchase-click flag and logs failed_500
        // from page_home.
        Assert.Equal(0, CurrencyManager.GetBalance());
        Assert.False(PurchaseClickHelper.IsPurchaseClicked());
        Tap("Close");
        Assert.Equal(new[] { "page_home failed_500" }, Stats("buy_coins"));

        Host.ApprovePurchases(true);
        try
        {
            Tap("Shop");
            Tap("coins_500");
            Assert.Equal(500, CurrencyManager.GetBalance());
            Assert.Equal(new[] { "page_home failed_500", "page_home success_500" }, Stats("buy_coins"));
            Tap("Close");
            Tap("Shop");
            Tap("Close");
            // Closing the shop without buying logs cancel.
            Assert.Equal("page_home cancel", Stats("buy_coins").Last());
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            Host.ApprovePurchases(false);
        }
    }

    [Fact]
    public void RemoveAdsAndUnlockAllLevelsAreGrantedAndKept()
    {
        Home();
        Ads ads = Ads.instance;
        FieldInfo noAds = typeof(Ads).GetField("noAds", Hidden);
        int all = LevelManager.GetTotalLevel(), banners = 0;
        BaseAdsPlugin.onBannerListener banner = (i, e) => banners++;
        Host.ApprovePurchases(true);
        try
        {
            Tap("NoAds");
            Tap("unlock_all_levels");
            Assert.Equal(all, LevelManager.GetUnlockedLevel());
            // unlock_all_levels unlocks every level but leaves ads on.
            Assert.False((bool)noAds.GetValue(ads));
            Tap("Close");

            // Resets unlocks to the default so the combined product is seen to unlock them again.
            PlayerPrefs.SetInt(LevelManager.LEVEL_UNLOCKED, LevelManager.UNLOCKED);
            Tap("NoAds");
            Tap("remove_ads_unlock_levels");
            Assert.Equal(all, LevelManager.GetUnlockedLevel());
            Assert.True((bool)noAds.GetValue(ads));
            Tap("Close");

            noAds.SetValue(ads, false);
            // The flag is cleared in memory and in prefs so remove_ads is tested on its own.
            PlayerPrefs.SetInt("no_ads", 0);
            Tap("NoAds");
            Tap("remove_ads");
            Assert.False(ads.showInterstitial());
            ads.onBannerEvent += banner;
            AdmobAds.instance.loadBanner(0);
            Host.Step(2);
            // After remove_ads there is no interstitial, and a banner load raises no banner event
            // within two frames.
            Assert.Equal(0, banners);
            Tap("Close");
            Tap("NoAds");
            Tap("Close");
            Assert.Equal(new[] { "page_home success_unlock_levels", "page_home success_remove_unlock", "page_home success_remove_ads", "page_home cancel" }, Stats("remove_ads"));

            // A new start reads the flag back from the saved prefs.
            Application.Quit();
            Host.ReloadPlayerPrefs();
            Assert.Equal(1, PlayerPrefs.GetInt("no_ads"));
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            ads.onBannerEvent -= banner;
            noAds.SetValue(ads, false);
            PlayerPrefs.SetInt("no_ads", 0);
            Host.ApprovePurchases(false);
        }
    }

    [Fact]
    public void UnknownProductUnreadyStoreAndForgedReceiptGrantNothing()
    {
        Home();
        Host.ApprovePurchases(true);
        FieldInfo controller = typeof(IAPManager).GetField("m_StoreController", Hidden);
        IStoreController store = (IStoreController)controller.GetValue(null);
        try
        {
            // A button for a product ID the store does not list.
            Scenes.Button(Host.Find("Home"), "coins_7").gameObject.AddComponent<BtnBuyCoin>().productID = "coins_7";
            Host.Step();
            Tap("coins_7");
            Assert.Contains("Log: BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase", Host.Log);
            Assert.False(PurchaseClickHelper.IsPurchaseClicked());

            // A null controller is what the manager treats as not initialised.
            controller.SetValue(null, null);
            Tap("Shop");
            Tap("coins_200");
            Assert.Contains("Error: BuyProductID FAIL. Not initialized.", Host.Log);
            Assert.False(PurchaseClickHelper.IsPurchaseClicked());
            controller.SetValue(null, store);

            Product product = store.products.WithID("coins_1000");
            // The receipt is replaced by reflection with one whose transaction was never made.
            typeof(Product).GetProperty("receipt").SetValue(product, "{\"Store\":\"GooglePlay\",\"TransactionID\":\"made-up\"}");
            // The click flag is set as a tap would set it, so only the receipt check can stop the
            // grant.
            PurchaseClickHelper.OnPurchaseClick();
            // PurchaseEventArgs is built through its non-public constructor.
            IAPManager.instance.ProcessPurchase((PurchaseEventArgs)Activator.CreateInstance(typeof(PurchaseEventArgs), Hidden, null, new object[] { product }, null));
            Assert.Contains("Log: Invalid receipt, not unlocking content", Host.Log);
            Assert.Equal(0, CurrencyManager.GetBalance());
            Assert.Empty(Host.Exceptions);
        }
        finally
        {
            // The controller is put back even if an assert failed while it was null.
            controller.SetValue(null, store);
            Host.ApprovePurchases(false);
        }
    }

    [Fact]
    public void RestoreShowsAndRunsOnIPhoneOnly()
    {
        Home();
        // The host platform is Android by default, so the restore button cannot be tapped.
        Assert.False(Host.Tap(SettingRestore()));
        IAPManager.instance.RestorePurchases();
        Assert.Contains("Log: RestorePurchases FAIL. Not supported on this platform. Current = Android", Host.Log);

        Host.Platform = RuntimePlatform.IPhonePlayer;
        Assert.True(Host.Tap(SettingRestore()));
        Assert.Contains("Log: RestorePurchases continuing: True. If no further messages, no purchases available to restore.", Host.Log);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>The Setting screen's objects as its scene loads them; returns its restore button.</summary>
    static Button SettingRestore()
    {
        Button restore = null;
        // The closure fills restore while Host builds the objects as a scene load would.
        Host.Build(() =>
        {
            Setting setting = new GameObject("Setting").AddComponent<Setting>();
            restore = Scenes.Button(setting.gameObject, "Restore");
            restore.gameObject.AddComponent<BtnRestore>();
            // Setting shows or hides this object by platform, as the two taps in the test show.
            setting.restore = restore.gameObject;
        });
        Host.Step();
        return restore;
    }
}
