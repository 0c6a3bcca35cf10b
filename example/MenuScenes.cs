/*
 * Builds three screen-space scenes in code and wires their callbacks. BuildMainMenu makes the play
 * button, control and audio toggles, purchase and link images, a side slider with its arrow, two
 * world-space buttons on the touch layer, banner objects, and the music and popularity components.
 * BuildHomeAdsBox makes the gift box and the card row, links HomeAdsBox and HomeChildrenBox to
 * each other, and keeps a card prefab under an inactive holder. BuildRateMe makes the rating
 * dialog, whose Continue button goes to the suspended scene through ContinueToSuspended. The
 * public pixel fields repeat the button centres given to these calls.
 */
using System;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.Audio;
using OBTAVEL.IAP;
using OBTAVEL.PopularNotify;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The screen-space scenes: MainMenu, HomeADSBox and RateMeScene, laid out in pixels of a
    /// 720x1280 screen (origin bottom left).
    /// </summary>
    public static partial class SceneBuilders
    {
        /// <summary>
        /// The popularity data file: a name beside the program, where the samples are copied, or a
        /// full path; PopularityUrl is its address.
        /// </summary>
        public static string popularity_file = "popularity.json";

        public static string PopularityUrl
        {
            // Path.Combine returns popularity_file unchanged when it is rooted, and otherwise
            // joins it to the program folder. Uri then turns the path into a file URI, with spaces
            // escaped as %20.
            get { return new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, popularity_file)).AbsoluteUri; }
        }

        /// <summary>
        /// Screen pixels of the menu scenes' buttons (centres).
        /// </summary>
        public static readonly Vector2 PlayPx = new Vector2(360, 1040);
        /// <summary>
        /// Toggle centres step down 64 px, from 900 to 644. SoundsPx and VibroPx share a row 320
        /// apart, and the Music toggle sits at 360, 496 below them.
        /// </summary>
        public static readonly Vector2 TurnByAccelPx = new Vector2(360, 900);
        public static readonly Vector2 TurnByTouchPx = new Vector2(360, 836);
        public static readonly Vector2 MixedTurnPx = new Vector2(360, 772);
        public static readonly Vector2 AccelByButtonsPx = new Vector2(360, 708);
        public static readonly Vector2 AccelByTapPx = new Vector2(360, 644);
        public static readonly Vector2 SoundsPx = new Vector2(200, 560);
        public static readonly Vector2 VibroPx = new Vector2(520, 560);
        public static readonly Vector2 RemoveAdsPx = new Vector2(200, 420);
        public static readonly Vector2 RestorePx = new Vector2(520, 420);
        public static readonly Vector2 MoreGamesPx = new Vector2(360, 320);
        public static readonly Vector2 GetItPx = new Vector2(200, 120);
        public static readonly Vector2 ArrowPx = new Vector2(460, 150);
        /// <summary>
        /// These two are world points converted by ToScreen; they match the WorldButton calls for
        /// OtherGames and Purchase.
        /// </summary>
        public static readonly Vector2 OtherGamesPx = ToScreen(1f, -3.125f);
        public static readonly Vector2 PurchasePx = ToScreen(2.2f, -3.125f);
        /// <summary>
        /// GiftBoxPx and ContinuePx share 360, 640 but belong to different scenes.
        /// </summary>
        public static readonly Vector2 GiftBoxPx = new Vector2(360, 640);
        public static readonly Vector2 RateUsPx = new Vector2(360, 800);
        public static readonly Vector2 ContinuePx = new Vector2(360, 640);
        public static readonly Vector2 RateNowPx = new Vector2(360, 740);
        public static readonly Vector2 LaterPx = new Vector2(360, 480);

        static void BuildMainMenu()
        {
            MainCamera();
            var ui = UiCanvas("Canvas");
            UiText("Title", ui, "ROAD RACER", 360, 1180);
            // Play is 400 by 120 px and switches to the game scene through SceneLoader.
            UiButton("Play", ui, "Play", PlayPx.x, PlayPx.y, () => SceneLoader.SwitchToScene(Scenes.game), 400, 120);

            // The toggles call ControllsManager as the scene's persistent listeners would.
            var controls = new GameObject("ControllsManager").AddComponent<ControllsManager>();
            controls.turnByAccel = UiToggle("TurnByAccel", ui, "Steer by tilt", false, TurnByAccelPx.x, TurnByAccelPx.y);
            controls.turnByTouch = UiToggle("TurnByTouch", ui, "Steer by touch", true, TurnByTouchPx.x, TurnByTouchPx.y);
            controls.mixedTurn = UiToggle("MixedTurn", ui, "Mixed steering", false, MixedTurnPx.x, MixedTurnPx.y);
            controls.accelByButton = UiToggle("AccelByButtons", ui, "Speed by buttons", false, AccelByButtonsPx.x, AccelByButtonsPx.y);
            controls.accelByTap = UiToggle("AccelByTap", ui, "Speed by tap", true, AccelByTapPx.x, AccelByTapPx.y);
            // The listeners are added after each toggle gets its starting value, so
            // ControllsManager hears only later changes through them.
            controls.turnByAccel.onValueChanged.AddListener(controls.EnableTurnByAccel);
            controls.turnByTouch.onValueChanged.AddListener(controls.EnableTurnByTouch);
            controls.mixedTurn.onValueChanged.AddListener(controls.EnableMixedTurn);
            controls.accelByButton.onValueChanged.AddListener(controls.EnableAccelByButtons);
            controls.accelByTap.onValueChanged.AddListener(controls.EnableAccelByTap);

            // On means off: muted, no vibration. The music toggle hides itself.
            UiToggle("Sounds", ui, "Mute sounds", false, SoundsPx.x, SoundsPx.y, 300).gameObject.AddComponent<AudioToggle>().ToggleType = AudioToggle.Toggles.Sounds;
            UiToggle("Vibro", ui, "No vibration", false, VibroPx.x, VibroPx.y, 300).gameObject.AddComponent<AudioToggle>().ToggleType = AudioToggle.Toggles.Vibro;
            UiToggle("Music", ui, "Mute music", false, 360, 496, 300).gameObject.AddComponent<AudioToggle>().ToggleType = AudioToggle.Toggles.Music;

            ClickImage<PurchaseButton>("RemoveAds", ui, "Remove ads", RemoveAdsPx.x, RemoveAdsPx.y, 300, 90);
            ClickImage<RestorePurchaseButton>("Restore", ui, "Restore purchases", RestorePx.x, RestorePx.y, 300, 90);
            ClickImage<OpenURL>("MoreGames", ui, "More games", MoreGamesPx.x, MoreGamesPx.y, 400, 80);

            // The side slider: shown at start (x = its width), slid out to the left by the arrow.
            var slider_anchor = UiRect("SliderAnchor", ui, 0, 150, 0, 0);
            var slider = (RectTransform)UiImage("Slider", slider_anchor, 0, 0, 400, 160).transform;
            slider.pivot = new Vector2(1, 0.5f);
            UiText("Text", slider, "Try our other game", 200, 120, 380, 40);
            var go_to_game = slider.gameObject.AddComponent<ButtonGoToGame>();
            go_to_game.BundleID = "com.example.othergame";
            // GetIt calls ContinueButton on the slider's own ButtonGoToGame.
            UiButton("GetIt", slider, "Get it", 200, 50, go_to_game.ContinueButton, 200, 60);
            var go_to = new GameObject("GoToGameScript").AddComponent<GoToGameScript>();
            go_to.Slider = slider;
            // The arrow runs GoToGameScript.ShowMenu; the script also holds the slider and the
            // rotator.
            var arrow = UiButton("Arrow", ui, "", ArrowPx.x, ArrowPx.y, go_to.ShowMenu, 80, 80);
            var rotator = UiImage("Rotator", arrow.transform, 40, 40, 50, 50);
            // Not a raycast target, so taps on the rotator image reach the arrow button under it.
            rotator.raycastTarget = false;
            go_to.Rotator = (RectTransform)rotator.transform;

            // Older world-space buttons, found by InputManager on the touch layer.
            new GameObject("InputManager").AddComponent<InputManager>().touchInputMask = 1 << TouchLayer;
            var buttons = Obj("Buttons", null, 0, 0, -6).transform;
            WorldButton("OtherGames", buttons, ButtonController.Button.OtherGames, 1f, -3.125f, 0.9f, 0.6f, "Other games");
            WorldButton("Purchase", buttons, ButtonController.Button.Purchase, 2.2f, -3.125f, 0.9f, 0.6f, "Buy");

            // Banner room at the bottom, and the native banner; both go when ads are bought off.
            var banner = UiImage("BannerPanel", ui, 360, 0, 720, 0).gameObject;
            banner.AddComponent<BannerPanelController>();
            banner.AddComponent<DisableOnPurchase>();
            var native = new GameObject("NativeBanner");
            native.AddComponent<NativeBannerLifecycle>();
            native.AddComponent<DisableOnPurchase>();

            new GameObject("MenuMusic").AddComponent<MenuMusic>().musicClip = Clip("MenuMusic", 30);
            // PopularityRating gets the file URI from PopularityUrl.
            new GameObject("PopularityRating").AddComponent<PopularityRating>().data_url = PopularityUrl;
        }

        /// <summary>
        /// A UI image with a click component (PointerClickBase), the click sound and a label.
        /// </summary>
        static T ClickImage<T>(string name, Transform parent, string text, float x, float y, float w, float h) where T : MonoBehaviour
        {
            // The added T is returned; the calls in BuildMainMenu don't use it.
            var image = UiImage(name, parent, x, y, w, h);
            var click = image.gameObject.AddComponent<T>();
            image.gameObject.AddComponent<ButtonClickSound>();
            Label(image.transform, text);
            return click;
        }

        static void BuildHomeAdsBox()
        {
            MainCamera();
            var ui = UiCanvas("Canvas");
            UiText("Title", ui, "A gift for you!", 360, 1100);

            // The box takes taps on the middle of the screen (OnPointerClick).
            var box_image = UiImage("GiftBox", ui, GiftBoxPx.x, GiftBoxPx.y, 500, 500);
            var box = box_image.gameObject.AddComponent<HomeAdsBox>();
            box.animator = box.gameObject.AddComponent<Animator>();
            box.confettiClickBox = Particles("ConfettiClick", box.transform);
            box.confettiOpenBox = Particles("ConfettiOpen", box.transform);
            box.musicClip = Clip("GiftBoxMusic", 30);
            box.openBoxClip = Clip("OpenBox", 1);
            box.fireworksClip = Clip("Fireworks", 2);
            Label(box.transform, "Tap the box");

            // HomeChildrenBox and HomeAdsBox get references to each other here.
            var children = UiRect("ChildrenBox", ui, 360, 640, 0, 0).gameObject.AddComponent<HomeChildrenBox>();
            children.adsBox = box;
            box.homeChildrenBox = children;
            // A full-screen 720 by 1280 blocker, inactive when built.
            var blocker = UiImage("Blocker", ui, 360, 640, 720, 1280).gameObject;
            blocker.AddComponent<OBTAVEL.Linker.CanvasBlocker>();
            blocker.SetActive(false);
            children.blocker = blocker;
            // Cards go in a 660 by 320 row, 30 px apart, hidden when built.
            children.gamesContainer = UiRect("Games", ui, 360, 640, 660, 320);
            children.gamesContainer.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 30;
            children.gamesContainer.gameObject.SetActive(false);
            children.marketAndroidIcon = Blank("GooglePlay");
            children.marketIosIcon = Blank("AppStore");
            children.hippoLogo = Blank("CardBack");
            children.openSprite = Blank("CardFront");
            // One card-show clip per language: English and Russian.
            children.soundsOnShowIcons = new HomeChildrenBox.LocalizationAudio[]
            {
                new HomeChildrenBox.LocalizationAudio { lang = Languages.Language.English, clip = Clip("ShowCardsEn", 2) },
                new HomeChildrenBox.LocalizationAudio { lang = Languages.Language.Russian, clip = Clip("ShowCardsRu", 2) },
            };

            // The card prefab: active itself, kept under an inactive holder as an asset would be.
            var prefabs = new GameObject("Prefabs");
            // While the holder is inactive, the card's components don't run. The card keeps
            // activeSelf true, so copies placed under an active parent start active.
            prefabs.SetActive(false);
            children.gamePanelElemPrefab = Card(prefabs.transform);
        }

        static HomeAdsChildrenElem Card(Transform parent)
        {
            var panel = UiImage("Card", parent, 0, 0, 200, 300);
            var rect = (RectTransform)panel.transform;
            rect.anchorMin = new Vector2(0.5f, 0.5f);
            rect.anchorMax = new Vector2(0.5f, 0.5f);
            var card = panel.gameObject.AddComponent<HomeAdsChildrenElem>();
            card.panelIcon = panel;
            card.button = panel.gameObject.AddComponent<Button>();
            var content = UiFill("Content", panel.transform).gameObject;
            card.contentGroup = content.AddComponent<CanvasGroup>();
            // Content starts fully transparent, leaving the panel image, the glass and the label
            // visible.
            card.contentGroup.alpha = 0;
            card.gameIcon = UiImage("GameIcon", content.transform, 100, 180, 160, 160);
            card.marketIcon = UiImage("MarketIcon", content.transform, 100, 50, 160, 50);
            card.glassIcon = UiImage("Glass", panel.transform, 100, 150, 200, 300);
            // These images ignore raycasts, so clicks on the card reach the panel's Button.
            card.gameIcon.raycastTarget = false;
            card.marketIcon.raycastTarget = false;
            card.glassIcon.raycastTarget = false;
            card.lightParticle = Particles("Light", panel.transform);
            card.lightParticle.gameObject.SetActive(false);
            UiText("Label", panel.transform, "Game card", 100, 280, 200, 30);
            return card;
        }

        static void BuildRateMe()
        {
            MainCamera();
            var ui = UiCanvas("Canvas");
            UiText("Title", ui, "Thanks for playing!", 360, 1100);
            var rate = new GameObject("RateMeDialog").AddComponent<RateMeDialog>();
            rate.package_name = "com.example.roadracer";
            UiButton("RateUs", ui, "Rate us", RateUsPx.x, RateUsPx.y, rate.AskRate);
            UiButton("Continue", ui, "Continue", ContinuePx.x, ContinuePx.y, ContinueToSuspended);

            // The dialog covers both buttons while it is open.
            var dialog = UiImage("Dialog", ui, 360, 640, 640, 700).transform;
            rate.dialog = dialog.gameObject;
            UiText("Question", dialog, "Do you like the game? Rate it!", 320, 600);
            UiButton("RateNow", dialog, "Rate now", 320, 450, rate.RateNow);
            UiButton("GoToRate", dialog, "Go to rate", 320, 320, rate.GoToRate);
            UiButton("Later", dialog, "Later", 320, 190, rate.RateLater);
        }

        /// <summary>
        /// Goes on to the scene the player asked for before the offer; MainMenu when none.
        /// </summary>
        static void ContinueToSuspended()
        {
            // A null, empty or None name falls back to MainMenu.
            string next = SceneLoaderBase.GetSuspendedSceneName();
            if (string.IsNullOrEmpty(next) || next == Scenes.None)
            {
                next = Scenes.MainMenu;
            }
            SceneLoaderBase.SwitchToScene(next);
        }
    }
}
