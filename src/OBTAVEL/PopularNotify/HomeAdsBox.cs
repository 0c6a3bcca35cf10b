/*
 * Runs the home ad chest screen and, for children's games, a set of flip cards that each link to
 * another app's store page. HomeAdsBox pauses the music that is playing, loops its own clip, waits
 * for one click and then plays the opening. After the opening it either returns to the suspended
 * scene or hands over to HomeChildrenBox. HomeChildrenAdsData picks the apps to show from
 * popularity data, caches that choice as JSON in the temporary cache, and loads each icon from
 * disk or downloads it. HomeChildrenBox builds one HomeAdsChildrenElem per chosen app. Its exits
 * end in HomeAdsBox.SwitchToNextScene, which undoes the music changes made in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using OBTAVEL.ADS;
using OBTAVEL.Audio;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.PopularNotify {

    [DisallowMultipleComponent]
    [RequireComponent(typeof(AudioSource))]
    public class HomeAdsBox : MonoBehaviour, IExternalLinkView, IPointerClickHandler {

        /// <summary>
        /// Seconds from the open trigger to leaving the box; the children path fires 0.2 s earlier,
        /// at 1.2 s, to show the cards instead.
        /// </summary>
        protected const float open_box_duration = 1.4f;

        /// <summary>
        /// Group indices passed to AudioControllerBase.GetGroup: FX for sound effects, MUSIC for
        /// background music.
        /// </summary>
        const int FX = 0;
        const int MUSIC = 2;

        /// <summary>
        /// Raised at the start of SwitchToNextScene, before music is restored and the scene
        /// changes.
        /// </summary>
        public System.Action OnClosed;

        [Header("Warning! Specify camera for Canvases!")]
        public bool isSimulatedTransition = false;
        public Animator animator;
        public HomeChildrenBox homeChildrenBox;
        public ParticleSystem confettiClickBox;
        public ParticleSystem confettiOpenBox;
        [Range(0.1f, 1)]
        public float musicVolume = 0.6f;
        public AudioClip musicClip;
        public AudioClip openBoxClip;
        public AudioClip fireworksClip;

        protected AudioSource fxSource;

        /// <summary>
        /// Clicks before this time are ignored. It is one second after Start, then float.MaxValue
        /// after the first accepted click, so only one click is ever handled.
        /// </summary>
        float delayTime;
        /// <summary>
        /// Counts TryOpenBox calls that found the interstitial not ready; after ten, the next such
        /// call leaves the box.
        /// </summary>
        int errorsCount = 0;
        /// <summary>
        /// Streams paused in Awake and resumed in SwitchToNextScene; isSoloMusic keeps the group's
        /// Solo value from before Awake cleared it.
        /// </summary>
        protected IEnumerable<AudioStream> pausedMusics;
        bool isSoloMusic;

        WarningPanel warningPanel;

        /// <summary>
        /// Records and pauses every playing stream in the music group and clears the group's Solo
        /// flag. It then starts the box music looped in that same group. SwitchToNextScene reverses
        /// each of these steps, so it must run before the box goes away for the music to come back.
        /// </summary>
        protected void Awake() {
            fxSource = GetComponent<AudioSource>();
            fxSource.loop = false;
            AudioStreamContainer music_group = AudioControllerBase.GetGroup(MUSIC);
            pausedMusics = music_group.GetAllPlaying();
            foreach (var music in pausedMusics) {
                music.Pause(true);
            }
            isSoloMusic = music_group.Solo;
            music_group.Solo = false;
            AudioControllerBase.Play(musicClip).Group(MUSIC).Volume(musicVolume).Loop(true).Start();
        }

        protected void Start() {
            ExternalLinksManager.AddLink(this);
            // One second grace before a click counts, so a tap carried over from the previous
            // screen isn't taken as opening the chest.
            delayTime = Time.time + 1;
            if (HomeChildrenAdsData.isChildrenGame) {
                // Children cards are built now, while the closed chest is shown, so their icons
                // can load before homeChildrenBox.Show.
                homeChildrenBox.InitAds();
            }
            animator.SetTrigger("NewChest");
        }

        protected void OnDestroy() {
            ExternalLinksManager.DeleteLink(this);
        }

        bool IExternalLinkView.IsStatic {
            get { return false; }
        }

        void IExternalLinkView.Show(bool param) {
        }

        public void OnPointerClick(PointerEventData eventData) {
            // The first accepted click either opens the box at once or shows a wait message and
            // polls TryOpenBox every 0.5 s, starting immediately.
            if (delayTime < Time.time) {
                if (IsHomeInterstitialReady()) {
                    TryOpenBox();
                } else {
                    ShowErrorReadyPanel();
                    InvokeRepeating(nameof(TryOpenBox), 0, 0.5f);
                }
                delayTime = float.MaxValue;
            }
        }

        public void Show() {
            gameObject.SetActive(true);
        }

        public void Hide() {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// If the interstitial is ready, it stops polling, plays the opening and schedules the next
        /// step. Otherwise it counts a failure, and the eleventh not-ready call leaves the box.
        /// With 0.5 s polling from the click, that is calls at 0, 0.5 … 5.0 s, so the box gives up
        /// after about five seconds.
        /// </summary>
        public void TryOpenBox() {
            if (IsHomeInterstitialReady()) {
                // Stops the polling started in OnPointerClick, so the opening runs once.
                CancelInvoke(nameof(TryOpenBox));
                if (warningPanel != null) {
                    warningPanel.HideMessage();
                }

                // Animation and sound errors are logged and swallowed, so the scene switch below
                // is still scheduled.
                try {
                    animator.SetTrigger("OpenChest");
                    fxSource.clip = openBoxClip;
                    fxSource.mute = OBTAVEL.Audio.AudioControllerBase.GetGroup(FX).IsMuted();
                    fxSource.Play();
                    // Fireworks start as soon as the opening clip has played through.
                    Invoke(nameof(PlayFireworksSound), openBoxClip.length);
                } catch (System.Exception e) {
                    Utils.LogException(e, "Open Ads Box");
                }

                if (HomeChildrenAdsData.isChildrenGame) {
                    // Children games show the cards instead of leaving; the box is then left
                    // through HomeChildrenBox.
                    Invoke(nameof(AfterOpenChildrenAds), open_box_duration - 0.2f);
                } else {
                    Invoke(nameof(SwitchToNextScene), open_box_duration);
                }
                confettiClickBox.Play();
            } else {
                if (errorsCount < 10) {
                    errorsCount++;
                } else {
                    SwitchToNextScene();
                }
            }
        }

        void PlayFireworksSound() {
            fxSource.clip = fireworksClip;
            fxSource.mute = OBTAVEL.Audio.AudioControllerBase.GetGroup(FX).IsMuted();
            // Unlike the one-shot opening clip, the fireworks loop.
            fxSource.loop = true;
            fxSource.Play();
        }

        void ShowErrorReadyPanel() {
            const string WAIT_MESSAGE = "Oh, you need to wait.";
            string wait_message;
            // Only Russian has its own text; any other language gets the English message.
            switch (Languages.GetLanguage()) {
            case Languages.Language.Russian:
                wait_message = "Ой, нужно подождать.";
                break;
            default:
                wait_message = WAIT_MESSAGE;
                break;
            }
            // Kept so TryOpenBox and SwitchToNextScene can hide the message later.
            warningPanel = WarningPanel.Show(wait_message);
        }

        public void SwitchToNextScene() {
            // Cancels all pending Invoke calls on this component, including TryOpenBox polling,
            // delayed fireworks and a delayed switch, so none fires after the box has been left.
            CancelInvoke();

            if (OnClosed != null) {
                OnClosed();
            }

            // Removes the handler HomeChildrenBox.OnOpenCard may have added; removing a handler
            // that was never added has no effect.
            CanvasBlocker.OnClick -= SwitchToNextScene;

            var music_group = AudioControllerBase.GetGroup(MUSIC);
            // The box music is stopped by clip name, then the streams paused in Awake resume and
            // Solo gets its old value back.
            music_group.StopSound(musicClip.name);
            foreach (var music in pausedMusics) {
                music.Pause(false);
            }
            music_group.Solo = isSoloMusic;

            if (warningPanel != null) {
                warningPanel.HideMessage();
            }
            if (isSimulatedTransition) {
                // Returns without loading a scene; the simulated transition hides this box and
                // then shows the interstitial.
                SceneLoaderBase.SimulateTransition(Hide, ShowHomeInterstitial, -1);
                return;
            }
            // Goes back to the scene that was suspended when the box was shown.
            SceneLoaderBase.SwitchToScene(SceneLoaderBase.GetSuspendedSceneName());
        }

        static void ShowHomeInterstitial() {
            ManagerGoogle.ShowInterstitial(true, true);
        }

        /// <summary>
        /// Children games and sessions that skip interstitials always report ready, so they never
        /// wait. Otherwise the AdMob entry of the video readiness map decides; a missing key leaves
        /// isReady false.
        /// </summary>
        public static bool IsHomeInterstitialReady() {
            if (HomeChildrenAdsData.isChildrenGame || HomeAdsBaseOffer.isSkipInterOnSession) {
                return true;
            }
            var isAdMobReady = AdEventsListener.GetAdReady(AdEventsListener.EventSource.Video);
            isAdMobReady.TryGetValue(AdNetwork.AdMob.ToString(), out bool isReady);
            return isReady;
        }

        /// <summary>
        /// Runs 0.2 s before the normal switch would have: it closes the chest, fires confetti and
        /// shows the cards.
        /// </summary>
        void AfterOpenChildrenAds() {
            animator.SetTrigger("CloseChest");
            confettiOpenBox.Play();
            homeChildrenBox.Show();
        }
    }

    /// <summary>
    /// One flip card: the first click flips it to reveal a game icon, and a second click on a
    /// revealed card opens that game's store page.
    /// </summary>
    [DisallowMultipleComponent]
    public class HomeAdsChildrenElem : MonoBehaviour {

        /// <summary>
        /// Asked before the store opens; returning false blocks it. HomeChildrenBox uses it so only
        /// the first card can open the store.
        /// </summary>
        public System.Func<string, bool> OnOpenMarket;
        /// <summary>
        /// Called when a card with content finishes its flip.
        /// </summary>
        public System.Action OnOpenCard;

        public Image gameIcon;
        public Image panelIcon;
        public Image glassIcon;
        public CanvasGroup contentGroup;
        public Image marketIcon;
        public ParticleSystem lightParticle;
        public Button button;

        /// <summary>
        /// Empty until SetContent gets an icon; a card with an empty alias flips but shows nothing
        /// and never becomes open.
        /// </summary>
        string targetAlias = string.Empty;
        Sprite openSprite;

        public bool isOpen {
            get; set;
        }

        /// <summary>
        /// Cards built before UnlockItems start non-interactable; UnlockItems enables them once the
        /// container has scaled in.
        /// </summary>
        public void Init(Sprite marketIcon, Sprite closedSprite, Sprite openSprite, bool isReadyToOpen) {
            button.onClick.AddListener(OnPointerClick);

            this.marketIcon.sprite = marketIcon;
            this.marketIcon.color = Color.white;
            panelIcon.sprite = closedSprite;
            this.openSprite = openSprite;
            button.interactable = isReadyToOpen;
        }

        public void SetContent(string alias, Sprite icon) {
            // A null icon, from a failed download or missing content, hides the card;
            // HomeChildrenBox counts only active cards.
            if (icon) {
                gameIcon.sprite = icon;
                targetAlias = alias;
            } else {
                gameObject.SetActive(false);
            }
        }

        public void OnPointerClick() {
            // A revealed card opens the store at most once, because its button is disabled before
            // the URL opens.
            if (isOpen) {
                // if we have an array of Alias then try to open the market
                if (targetAlias.Length > 0 &&
                    (OnOpenMarket == null || OnOpenMarket(targetAlias)) // if there are no events or they returned true
                    ) {
                    // opened market
                    button.interactable = false;
                    AnalyticsManager.LogEvent(AnalyticsEvents.open_ads, targetAlias + " HomeBox");
                    Application.OpenURL(ConstSettings.GetApplicationMarketURL(targetAlias));
                }
            } else {
                // playing opening animation
                button.interactable = false;
                // The button stays disabled during the flip, so the animation can't start twice.
                StartCoroutine(OpenContentAction());
            }
        }

        /// <summary>
        /// After 0.2 s, turns the card around Y at 720 degrees per second until it is edge-on at 90
        /// degrees, which takes about 0.125 s. The open face is swapped in while it is edge-on, and
        /// then the card turns back to zero.
        /// </summary>
        IEnumerator OpenContentAction() {
            yield return new WaitForSeconds(0.2f);
            var transform = GetComponent<RectTransform>();
            var currRotate = transform.localEulerAngles;
            // The angle is tracked in the local copy, not read back from the transform, so the
            // loop ends at 90 no matter how the engine stores the angle.
            while (currRotate.y < 90) {
                currRotate.y += Time.deltaTime * 720;
                transform.localEulerAngles = currRotate;
                yield return null;
            }
            // Only cards with content get the open face; a card without content turns back still
            // closed.
            if (targetAlias.Length > 0) {
                panelIcon.sprite = openSprite;
                contentGroup.alpha = 1f;
                glassIcon.color = new Color32(255, 255, 255, 170);
            }
            do {
                currRotate.y -= Time.deltaTime * 720;
                transform.localEulerAngles = currRotate;
                yield return null;
            } while (currRotate.y > 0);
            // Snaps to exactly zero, since the last step overshoots; for example, y 5 minus a 12
            // degree step ends at -7.
            transform.localEulerAngles = Vector3.zero;
            // Re-enabled for the next click; a card without content stays closed, so another click
            // flips it again.
            button.interactable = true;
            if (targetAlias.Length > 0) {
                lightParticle.gameObject.SetActive(true);
                isOpen = true;
                // Lets HomeChildrenBox check whether every shown card is now open.
                if (OnOpenCard != null) {
                    OnOpenCard();
                }
            }
        }
    }

    /// <summary>
    /// Serializable record of chosen app aliases, their icon URLs and how many cards to show. Its
    /// static members keep the children flag and the last used data version in PlayerPrefs and
    /// decide when the record is rebuilt.
    /// </summary>
    [System.Serializable]
    public class HomeChildrenAdsData {
        public delegate void OnLoadContent(string alias, Sprite content);

        const string thisAppForChildrenPref = "IsChildrenAdsOnly";
        const string savedVersionPref = "ChildrenAdsDataV";
        const string storageFileName = "AdsData.json";
        const string serverContentHandler = "http://content.example/Scr/popular_notify.php";
        const string logPrefix = "HomeChildrenAdsData: ";

        /// <summary>
        /// alias and content are parallel arrays of the same length, which can be longer than the
        /// number of entries filled.
        /// </summary>
        public string[] alias;
        public string[] content;
        /// <summary>
        /// Number of cards to show, taken from this app's isChildrens byte.
        /// </summary>
        public int countShow;

        public static bool isChildrenGame {
            get {
                // True whenever the key exists; the stored value is never read.
                return PlayerPrefs.HasKey(thisAppForChildrenPref);
            }
            set {
                if (value) {
                    PlayerPrefs.SetString(thisAppForChildrenPref, "1");
                } else {
                    PlayerPrefs.DeleteKey(thisAppForChildrenPref);
                }
                NextFrameCall.SavePrefs();
            }
        }

        public static int StorageVersion {
            get {
                // -1 when nothing was stored, so any data version of 0 or more counts as newer.
                return PlayerPrefs.GetInt(savedVersionPref, -1);
            }
            set {
                PlayerPrefs.SetInt(savedVersionPref, value);
                NextFrameCall.SavePrefs();
            }
        }

        /// <summary>
        /// Returns null when the file is missing or its JSON fails to parse;
        /// HomeChildrenBox.InitAds then retries every 0.5 s.
        /// </summary>
        public static HomeChildrenAdsData Load() {
            var folderPath = GetStorageFolderPath();

            if (System.IO.Directory.Exists(folderPath)) {
                string path = System.IO.Path.Combine(folderPath, storageFileName);
                if (System.IO.File.Exists(path)) {
                    try {
                        return JsonUtility.FromJson<HomeChildrenAdsData>(System.IO.File.ReadAllText(path));
                    } catch (System.Exception e) {
                        Utils.LogException(e, "HomeChildrenAdsData: Read cache error:");
                    }
                }
            }
            return null;
        }

        public void Save() {
            // Nothing is written when either array is missing.
            if (this == null || alias == null || content == null) {
                return;
            }
            try {
                var jsonStr = JsonUtility.ToJson(this);
                System.IO.File.WriteAllText(System.IO.Path.Combine(GetStorageFolderPath(), storageFileName), jsonStr);
            } catch (System.Exception e) {
                Utils.LogException(e, "HomeChildrenAdsData: Save to cache error");
            }
        }

        static string GetStorageFolderPath() {
            var folderPath = System.IO.Path.Combine(Application.temporaryCachePath, "ChildrenAds");
            if (!System.IO.Directory.Exists(folderPath)) {
                System.IO.Directory.CreateDirectory(folderPath);
            }
            return folderPath;
        }

        /// <summary>
        /// Icon path: the promo folder followed by the alias up to its first '/' and ".png"; alias
        /// "app/x" gives folder + "app.png". No separator is added, so the folder string needs its
        /// own trailing one.
        /// </summary>
        static string GetStorageContentPath(string alias) {
            var folderPath = PromoPlugin.PromoModule.GetExternalPath();
            if (!System.IO.Directory.Exists(folderPath)) {
                System.IO.Directory.CreateDirectory(folderPath);
            }
            return folderPath + alias.Split('/')[0] + ".png";
        }

        /// <summary>
        /// Only popularity data newer than StorageVersion is processed. It finds this app's 1-based
        /// rating position and reads its isChildrens byte as the card count. It then sets
        /// isChildrenGame from that count being above zero. A children game gets a new selection
        /// saved to the cache; otherwise the cached file is deleted. Only the children path updates
        /// StorageVersion, inside SelectChildrenAdsContent, so for other apps this runs again on
        /// every call.
        /// </summary>
        public static void InitChildrenAds(PopularityData popularityData, PopularityRating ratingHandler) {

            if (popularityData == null) {
                Debug.LogWarning("HomeChildrenAdsData: Initialization skipped because popularity data is null!");
                return;
            }

            if (StorageVersion >= popularityData.version) {
                return;
            }

            int new_for_children = 0;

            if (popularityData.isChildrens.Length > 0) {
                // Positions are 1-based. NOT_FOUND from FindAliasInList means this app wasn't
                // found, and then the app isn't treated as a children's game.
                if (ratingHandler.positionInRatingList < 1) {
                    // The found index is taken as 0-based and stored 1-based; index 4 becomes
                    // position 5, and isChildrens[4] is read.
                    ratingHandler.positionInRatingList = PopularityRating.FindAliasInList(ConstSettings.GetApplicationAlias(), popularityData.rating);
                    if (ratingHandler.positionInRatingList != PopularityRating.NOT_FOUND) {
                        ratingHandler.positionInRatingList++;
                        new_for_children = popularityData.isChildrens[ratingHandler.positionInRatingList - 1];
                    }
                } else {
                    // The cached position is reused; isChildrens must have at least that many
                    // entries.
                    new_for_children = popularityData.isChildrens[ratingHandler.positionInRatingList - 1];
                }
            }

            // A byte of 0 means not a children game; 3 means a children game that shows three
            // cards.
            var is_new = new_for_children > 0;
            HomeChildrenAdsData.isChildrenGame = is_new;

            if (is_new) {
                HomeChildrenAdsData childrenData = SelectChildrenAdsContent(popularityData, ratingHandler.GetInstalledAlias(), new_for_children);
                if (childrenData != null) {
                    childrenData.Save();
                }
            } else {
                try {
                    var path = System.IO.Path.Combine(GetStorageFolderPath(), storageFileName);
                    if (System.IO.File.Exists(path)) {
                        System.IO.File.Delete(path);
                    }
                } catch (System.Exception e) {
                    Utils.LogException(e, "HomeChildrenAdsData: Delete children data error");
                }
            }
        }

        /// <summary>
        /// Uses the cached image file when it decodes to a texture; a missing file, a failed read
        /// or a failed decode falls through to a download. onLoad may run now, later from the
        /// coroutine with a null sprite when no URL is known, or not at all when a request fails.
        /// </summary>
        public void LoadContent(int index, OnLoadContent onLoad) {
            if (onLoad == null) {
                return;
            }
            var path = GetStorageContentPath(alias[index]);
            if (System.IO.File.Exists(path)) {
                try {
                    var icon = Utils.CreateTexture2D(System.IO.File.ReadAllBytes(path));
                    if (icon) {
                        var image = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
                        onLoad(alias[index], image);
                        return;
                    }
                } catch (System.Exception e) {
                    Utils.LogException(e, "Children Ads load icon");
                }
                // Logged only when the file existed but couldn't be used.
                Debug.LogError(logPrefix + "LoadContent can't read content alias " + alias[index]);
            }
            CoroutineHandler.Start(DownloadIcon(alias[index], content[index], onLoad));
        }

        /// <summary>
        /// First walks adsAlias in order, mapping each 1-based entry into rating and skipping bad
        /// indices and installed apps; the icon URL comes from adsContent at the same index. Then
        /// it fills the remaining slots in rating order, skipping aliases already chosen or
        /// installed, with empty content so the URL is fetched from the server later. Example:
        /// minimumCount 4 and adsAlias [3, 9] with five ratings gives size 4; 9 is skipped,
        /// rating[2] goes first, and the top ratings fill the rest.
        /// </summary>
        public static HomeChildrenAdsData SelectChildrenAdsContent(PopularityData data, string[] installedAlias, int minimumCount) {

            if (StorageVersion >= data.version) {
                return null;
            }

            int count = 0;
            // Arrays are never shorter than minimumCount, so InitContent can read countShow
            // entries.
            int target_size = System.Math.Max(minimumCount, data.adsAlias.Length);

            HomeChildrenAdsData targetAds = new HomeChildrenAdsData {
                alias = new string[target_size],
                content = new string[target_size],
                countShow = minimumCount,
            };

            HashSet<string> installedSet = new HashSet<string>(installedAlias);

            for (int i = 0; i < data.adsAlias.Length; i++) {
                int aliasIndex = data.adsAlias[i] - 1;
                if (aliasIndex < 0 || aliasIndex >= data.rating.Length) {
                    continue;
                }
                var alias = data.rating[aliasIndex];

                if (installedSet.Contains(alias)) {
                    continue;
                }

                targetAds.alias[count] = alias;

                if (i >= data.adsContent.Length || string.IsNullOrEmpty(data.adsContent[i])) {
                    targetAds.content[count] = string.Empty;
                } else if (data.adsContent[i].StartsWith("http")) {
                    targetAds.content[count] = data.adsContent[i];
                } else {
                    targetAds.content[count] = "https://" + data.adsContent[i];
                }
                count++;
            }

            for (int i = 0; i < data.rating.Length && target_size > count; i++) {
                var alias = data.rating[i];
                bool isAdded = false;
                for (int j = 0; j < count; j++) {
                    if (alias == targetAds.alias[j]) {
                        isAdded = true;
                        break;
                    }
                }
                if (isAdded || installedSet.Contains(alias)) {
                    continue;
                }
                targetAds.alias[count] = alias;
                targetAds.content[count] = string.Empty;
                count++;
            }

            // Stored before the caller saves, so later calls with the same data version return
            // early.
            StorageVersion = data.version;
            return targetAds;
        }

        /// <summary>
        /// With no content URL, it asks the content server for one, sending alias and platform with
        /// a hash. It then downloads the image, caches it under GetStorageContentPath and passes a
        /// sprite to onLoad. A failed server request logs and stops, and a failed image download
        /// stops silently; neither calls onLoad.
        /// </summary>
        static System.Collections.IEnumerator DownloadIcon(string alias, string content, OnLoadContent onLoad) {
            if (string.IsNullOrEmpty(content)) {
                // "0" is sent for every platform except iPhone.
                string platform_code = "0"; //for android
                if (Application.platform == RuntimePlatform.IPhonePlayer) {
                    platform_code = "1"; //for iOS
                }

                // Hash over alias, platform code and a fixed suffix, sent alongside them.
                var hash = Md5Sum(alias + platform_code + "SALT_PLACEHOLDER");
                var url = serverContentHandler + "?alias=" + WWW.EscapeURL(alias) + "&platform=" + platform_code + "&hash=" + hash;

                using (WWW serverHandler = new WWW(url)) {
                    yield return serverHandler;
                    // Wait for download to complete
                    while (!serverHandler.isDone) {
                        yield return null;
                    }
                    if (string.IsNullOrEmpty(serverHandler.error)) {
                        // The response body is taken as the image URL; an empty body ends below
                        // with a null icon.
                        content = serverHandler.text;
                    } else {
                        Debug.LogError(logPrefix + "Can't get content URL from server. Error: " + serverHandler.error);
                        yield break;
                    }
                }
            }

            // Reports a missing icon and stops: there is nothing to download.
            if (string.IsNullOrEmpty(content) && onLoad != null) {
                onLoad(alias, null);
                yield break;
            }

            using (WWW downloader = new WWW(content)) {
                yield return downloader;
                // Wait for download to complete
                while (!downloader.isDone) {
                    yield return null;
                }
                if (string.IsNullOrEmpty(downloader.error)) {
                    // A 2x2 texture to start; LoadImageIntoTexture replaces its size and pixels
                    // with the downloaded image.
                    Texture2D icon = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                    downloader.LoadImageIntoTexture(icon);
                    icon.filterMode = FilterMode.Trilinear;
                    if (icon != null) {
                        try {
                            // A failed cache write is logged but doesn't stop the sprite from
                            // being delivered.
                            System.IO.File.WriteAllBytes(GetStorageContentPath(alias), Utils.EncodeTexture(icon));
                        } catch (System.Exception e) {
                            Utils.LogException(e, "Save Icon.");
                        }
                        Sprite icon_sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
                        if (onLoad != null) {
                            onLoad(alias, icon_sprite);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the promo plugin's MD5 helper.
        /// </summary>
        public static string Md5Sum(string strToEncrypt) {
            return PromoPlugin.Crypto.Md5Sum(strToEncrypt);
        }
    }

    /// <summary>
    /// Grid of children app cards shown after the chest opens. It builds the cards from cached
    /// data, scales them in, and leaves the box when the app resumes after the store or when the
    /// blocker is tapped once every shown card is open.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(AudioSource))]
    public class HomeChildrenBox : MonoBehaviour {

        const int FX = 0;

        [System.Serializable]
        public class LocalizationAudio {
            public Languages.Language lang;
            public AudioClip clip;
        }

        public HomeAdsBox adsBox;
        public HomeAdsChildrenElem gamePanelElemPrefab;
        public Sprite marketAndroidIcon;
        public Sprite marketIosIcon;
        public GameObject blocker;
        public RectTransform gamesContainer;
        public Sprite hippoLogo;
        public Sprite openSprite;
        public LocalizationAudio[] soundsOnShowIcons;

        /// <summary>
        /// Null until InitContent runs.
        /// </summary>
        HomeAdsChildrenElem[] elements;
        HomeChildrenAdsData contentAds = null;
        /// <summary>
        /// Set by the first store opening; after that, resuming the app leaves the box.
        /// </summary>
        bool isMarketOpen;
        AudioSource audioSource;
        /// <summary>
        /// False until the scale-in finishes; cards built after that start interactable.
        /// </summary>
        bool isReadyToOpen = false;

        /// <summary>
        /// With no cached data yet, it retries every 0.5 s for as long as the box lives.
        /// </summary>
        public void InitAds() {
            audioSource = GetComponent<AudioSource>();
            contentAds = HomeChildrenAdsData.Load();
            if (contentAds == null) {
                Debug.LogWarning("HomeChildrenBox: Not found HomeChildrenAds data.");
                Invoke(nameof(InitAds), 0.5f);
            } else {
                InitContent();
            }
        }

        public void InitContent() {
            // countShow never exceeds alias.Length, because SelectChildrenAdsContent sizes the
            // arrays to at least countShow.
            if (HomeAdsBaseOffer.nextShowByOpenNotify || OBTAVELSettings.settings.portrait_orientation_only) {
                // Open content come from shear notify and when portraitOrientationOnly need only one element
                elements = new HomeAdsChildrenElem[1];
                elements[0] = InstantiateElement(Random.Range(0, contentAds.alias.Length));
            } else {
                int[] indexes = new int[contentAds.alias.Length];
                for (int i = 0; i < indexes.Length; i++) {
                    indexes[i] = i;
                }
                indexes = Utils.Shuffle(indexes, true);

                elements = new HomeAdsChildrenElem[contentAds.countShow];
                for (int i = 0; i < contentAds.countShow; i++) {
                    elements[i] = InstantiateElement(indexes[i]);
                }
            }
        }

        public void Show() {
            bool isExistsElements = false;
            // elements stays null while InitAds still waits for the cached data.
            for (int i = 0; elements != null && i < elements.Length; i++) {
                if (elements[i].gameObject.activeSelf) {
                    isExistsElements = true;
                    break;
                }
            }
            if (isExistsElements) {
                gamesContainer.gameObject.SetActive(true);
                blocker.SetActive(true);
                PlayShowSound(Languages.GetLanguage());
                // DOScale with From grows the container from zero to its current scale over 1.5 s,
                // ignoring timeScale through SetUpdate(true), and UnlockItems runs when it
                // completes.
                gamesContainer
                    .DOScale(0, 1.5f)
                    .OnComplete(UnlockItems)
                    .From()
                    .SetEase(Ease.OutElastic)
                    .SetUpdate(true)
                    ;
                // Cleared so later offers in this session are no longer forced and show the full
                // card set.
                HomeAdsBaseOffer.nextShowByOpenNotify = false;
            } else {
                // With no cards, or if every card hid itself for lack of an icon, the box closes
                // at once.
                adsBox.SwitchToNextScene();
            }
        }

        public void UnlockItems() {
            isReadyToOpen = true;
            if (elements != null) {
                for (int i = 0; i < elements.Length; i++) {
                    elements[i].button.interactable = true;
                }
            }
        }

        /// <summary>
        /// Plays the first clip matching the language at the FX group volume, and plays nothing
        /// when FX is muted. A language without a clip falls back to English once, and if English
        /// has none either, nothing plays.
        /// </summary>
        void PlayShowSound(Languages.Language lang) {
            var fx_settings = AudioControllerBase.GetGroup(FX);
            if (fx_settings.IsMuted()) {
                return;
            }
            for (int i = 0; i < soundsOnShowIcons.Length; i++) {
                if (soundsOnShowIcons[i].lang == lang) {
                    audioSource.volume = fx_settings.Volume;
                    audioSource.clip = soundsOnShowIcons[i].clip;
                    audioSource.loop = false;
                    audioSource.Play();
                    return;
                }
            }
            if (lang != Languages.Language.English) {
                PlayShowSound(Languages.Language.English);
            }
        }

        /// <summary>
        /// The store badge follows the target platform from EditorOBTAVELSettings, not the platform
        /// the app runs on. Content reaches the card through SetContent, either now from the cache
        /// or later from a download.
        /// </summary>
        HomeAdsChildrenElem InstantiateElement(int contentIndex) {
            var element = Instantiate(gamePanelElemPrefab, gamesContainer, false);
            if (EditorOBTAVELSettings.GetTargetPlatform() == RuntimePlatform.IPhonePlayer) {
                element.Init(marketIosIcon, hippoLogo, openSprite, isReadyToOpen);
            } else {
                element.Init(marketAndroidIcon, hippoLogo, openSprite, isReadyToOpen);
            }
            element.OnOpenMarket = OnOpenMarket;
            element.OnOpenCard = OnOpenCard;
            contentAds.LoadContent(contentIndex, element.SetContent);
            return element;
        }

        /// <summary>
        /// After the store was opened, returning to the app hides the cards and leaves the box.
        /// </summary>
        void OnApplicationPause(bool pause) {
            if (isMarketOpen && pause == false) {
                gameObject.SetActive(false);
                adsBox.SwitchToNextScene();
            }
        }

        /// <summary>
        /// The first call wins; any later card gets false and doesn't open the store.
        /// </summary>
        public bool OnOpenMarket(string alias) {
            if (isMarketOpen) {
                return false;
            }
            isMarketOpen = true;
            return true;
        }

        /// <summary>
        /// An active card that is still closed ends the check; hidden cards don't count.
        /// </summary>
        void OnOpenCard() {
            for (int i = 0; i < elements.Length; i++) {
                if (elements[i].gameObject.activeSelf && !elements[i].isOpen) {
                    return;
                }
            }
            // Once every card still shown is open, a tap on the blocker closes the box.
            CanvasBlocker.OnClick += adsBox.SwitchToNextScene;
        }
    }
}
