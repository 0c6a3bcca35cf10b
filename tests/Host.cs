using System;
using System.IO;
using System.Linq;
using Example;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared set-up: a clean engine, a fresh data folder, a fixed seed, the example's scenes.
/// </summary>
public abstract class Host : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "obtavel-tests-" + Guid.NewGuid().ToString("N"));

    protected Host()
    {
        UnityHost.Reset();
        Directory.CreateDirectory(folder);
        UnityHost.data_folder = folder;
        UnityHost.platform = RuntimePlatform.Android;
        UnityHost.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ManagerGoogle.SetAdsEnabled(true);
        AdEventsListener.SetAdReady(AdEventsListener.EventSource.Video, AdNetwork.AdMob, false);
        NativeNotifications.SetLaunchIntent(null);
        MyConstants.anim = false;
        MenuController.currentControll = MenuController.ControllType.Contr4;
        BufferManager.SetVar(BufferManagerVars.LastPlayedLevel, 0);
        // As the shipped settings name an interstitial id; a test may have changed it.
        HomeAdsBaseOffer.isSkipInterOnSession = false;
        var home_ads = SceneLoaderBase.FindOffer<HomeAdsOffer>();
        if (home_ads != null)
        {
            home_ads.is_force_show = false;
        }
        UnityEngine.Random.InitState(7);
        SceneBuilders.RegisterAll();
        UnityHost.RegisterScene("Empty", () => { });
    }

    public void Dispose()
    {
        // Leaving the scene sends OnDisable/OnDestroy, so scripts drop their static subscriptions.
        SceneManager.LoadScene("Empty");
        UnityHost.Step(1f / 30f);
        UnityHost.Reset();
        try
        {
            Directory.Delete(folder, true);
        }
        catch (IOException)
        {
        }
    }

    protected static void Start(string scene)
    {
        UnityHost.Start(scene);
        UnityHost.Step(1f / 30f);
    }

    /// <summary>
    /// Loads a scene as Unity would (end of frame) and runs its first frames.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        UnityHost.Run(0.1f);
    }

    /// <summary>
    /// A finger down at a screen pixel for hold seconds, then lifted (one more frame).
    /// </summary>
    protected static void Tap(Vector2 px, float hold = 0.1f)
    {
        UnityHost.TouchDown(px);
        UnityHost.Run(hold);
        UnityHost.TouchUp();
        UnityHost.Step(1f / 30f);
    }

    /// <summary>
    /// Serves popularity data (' for ", APP for this app) with cached icons for com.example.b and
    /// .c, loads it in MainMenu, then goes through the forced gift box offer and opens the box.
    /// </summary>
    protected void OpenChildrenBox(string json)
    {
        var png = new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 64 };
        string promo = Path.Combine(folder, "persistent", "Promo");
        Directory.CreateDirectory(promo);
        File.WriteAllBytes(Path.Combine(promo, "com.example.b.png"), png);
        File.WriteAllBytes(Path.Combine(promo, "com.example.c.png"), png);
        string data = Path.Combine(folder, "popularity.json");
        File.WriteAllText(data, json.Replace('\'', '"').Replace("APP", UnityHost.identifier));
        UnityHost.Start(Scenes.MainMenu);
        Find<PopularityRating>("PopularityRating").data_url = new Uri(data).AbsoluteUri;
        UnityHost.Run(0.5f);
        HomeAdsOffer.ForceShowNextScene();
        Tap(SceneBuilders.PlayPx);
        UnityHost.Run(1.2f);
        Tap(SceneBuilders.GiftBoxPx);
        UnityHost.Run(3.5f);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    }

    protected static string Screen()
    {
        return string.Join(" | ", SceneBuilders.ScreenTexts());
    }
}
