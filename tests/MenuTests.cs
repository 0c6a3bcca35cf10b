using System;
using System.IO;
using System.Linq;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.Audio;
using OBTAVEL.IAP;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using UnityEngine;
using Xunit;
using static Example.SceneBuilders;

/// <summary>
/// Offers, gift box, children's cards, rate-me, banners, purchases, sound, links and tweens.
/// </summary>
public class MenuTests : Host
{
    static AudioSource Music(string clip)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().LastOrDefault(s => s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void LeavingGameForMenuShowsGiftBoxThenMenuOnce()
    {
        Start(Scenes.game);
        HomeAdsOffer.ForceShowNextScene();
        AdEventsListener.SetAdReady(AdEventsListener.EventSource.Video, AdNetwork.AdMob, true);
        int shown = ManagerGoogle.interstitials_shown;
        Tap(PausePx);
        Tap(PauseMenuPx);
        Assert.Equal(Scenes.HomeADSBox, UnityHost.ActiveScene);
        Assert.Equal(Scenes.MainMenu, SceneLoaderBase.GetSuspendedSceneName());
        UnityHost.Run(1);
        Tap(GiftBoxPx);
        UnityHost.Run(2);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        Assert.Equal(shown + 1, ManagerGoogle.interstitials_shown);
        Tap(PlayPx);
        Assert.Equal(Scenes.game, UnityHost.ActiveScene);
        Tap(PausePx);
        Tap(PauseMenuPx);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void GiftBoxWithoutAdAsksToWaitThenGoesOnAndRestoresMusic()
    {
        Start(Scenes.MainMenu);
        var music = AudioControllerBase.GetGroup(StreamGroup.MUSIC);
        HomeAdsOffer.ForceShowNextScene();
        Tap(PlayPx);
        UnityHost.Run(0.2f);
        Assert.Equal(Scenes.HomeADSBox, UnityHost.ActiveScene);
        Assert.False(Music("MenuMusic").isPlaying);
        Assert.True(Music("GiftBoxMusic").isPlaying);
        Assert.False(music.Solo);
        UnityHost.Run(1);
        Tap(GiftBoxPx);
        Assert.Contains("Oh, you need to wait.", Screen());
        UnityHost.Run(4);
        Assert.Equal(Scenes.HomeADSBox, UnityHost.ActiveScene);
        UnityHost.Run(2);
        Assert.Equal(Scenes.game, UnityHost.ActiveScene);
        Assert.True(music.Solo);
        Assert.Null(Music("GiftBoxMusic"));
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void ChildrensCardsFlipOpenStoreOnceAndCloseOnReturn()
    {
        OpenChildrenBox("{'version':3,'rating':['com.example.a','APP','com.example.b','com.example.c'],'isChildrens':[0,2,0,0],'adsAlias':[3,4],'adsContent':['','']}");
        Assert.True(HomeChildrenAdsData.isChildrenGame);
        Assert.True(File.Exists(Path.Combine(folder, "cache", "ChildrenAds", "AdsData.json")));
        var cards = UnityEngine.Object.FindObjectsOfType<HomeAdsChildrenElem>().Select(c => ((RectTransform)c.transform).GetScreenRect().center).ToArray();
        Assert.Equal(2, cards.Length);
        Tap(cards[0]);
        UnityHost.Run(1);
        Tap(new Vector2(360, 100));
        Assert.Equal(Scenes.HomeADSBox, UnityHost.ActiveScene);
        Tap(cards[1]);
        UnityHost.Run(1);
        Assert.Empty(UnityHost.opened_urls);
        Tap(cards[0]);
        Tap(cards[1]);
        Assert.Single(UnityHost.opened_urls);
        Assert.Matches("^market://details\\?id=com\\.example\\.[bc]$", UnityHost.opened_urls[0]);
        UnityHost.Pause(true);
        UnityHost.Pause(false);
        UnityHost.Step(1f / 30f);
        Assert.Equal(Scenes.game, UnityHost.ActiveScene);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void ChildrensBoxGoesOnWithAHiddenCardOrWithoutItsCache()
    {
        OpenChildrenBox("{'version':3,'rating':['com.example.a','APP','com.example.b','com.example.c'],'isChildrens':[0,2,0,0],'adsAlias':[3,4],'adsContent':['','']}");
        var cards = UnityEngine.Object.FindObjectsOfType<HomeAdsChildrenElem>();
        // A card whose icon can't be had hides; the open one left lets the blocker close the box.
        cards[1].SetContent("com.example.c", null);
        UnityHost.Step(1f / 30f);
        Tap(((RectTransform)cards[0].transform).GetScreenRect().center);
        UnityHost.Run(1);
        Tap(new Vector2(360, 100));
        Assert.Equal(Scenes.game, UnityHost.ActiveScene);
        File.Delete(Path.Combine(folder, "cache", "ChildrenAds", "AdsData.json"));
        HomeAdsOffer.ForceShowNextScene();
        Tap(PausePx);
        Tap(PauseMenuPx);
        UnityHost.Run(1.2f);
        Tap(GiftBoxPx);
        UnityHost.Run(2);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void RateNowOpensStoreAndNeverAsksAgain()
    {
        Start(Scenes.RateMeScene);
        var dialog = RateMeDialog.Instance.dialog;
        Tap(RateUsPx);
        Assert.True(dialog.activeSelf);
        Tap(LaterPx);
        Assert.False(dialog.activeSelf);
        Tap(RateUsPx);
        Tap(RateNowPx);
        Assert.False(dialog.activeSelf);
        Assert.Equal(new[] { "market://details?id=com.example.roadracer" }, UnityHost.opened_urls);
        Load(Scenes.RateMeScene);
        Tap(RateUsPx);
        Assert.False(RateMeDialog.Instance.dialog.activeSelf);
        Tap(ContinuePx);
        Assert.Equal(Scenes.MainMenu, UnityHost.ActiveScene);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void BannersFollowTheSmallBannerAndGoWhenAdsAreOff()
    {
        Start(Scenes.game);
        Assert.True(ManagerGoogle.IsBannerShown());
        var box = Find<BoxCollider2D>("BannerCollider");
        Assert.Equal(5.8f, box.size.x, 3);
        Assert.Equal(1.05f, box.size.y, 3);
        Assert.Equal(0.4375f, box.offset.y, 3);
        Assert.Equal(-5f, box.transform.position.y, 3);
        Tap(new Vector2(360, 30), 1);
        Assert.Equal(0f, WorldMove.instance.GetVelosity());
        Load(Scenes.MainMenu);
        Assert.False(ManagerGoogle.IsBannerShown());
        Assert.True(ManagerGoogle.IsNativeBannerShown());
        var panel = (RectTransform)Find<BannerPanelController>("BannerPanel").transform;
        Assert.Equal(Vector2.zero, panel.sizeDelta);
        ManagerGoogle.ShowBanner();
        Assert.Equal(new Vector2(742.4f, 134.4f), panel.sizeDelta);
        Assert.Equal(new Vector2(0.5f, 0), panel.pivot);
        ManagerGoogle.SetAdsEnabled(false);
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(ManagerGoogle.IsNativeBannerShown());
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void PurchaseIsRefusedUntilBoughtThenButtonHides()
    {
        UnityHost.platform = RuntimePlatform.IPhonePlayer;
        Start(Scenes.MainMenu);
        var remove = Find<PurchaseButton>("RemoveAds");
        Assert.NotNull(Find<RestorePurchaseButton>("Restore"));
        int refused = 0;
        Action<ProductProperties> count = p => refused++;
        BillingManagerBase.OnPurchaseCanceled += count;
        Tap(RemoveAdsPx);
        Tap(PurchasePx);
        BillingManagerBase.OnPurchaseCanceled -= count;
        Assert.Equal(2, refused);
        Assert.True(remove.gameObject.activeSelf);
        BillingManagerBase.MarkPurchased(Products.SKU_ADMOB.ToString());
        Assert.False(remove.gameObject.activeSelf);
        UnityHost.platform = RuntimePlatform.Android;
        Load(Scenes.MainMenu);
        Assert.Null(Find<PurchaseButton>("RemoveAds"));
        Assert.Null(Find<RestorePurchaseButton>("Restore"));
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void SoundMuteAndVibrationOffAreRemembered()
    {
        Start(Scenes.MainMenu);
        Assert.Null(Find<AudioToggle>("Music"));
        UnityHost.TouchDown(VibroPx);
        UnityHost.Step(1f / 30f);
        Tap(SoundsPx);
        Assert.Equal(0, UnityHost.vibrations);
        Tap(SoundsPx);
        Assert.Equal(1, UnityHost.vibrations);
        Assert.NotNull(Music("Click"));
        Assert.True(Music("MenuMusic").mute);
        Tap(VibroPx);
        Assert.False(Vibration.IsEnabled());
        int vibrations = UnityHost.vibrations;
        Tap(SoundsPx);
        Assert.False(Music("MenuMusic").mute);
        Tap(SoundsPx);
        Assert.Equal(vibrations, UnityHost.vibrations);
        Load(Scenes.MainMenu);
        Assert.Contains("[x] Mute sounds | [x] No vibration", Screen());
        Assert.True(Music("MenuMusic").mute);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void LinksOpenTheirAddressesAndSliderSlides()
    {
        Start(Scenes.MainMenu);
        Tap(MoreGamesPx);
        Tap(GetItPx);
        Tap(OtherGamesPx);
        Assert.Equal(new[] { "http://www.publisher.example/", "market://details?id=com.example.othergame", "" }, UnityHost.opened_urls);
        var go_to = UnityEngine.Object.FindObjectOfType<GoToGameScript>();
        Assert.Equal(400f, go_to.Slider.localPosition.x);
        Tap(ArrowPx);
        UnityHost.Run(1);
        Assert.Equal(0f, go_to.Slider.localPosition.x, 2);
        Assert.False(go_to.OnEsc());
        Tap(ArrowPx);
        UnityHost.Run(1);
        Assert.Equal(400f, go_to.Slider.localPosition.x, 2);
        Assert.True(go_to.OnEsc());
        UnityHost.Run(1);
        Assert.Equal(0f, go_to.Slider.localPosition.x, 2);
        Assert.Empty(UnityHost.exceptions);
    }

    [Fact]
    public void TweensMoveFadeRotateScaleAndCallBack()
    {
        GTransitions.Init();
        var obj = new GameObject("Dot");
        var sprite = obj.AddComponent<SpriteRenderer>();
        string log = "";
        GEffects.MoveTo(obj, 1, 2, 3, 0, () => log += "s", () => log += "m");
        GEffects.FadeOut(obj, 0.5f, 0, null, () => log += "f");
        GEffects.RotateTo(obj, 1, 90);
        GEffects.Scale(obj, 1, 2, 2, 0, null, () => GEffects.ShowItem(obj, 0.5f, () => log += "i"));
        for (int i = 0; i < 60; i++)
        {
            UnityHost.Step(1f / 30f);
            GTransitions.Update();
        }
        Assert.Equal("sfmi", log);
        Assert.Equal(new Vector3(2, 3, 0), obj.transform.position);
        Assert.Equal(90f, obj.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector3(2, 2, 1), obj.transform.localScale);
        Assert.Equal(1f, sprite.color.a);
    }
}
