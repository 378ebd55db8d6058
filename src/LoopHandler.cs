/*
 * Runs the whole menu and in-game interface as one frame-driven state machine. Each frame, Update
 * first turns this frame's taps or mouse clicks into local request flags, then lets the block for
 * loopMainState act on them. Every screen passes through ENTER (one-time setup), UPDATE (input and
 * effects) and EXIT (wait for the pressed button or a black fade before switching), and a switch
 * copies loopNewState into loopMainState, records loopPrevState and resets the sub-state, so
 * ActivateUI can show the new screen's objects and hide the old ones. Progress and settings live
 * in PlayerPrefs and are mirrored in public static fields that code outside the class can read and
 * set, such as the need... flags polled during play. Textures are loaded from Resources on
 * entering the menus or a run and nulled on leaving, followed by CleanUp, while the Android
 * billing, ad and alert plug-ins report back through the event handlers at the end, which change
 * the coins, the ad state or the current screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most of the state here is static, so any second instance would share and overwrite the same
/// screen state and saved values. Every private collider, script and transform below is filled in
/// Awake from its public renderer, and Update relies on those references being set before the first
/// frame.
/// </summary>
public class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Platform ids stored in devicePlatform. Awake picks Android, iOS or, for every other runtime,
    /// desktop, so PLATFORM_WINPHONE and PLATFORM_PSVITA are not assigned anywhere in this class;
    /// the platform chosen decides the input path in Update and which plug-in calls each screen
    /// makes.
    /// </summary>
    public static int PLATFORM_IOS = 0;
    public static int PLATFORM_ANDROID = 1;
    public static int PLATFORM_WINPHONE = 2;
    public static int PLATFORM_PSVITA = 3;
    public static int PLATFORM_DESKTOP = 4;
    
    /// <summary>
    /// Width-over-height ratios truncated to two decimals, compared for exact equality with
    /// deviceScreenAR in AdjustToCurrentScreen. For example 1920x1080 gives 1.7777, truncated to
    /// 1.77, which matches SCREEN_AR_16_9; 1024x768 gives 1.33 and matches SCREEN_AR_4_3, while a
    /// ratio that truncates to, say, 1.76 matches none and keeps the default correction of 1.
    /// </summary>
    public static float SCREEN_AR_3_2 = 1.5f;
    public static float SCREEN_AR_4_3 = 1.33f;
    public static float SCREEN_AR_5_3 = 1.66f;
    public static float SCREEN_AR_5_3_B = 1.7f;
    public static float SCREEN_AR_16_9 = 1.77f;
    public static float SCREEN_AR_16_10 = 1.6f;
    public static float SCREEN_AR_9_5 = 1.8f; // PlayStation Vita
    
    /// <summary>
    /// Main-state ids held in loopMainState, loopPrevState and loopNewState. Each one selects a
    /// block in Update, a set of objects in ActivateUI and the button table used by the input scan.
    /// </summary>
    public static int SPLASH_STATE = 0;
    public static int MAIN_STATE = 1;
    public static int CREDITS_STATE = 2;
    public static int STAGE_STATE = 3;
    public static int SHOP_ITEMS_STATE = 4;
    public static int SHOP_COINS_STATE = 5;
    public static int PLAY_STATE = 6;
    public static int PAUSE_STATE = 7;
    public static int GAMEOVER_STATE = 8;
    
    /// <summary>
    /// Sub-state ids for loopSubState: ENTER runs the arrival work, UPDATE polls requests every
    /// frame, and EXIT waits until the switch can complete. NONE marks an empty loopPrevState or
    /// loopNewState and is also the value several handler states are compared with in Update.
    /// </summary>
    public static int ENTER_STATE = 0;
    public static int UPDATE_STATE = 1;
    public static int EXIT_STATE = 2;
    public static int NONE = -1;
    
    /// <summary>
    /// Screen size in pixels taken once in Awake; AdjustToCurrentScreen derives every scale and
    /// offset from these two values, and deviceScreenAR is their truncated ratio.
    /// </summary>
    public static float xWidth;
    public static float yHeight;
    public static int devicePlatform;
    public static float deviceScreenAR;
    
    /// <summary>
    /// Current screen and sub-state; the game starts in SPLASH/ENTER. loopNewState carries the
    /// target while EXIT waits, and loopPrevState remembers the screen just left, so ActivateUI can
    /// hide it and the ENTER blocks can tell, for example, a resume from pause from a retry after
    /// game over.
    /// </summary>
    public static int loopMainState = SPLASH_STATE;
    public static int loopSubState = ENTER_STATE;
    public static int loopPrevState = NONE;
    public static int loopNewState = NONE;
    
    public static int gameBestQuality = 2;
    /// <summary>
    /// Set while play is frozen by the pause screen, game over or a how-to page; cleared when play
    /// resumes from the pause or a how-to page, and when the run is left through the menu or a
    /// retry.
    /// </summary>
    public static bool gameInPause = false;
    /// <summary>
    /// Pause request. OnApplicationPause sets it, and Update turns it into the pause screen when
    /// the stage is UPDATING, no how-to page is open and the player is alive; outside UPDATING the
    /// request is discarded. It stays set while paused, so backgrounding again does not stack a
    /// second request.
    /// </summary>
    public static bool needGamePauseState = false;
    /// <summary>
    /// Polled in PLAY/UPDATE once the fade-in is over; while it is true and the stage is UPDATING,
    /// play is frozen and sent to the game-over screen. It is cleared when game over is left by
    /// retry or menu.
    /// </summary>
    public static bool needGameOverState = false;
    
    /// <summary>
    /// How-to page state during play: -1 means no page, 0 means a page is shown and waits for
    /// Resume, 1 means Resume was pressed and the page is cleared once that button is RELEASED
    /// again.
    /// </summary>
    public static int currentHowToPlayState = -1;
    /// <summary>
    /// When true and the player is alive, Update freezes play, swaps the pause button for Resume,
    /// dims the screen and opens a how-to page through howToManagerScript.Init, then clears the
    /// flag so the page opens once per request.
    /// </summary>
    public static bool needHowToPlayPause = false;
    /// <summary>
    /// Number of how-to slots; sizes howToTextsNeededList and the saved keys howTo0-show to
    /// howTo8-show.
    /// </summary>
    public static int HOW_TO_COUNT = 9;
    
    /// <summary>
    /// One-shot requests polled in PLAY/UPDATE and cleared once acted on: the score and play-time
    /// texts fade in, and the need...Button flags bring up the in-game item buttons. The showing...
    /// flags below record which item button is up, so a repeated request is ignored until that
    /// button is used or the player dies.
    /// </summary>
    public static bool needZombieScoreText = false;
    public static bool needZombieScoreNoShootText = false;
    public static bool needPlaytimeScoreText = false;
    public static bool needLifeUpButton = false;
    public static bool needInvincibilityButton = false;
    public static bool needChainsawButton = false;
    public static bool needShotgunButton = false;
    public static bool showingInvincibilityButton = false;
    public static bool showingChainsawButton = false;
    public static bool showingShotgunButton = false;
    
    /// <summary>
    /// Settings stored as 1 (on) or 0 (off) under howToOn, musicOn and soundOn; the options screen
    /// toggles and saves them, and ActivateUI shows the matching off overlays whenever a value is
    /// not 1.
    /// </summary>
    public static int enableHowToPlay = 1;
    public static int enableMusic = 1;
    public static int enableSound = 1;
    /// <summary>
    /// Per-slot how-to values saved as howTo&lt;i&gt;-show. In this class, 0 counts as a page still
    /// to show and 2 as switched off; InitUserData rewrites any saved 1 to 0 when loading, so slot
    /// values other than 0 count as done.
    /// </summary>
    public static int[] howToTextsNeededList;
    
    /// <summary>
    /// Amplitude base for the pulsing Remove Ads and Buy Coins buttons. AdjustToCurrentScreen
    /// multiplies the current value by the screen factor rather than assigning it, so its result
    /// depends on the value held when that method runs.
    /// </summary>
    public static float BALOON_BTN_MAX_SCALE = 1f;
    
    // Android Notification Action Codes - do not change
    public static int CHARTBOOST = 1;
    
    // Managed Item Requests
    private static int REMOVE_ADS_REQUEST = 1;
    /// <summary>
    /// These request ids, together with REMOVE_ADS_REQUEST above, choose the branch in UnlockItem;
    /// the Update shop blocks and AlertButtonClickedEvent pass them in.
    /// </summary>
    private static int COINS_LVL_UP_REQUEST = 2;
    private static int STARS_FREQ_UP_REQUEST = 3;
    private static int MAGNET_DURATION_UP_REQUEST = 4;
    private static int INVINCIBILITY_DURATION_UP_REQUEST = 5;
    private static int CHAINSAW_UP_REQUEST = 6;
    private static int SHOTGUN_UP_REQUEST = 7;
    private static int LIFE_UP_REQUEST = 8;
    
    // Button ease variables
    private float timer1 = 0f;
    /// <summary>
    /// timer1 above times the two-second splash hold. timer2 times the in-game Life Up button: -1
    /// is idle, a request starts it at 0, and any value from 6 up hides the button, so a fresh
    /// button stays about six seconds.
    /// </summary>
    private float timer2 = 0f;
    
    // Effects ease variables
    private float angleRot1 = 0f;
    /// <summary>
    /// angleRot1 above is the phase of the pulsing shop buttons, advanced by dt each frame on those
    /// screens. needFxState drives the Start button blink: 0 fades its alpha down, 1 fades it back
    /// up to 1.5.
    /// </summary>
    private int needFxState = 0;
    
    // Default values
    private Vector3 defaultGameTitlePos = Vector3.zero;
    /// <summary>
    /// Rest positions and scales captured at the end of AdjustToCurrentScreen. The jitter and pulse
    /// effects each frame write rest value plus a small offset, so the objects never drift from
    /// where the layout put them.
    /// </summary>
    private Vector3 defaultText01Pos = Vector3.zero;
    private Vector3 defaultText02Pos = Vector3.zero;
    private Vector3 defaultText03Pos = Vector3.zero;
    private Vector3 defaultRemoveAdsButtonScale = Vector3.zero;
    private Vector3 defaultBuyCoinsButtonScale = Vector3.zero;
    
    // UI fade in/out flags
    private bool needInGameFadeIn = false;
    
    // Screen scaling ratios
    public static Vector2 scaleFactors;

    // App / License variables
    private bool isAppLicensed = true;
    
    // Platform specific variables
    public static bool isTablet = false;
    
    // iOS variables
    private bool iOSVersion6 = false;
    
    // AdMob variables
    private bool isBannerCreated = false;
    /// <summary>
    /// Loaded from and saved under zafterme_content_1_no.ads. While true, banner and interstitial
    /// calls are skipped, no rewarded video is cached and the Remove Ads button is not shown.
    /// </summary>
    public static bool adsRemoved = false;
    public static int STANDARD = 0;
    
    // Google IAB variables
    private bool isInAppBillingSupported = false;
    
    // Chartboost variables
    private bool requestInterstitial = false;
    /// <summary>
    /// requestMoreApps and requestVideo, with requestInterstitial above, mark that the player asked
    /// for content that was not yet cached, so the cache callbacks know whether to show it when it
    /// arrives or to report a failure.
    /// </summary>
    private bool requestMoreApps = false;
    private bool requestVideo = false;
    
    // Ad variables
    private float interstitialTimer = 180f;
    /// <summary>
    /// The interstitial timer starts equal to INTERSTITIAL_TTL, so the first interstitial may show
    /// at once. After one is shown the timer restarts at 0 and must collect 180 seconds of clamped
    /// frame time before ShowAnInterstitialAd shows another.
    /// </summary>
    private float INTERSTITIAL_TTL = 180f;
    
    // Ad unit ids
    private string ADMOB_BANNER_ID_ANDROID = "ADMOB_BANNER_ID_ANDROID_PLACEHOLDER";
    /// <summary>
    /// Ad unit ids handed to AdMob when the Android banner is created and the Android interstitial
    /// requested.
    /// </summary>
    private string ADMOB_INTERSTITIAL_ID_ANDROID = "ADMOB_INTERSTITIAL_ID_ANDROID_PLACEHOLDER";
    private string ADMOB_BANNER_ID_IOS = "ADMOB_BANNER_ID_IOS_PLACEHOLDER";
    private string ADMOB_INTERSTITIAL_ID_IOS = "ADMOB_INTERSTITIAL_ID_IOS_PLACEHOLDER";
    
    // Google IAB public key
    private string GOOGLE_IAB_PUBLIC_KEY_ANDROID = "GOOGLE_IAB_PUBLIC_KEY_ANDROID_PLACEHOLDER";
    
    // Coins
    public static int availableCoins = 0;
	/// <summary>
	/// availableCoins above is the live balance; lastAvailableCoins is the value last written to
	/// the three coin texts, and UpdateCoinsEarned compares the two each frame to spot changes made
	/// by callbacks, purchases or spending.
	/// </summary>
	public static int lastAvailableCoins = 0;
    /// <summary>
    /// Running total of coins bought through billing; CompletePurchase adds to it, and it is saved
    /// with the balance and written back by ClearUserData.
    /// </summary>
    private int purchasedCoinsAmount = 0;
    /// <summary>
    /// Mirrors the need_coins key as loaded; ClearUserData writes it back as 1 when true and 2
    /// otherwise.
    /// </summary>
    private bool needFetchingCoins = false;
	
    // Costs
    private int REMOVE_ADS_COST = 40000;
    /// <summary>
    /// Prices in coins. The four upgrade prices are multiplied by the current level, so a coins
    /// upgrade from level 3 costs 250 * 3 = 750, while Remove Ads and the three consumables have
    /// flat prices.
    /// </summary>
    private int COINS_LVL_UP_COST = 250;
    private int STARS_FREQ_UP_COST = 750;
    private int MAGNET_DURATION_UP_COST = 750;
    private int INVINCIBILITY_DURATION_UP_COST = 1250;
    private int CHAINSAW_UP_COST = 20;
    private int SHOTGUN_UP_COST = 40;
    private int LIFE_UP_COST = 400;
    /// <summary>
    /// Upgrade levels run from 1 up to MAX_POW_LEVEL, so each upgrade can be bought five times and
    /// each of the four level bars has five pips.
    /// </summary>
    private int MAX_POW_LEVEL = 6;
    
    // Upgrades
    public static int coinsLevel = 1;
    /// <summary>
    /// Upgrade levels, loaded and saved under their own names; the shop buttons and UnlockItem stop
    /// raising them at MAX_POW_LEVEL.
    /// </summary>
    public static int starsFrequencyLevel = 1;
    public static int magnetDurationLevel = 1;
    public static int invincibilityDurationLevel = 1;
	/// <summary>
	/// Consumable counts. The shop stops selling chainsaws and shotguns at 99 and life-ups at 9,
	/// and a new player starts with 18, 30 and 3.
	/// </summary>
	public static int chainsawCount = 0;
    public static int shotgunCount = 0;
    public static int lifeCount = 0;
    private string[] buttonLabels = new string[1];
    private string[] button2Labels = new string[2];
	
    // Achievement variables
    public static int metroReachedAch = 0;
    /// <summary>
    /// Achievement values, loaded in InitUserData and written back by ClearUserData, so clearing
    /// data keeps them.
    /// </summary>
    public static int sunsetReachedAch = 0;
    public static int nightReachedAch = 0;
    public static int dawnReachedAch = 0;
    public static int zombiesSmashedCount = 0;

	// Menu objects
	public MeshRenderer eCBGLogoRenderer;
	/// <summary>
	/// Splash logo and name. ActivateUI activates them with their renderers off, which the splash
	/// block reads as its first frame; the splash objects are destroyed on the way to the main
	/// menu.
	/// </summary>
	public MeshRenderer eCBGNameRenderer;
	
	public MeshRenderer eGameTitleRenderer;
	/// <summary>
	/// Cached in Awake; the title jitter writes to it every frame once the main screen's transition
	/// has finished.
	/// </summary>
	private Transform eGameTitleTransform;

    public MeshRenderer eGameOverFrame01Renderer;
	public MeshRenderer eGameOverFrame02Renderer;
	public MeshRenderer eGameOverFrame03Renderer;
	public MeshRenderer eGameOverFrame04Renderer;
	public MeshRenderer eGameOverFrame05Renderer;
	public MeshRenderer eGameOverCoinRenderer;
	public MeshRenderer eGameOverStarRenderer;

    public MeshRenderer eCoin01Renderer;
	public MeshRenderer eCoin02Renderer;
	public MeshRenderer eCoin03Renderer;
	/// <summary>
	/// Only element 0 is used in this class, and through its shared material, so every renderer
	/// sharing that material shows the same coin texture.
	/// </summary>
	public MeshRenderer[] eCoinsRendererList = new MeshRenderer[20];
	/// <summary>
	/// Shop icons in button order: coins, stars, magnet, invincibility, chainsaw, shotgun, life-up.
	/// Element 0 changes its coin colour with the coins level in UpdateShopUI.
	/// </summary>
	public MeshRenderer[] eItemsRendererList = new MeshRenderer[7];
	/// <summary>
	/// Level pips for the four upgrades. UpdateShopUI lights pip i when i + 1 is below the level,
	/// so level 1 shows none and level 6 shows all five.
	/// </summary>
	public MeshRenderer[] eItem01LevelsRendererList = new MeshRenderer[5];
	public MeshRenderer[] eItem02LevelsRendererList = new MeshRenderer[5];
	public MeshRenderer[] eItem03LevelsRendererList = new MeshRenderer[5];
	public MeshRenderer[] eItem04LevelsRendererList = new MeshRenderer[5];
	public MeshRenderer eCoinInGameRenderer;
	
	public MeshRenderer bgStaticRenderer;
	
	/// <summary>
	/// Full-screen black overlay whose alpha drives every fade: 1 is fully black and 0.5 dims the
	/// pause, how-to and game-over screens. Exact values also serve as markers: MAIN/ENTER treats
	/// exactly 1 as its first frame, STAGES/EXIT treats exactly 0 as the start of its fade.
	/// </summary>
	public MeshRenderer bgBlackRenderer;

	public MeshRenderer buttonStartRenderer;
	public MeshRenderer buttonMoreGamesRenderer;
    public MeshRenderer buttonSocialGamingRenderer;
    public MeshRenderer buttonCreditsRenderer;
	public MeshRenderer buttonQuitRenderer;
    public MeshRenderer buttonClearDataRenderer;
    public MeshRenderer buttonMenu01Renderer;
    public MeshRenderer buttonMenu02Renderer;
    public MeshRenderer buttonResume01Renderer;
    public MeshRenderer buttonResume02Renderer;
	public MeshRenderer buttonRetryRenderer;
    public MeshRenderer buttonPauseRenderer;
    public MeshRenderer buttonBack01Renderer;
    public MeshRenderer buttonBack02Renderer;
    public MeshRenderer buttonBack03Renderer;
    public MeshRenderer buttonBack04Renderer;
    public MeshRenderer buttonRunRenderer;
    public MeshRenderer buttonShopRenderer;
    public MeshRenderer buttonFreeCoinsRenderer;
    public MeshRenderer buttonRemoveAdsRenderer;
    private Transform buttonRemoveAdsTransform;
    public MeshRenderer buttonBuyCoinsRenderer;
	private Transform buttonBuyCoinsTransform;
    public MeshRenderer buttonItemPurchase01Renderer;
    public MeshRenderer buttonItemPurchase02Renderer;
    public MeshRenderer buttonItemPurchase03Renderer;
    public MeshRenderer buttonItemPurchase04Renderer;
    public MeshRenderer buttonItemPurchase05Renderer;
    public MeshRenderer buttonItemPurchase06Renderer;
    public MeshRenderer buttonItemPurchase07Renderer;
	public MeshRenderer buttonCoinsPurchase01Renderer;
	public MeshRenderer buttonCoinsPurchase02Renderer;
	public MeshRenderer buttonCoinsPurchase03Renderer;
	public MeshRenderer buttonCoinsPurchase04Renderer;
	public MeshRenderer buttonCoinsPurchase05Renderer;
	/// <summary>
	/// Close and Sign In buttons of the splash sign-in frame. Their transform parent is the frame
	/// object itself, which the splash block shows, hides and finally destroys.
	/// </summary>
	public Collider buttonGPlusCloseCollider;
	public Collider buttonGPlusSignInCollider;
    public MeshRenderer buttonLifeUpInGameRenderer;
    public MeshRenderer buttonInvincibilityInGameRenderer;
    public MeshRenderer buttonChainsawInGameRenderer;
    public MeshRenderer buttonShotgunInGameRenderer;
    public MeshRenderer buttonHowToOnRenderer;
    public MeshRenderer buttonMusicOnRenderer;
    public MeshRenderer buttonSoundOnRenderer;
    public MeshRenderer buttonHowToOffRenderer;
    public MeshRenderer buttonMusicOffRenderer;
    public MeshRenderer buttonSoundOffRenderer;

	/// <summary>
	/// Taken from the button renderers in Awake; a ray cast against these decides which button a
	/// tap or click hits.
	/// </summary>
	private Collider buttonStartCollider;
	private Collider buttonMoreGamesCollider;
    private Collider buttonSocialGamingCollider;
    private Collider buttonCreditsCollider;
	private Collider buttonQuitCollider;
    private Collider buttonClearDataCollider;
    private Collider buttonHowToOnCollider;
    private Collider buttonMusicOnCollider;
    private Collider buttonSoundOnCollider;
    private Collider buttonBack01Collider;
    private Collider buttonBack02Collider;
    private Collider buttonBack03Collider;
    private Collider buttonBack04Collider;
    private Collider buttonMenu01Collider;
    private Collider buttonMenu02Collider;
    private Collider buttonResume01Collider;
    private Collider buttonResume02Collider;
	private Collider buttonRetryCollider;
    private Collider buttonPauseCollider;
    private Collider buttonRunCollider;
    private Collider buttonShopCollider;
    private Collider buttonFreeCoinsCollider;
    private Collider buttonRemoveAdsCollider;
    private Collider buttonBuyCoinsCollider;
	private Collider buttonItemPurchase01Collider;
	private Collider buttonItemPurchase02Collider;
	private Collider buttonItemPurchase03Collider;
	private Collider buttonItemPurchase04Collider;
	private Collider buttonItemPurchase05Collider;
	private Collider buttonItemPurchase06Collider;
	private Collider buttonItemPurchase07Collider;
	private Collider buttonCoinsPurchase01Collider;
	private Collider buttonCoinsPurchase02Collider;
	private Collider buttonCoinsPurchase03Collider;
	private Collider buttonCoinsPurchase04Collider;
	private Collider buttonCoinsPurchase05Collider;
	private Collider buttonLifeUpInGameCollider;
	private Collider buttonInvincibilityInGameCollider;
	private Collider buttonChainsawInGameCollider;
	private Collider buttonShotgunInGameCollider;

    // Screen transition object scripts
	public ScreenTransition mainScreenTransitionScript;
	/// <summary>
	/// Fade controllers for each screen, with the main one above. A screen acts on a button request
	/// only while its transition state is NONE, so presses during a fade are ignored.
	/// </summary>
	public ScreenTransition creditsScreenTransitionScript;
	public ScreenTransition stagesScreenTransitionScript;
	public ScreenTransition shopItemsScreenTransitionScript;
	public ScreenTransition shopCoinsScreenTransitionScript;
	public ScreenTransition pauseScreenTransitionScript;
	public ScreenTransition gameoverScreenTransitionScript;
    
    // Script objects
	private LogoEffectHandler logoEffect1Script;
	/// <summary>
	/// Effect scripts on the splash logo and name, fetched in Awake; the splash block initialises
	/// the first one when the logo appears.
	/// </summary>
	private LogoEffectHandler logoEffect2Script;

	/// <summary>
	/// Button handlers. A press is taken only while the handler's state is RELEASED, and after Init
	/// each EXIT block waits for that state to come back before switching screens, so the press
	/// animation plays out first.
	/// </summary>
	private ButtonStandardHandler buttonStartScript;
	private ButtonStandardHandler buttonMoreGamesScript;
	private ButtonStandardHandler buttonSocialGamingScript;
	private ButtonStandardHandler buttonCreditsScript;
	private ButtonStandardHandler buttonQuitScript;
    private ButtonStandardHandler buttonClearDataScript;
    private ButtonStandardHandler buttonHowToOnScript;
    private ButtonStandardHandler buttonMusicOnScript;
    private ButtonStandardHandler buttonSoundOnScript;
    private ButtonStandardHandler buttonBack01Script;
    private ButtonStandardHandler buttonBack02Script;
    private ButtonStandardHandler buttonBack03Script;
    private ButtonStandardHandler buttonBack04Script;
    private ButtonStandardHandler buttonMenu01Script;
    private ButtonStandardHandler buttonMenu02Script;
    private ButtonStandardHandler buttonResume01Script;
    private ButtonStandardHandler buttonResume02Script;
	private ButtonStandardHandler buttonRetryScript;
    private ButtonStandardHandler buttonPauseScript;
    private ButtonStandardHandler buttonRunScript;
    private ButtonStandardHandler buttonShopScript;
    private ButtonStandardHandler buttonFreeCoinsScript;
    private ButtonStandardHandler buttonRemoveAdsScript;
    private ButtonStandardHandler buttonBuyCoinsScript;
	private ButtonStandardHandler buttonItemPurchase01Script;
	private ButtonStandardHandler buttonItemPurchase02Script;
	private ButtonStandardHandler buttonItemPurchase03Script;
	private ButtonStandardHandler buttonItemPurchase04Script;
	private ButtonStandardHandler buttonItemPurchase05Script;
	private ButtonStandardHandler buttonItemPurchase06Script;
	private ButtonStandardHandler buttonItemPurchase07Script;
	private ButtonStandardHandler buttonCoinsPurchase01Script;
	private ButtonStandardHandler buttonCoinsPurchase02Script;
	private ButtonStandardHandler buttonCoinsPurchase03Script;
	private ButtonStandardHandler buttonCoinsPurchase04Script;
	private ButtonStandardHandler buttonCoinsPurchase05Script;
    /// <summary>
    /// Bounce effects on the in-game item buttons, started with Init(2, 3.2f) each time a button is
    /// shown.
    /// </summary>
    private BounceEffect buttonLifeUpScript;
    private BounceEffect buttonInvincibilityScript;
    private BounceEffect buttonChainsawScript;
    private BounceEffect buttonShotgunScript;
    
    /// <summary>
    /// Fade controllers for the pause, game-over and in-play message texts; Init starts a fade,
    /// Clear resets it, and Update compares their state with DONE and NONE.
    /// </summary>
    private SimpleTextHandler textPauseScript;
    private SimpleTextHandler textGameOverScript;
    private SimpleTextHandler textZombieMsgScript;
    private SimpleTextHandler textZombieCountScript;
    private SimpleTextHandler textShootLeftScript;
    private SimpleTextHandler textPlaytimeMsgScript;
    private SimpleTextHandler textPlaytimeScoreScript;
	
    // Text objects
	public TextMesh textLoading;
	/// <summary>
	/// Coin balances on the stage, item-shop and coin-shop screens; UpdateStagesUI and
	/// UpdateCoinsEarned write all three together so they never disagree.
	/// </summary>
	public TextMesh textCoinsAvailable01;
	public TextMesh textCoinsAvailable02;
	public TextMesh textCoinsAvailable03;
    public TextMesh textGameVersion;
    public TextMesh textSpecialThanks;
    public TextMesh textThankYou_1;
    public TextMesh textThankYou_2;
    public TextMesh textThankYou_3;
    public TextMesh textItem01Cost;
	public TextMesh textItem02Cost;
	public TextMesh textItem03Cost;
	public TextMesh textItem04Cost;
	public TextMesh textShopChainsawCost;
	public TextMesh textShopShotgunCost;
	public TextMesh textShopLifeUpCost;
	public TextMesh textShopChainsawCount;
	public TextMesh textShopShotgunCount;
	public TextMesh textShopLifeUpCount;
	public TextMesh textPause;
	public TextMesh textGameOver;
	public TextMesh textStatBonusPlaytime;
	public TextMesh textStatEnemiesKilled;
	public TextMesh textStatStarsPicked;
	public TextMesh textStatCoinsCollected;
	public TextMesh textStatTotalScore;
	public TextMesh textPlayScore;
    public TextMesh textZombieMsg;
    public TextMesh textZombieCount;
    public TextMesh textShootLeft;
    public TextMesh textPlaytimeMsg;
    public TextMesh textPlaytimeScore;
	public TextMesh textCoinsCount;
    public TextMesh textLifeUpMsg;
	public TextMesh textLifeUpCount;
    public TextMesh textInvincibilityCount;
    public TextMesh textChainsawCount;
    public TextMesh textShotgunCount;
	
	// Texture objects
	private Texture2D[] coinsTexList = new Texture2D[5];
	/// <summary>
	/// Social button textures kept between frames, so MAIN/ENTER can switch to the controller image
	/// once the player is signed in; both are loaded only on Android and desktop and nulled in
	/// UnloadMenuAssets.
	/// </summary>
	private Texture2D gplayControllerTex;
	private Texture2D gplaySignInTex;
	
    /// <summary>
    /// Stage logic, how-to pages and title particles. StageHandler's static stageState gates the
    /// PLAY screen, and the stage script's Clear, ClearFinal and SaveData calls are made on leaving
    /// play.
    /// </summary>
    public StageHandler stageScript;
	public HowToPlayManager howToManagerScript;
	public ParticleSystem gameTitleParticleFX;
	
	/// <summary>
	/// Cached in Awake; every tap or click is turned into a ray through this camera.
	/// </summary>
	private Camera mainCamera;
	private Transform cameraTransform;
	private Transform objectTransform;

	/// <summary>
	/// Sets the platform and screen statics, which HowToPlayManager's Awake reads, takes every private
	/// reference from its public counterpart, loads the saved data, lays out the screen for the splash
	/// and joins the plug-ins.
	/// </summary>
	public void Awake()
	{
		// Any runtime other than Android or iPhone, the editor included, is treated as desktop,
		// which selects the mouse input path in Update and skips the Android event wiring below.
		if (Application.platform == RuntimePlatform.Android) {
			devicePlatform = PLATFORM_ANDROID;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			devicePlatform = PLATFORM_IOS;
		} else {
			devicePlatform = PLATFORM_DESKTOP;
		}
		xWidth = Screen.width;
		yHeight = Screen.height;
		// Truncated to two decimals, so that it equals one of the SCREEN_AR constants.
		deviceScreenAR = Mathf.Floor(xWidth / yHeight * 100f) / 100f;
		// Screen.dpi is 0 when the device does not report it, and then isTablet keeps its current
		// value. Diagonal pixels over dpi gives inches: 1280x800 at 160 dpi is about 1509 / 160 =
		// 9.4, a tablet; 1920x1080 at 440 dpi is about 2203 / 440 = 5.0, not a tablet. The result
		// picks the banner size in ShowBannerAd.
		if (Screen.dpi > 0) {
			isTablet = (Mathf.Sqrt(xWidth * xWidth + yHeight * yHeight) / Screen.dpi) >= 7f;
		}
		
		// References are cached once here so the per-frame code does not look them up again.
		objectTransform = transform;
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
		eGameTitleTransform = eGameTitleRenderer.transform;
		buttonRemoveAdsTransform = buttonRemoveAdsRenderer.transform;
		buttonBuyCoinsTransform = buttonBuyCoinsRenderer.transform;
		logoEffect1Script = (LogoEffectHandler)eCBGLogoRenderer.GetComponent(typeof(LogoEffectHandler));
		logoEffect2Script = (LogoEffectHandler)eCBGNameRenderer.GetComponent(typeof(LogoEffectHandler));
		// Each menu button pairs the collider used for hit tests with its ButtonStandardHandler. A
		// renderer lacking either leaves that field null, and the first input check on its screen
		// then throws a NullReferenceException when it reads the handler's state.
		buttonStartCollider = buttonStartRenderer.collider;
		buttonStartScript = (ButtonStandardHandler)buttonStartRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMoreGamesCollider = buttonMoreGamesRenderer.collider;
		buttonMoreGamesScript = (ButtonStandardHandler)buttonMoreGamesRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonSocialGamingCollider = buttonSocialGamingRenderer.collider;
		buttonSocialGamingScript = (ButtonStandardHandler)buttonSocialGamingRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCreditsCollider = buttonCreditsRenderer.collider;
		buttonCreditsScript = (ButtonStandardHandler)buttonCreditsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonQuitCollider = buttonQuitRenderer.collider;
		buttonQuitScript = (ButtonStandardHandler)buttonQuitRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonClearDataCollider = buttonClearDataRenderer.collider;
		buttonClearDataScript = (ButtonStandardHandler)buttonClearDataRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonHowToOnCollider = buttonHowToOnRenderer.collider;
		buttonHowToOnScript = (ButtonStandardHandler)buttonHowToOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMusicOnCollider = buttonMusicOnRenderer.collider;
		buttonMusicOnScript = (ButtonStandardHandler)buttonMusicOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonSoundOnCollider = buttonSoundOnRenderer.collider;
		buttonSoundOnScript = (ButtonStandardHandler)buttonSoundOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack01Collider = buttonBack01Renderer.collider;
		buttonBack01Script = (ButtonStandardHandler)buttonBack01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack02Collider = buttonBack02Renderer.collider;
		buttonBack02Script = (ButtonStandardHandler)buttonBack02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack03Collider = buttonBack03Renderer.collider;
		buttonBack03Script = (ButtonStandardHandler)buttonBack03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack04Collider = buttonBack04Renderer.collider;
		buttonBack04Script = (ButtonStandardHandler)buttonBack04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMenu01Collider = buttonMenu01Renderer.collider;
		buttonMenu01Script = (ButtonStandardHandler)buttonMenu01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMenu02Collider = buttonMenu02Renderer.collider;
		buttonMenu02Script = (ButtonStandardHandler)buttonMenu02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonResume01Collider = buttonResume01Renderer.collider;
		buttonResume01Script = (ButtonStandardHandler)buttonResume01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonResume02Collider = buttonResume02Renderer.collider;
		buttonResume02Script = (ButtonStandardHandler)buttonResume02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRetryCollider = buttonRetryRenderer.collider;
		buttonRetryScript = (ButtonStandardHandler)buttonRetryRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonPauseCollider = buttonPauseRenderer.collider;
		buttonPauseScript = (ButtonStandardHandler)buttonPauseRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRunCollider = buttonRunRenderer.collider;
		buttonRunScript = (ButtonStandardHandler)buttonRunRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonShopCollider = buttonShopRenderer.collider;
		buttonShopScript = (ButtonStandardHandler)buttonShopRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonFreeCoinsCollider = buttonFreeCoinsRenderer.collider;
		buttonFreeCoinsScript = (ButtonStandardHandler)buttonFreeCoinsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRemoveAdsCollider = buttonRemoveAdsRenderer.collider;
		buttonRemoveAdsScript = (ButtonStandardHandler)buttonRemoveAdsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBuyCoinsCollider = buttonBuyCoinsRenderer.collider;
		buttonBuyCoinsScript = (ButtonStandardHandler)buttonBuyCoinsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase01Collider = buttonItemPurchase01Renderer.collider;
		buttonItemPurchase01Script = (ButtonStandardHandler)buttonItemPurchase01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase02Collider = buttonItemPurchase02Renderer.collider;
		buttonItemPurchase02Script = (ButtonStandardHandler)buttonItemPurchase02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase03Collider = buttonItemPurchase03Renderer.collider;
		buttonItemPurchase03Script = (ButtonStandardHandler)buttonItemPurchase03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase04Collider = buttonItemPurchase04Renderer.collider;
		buttonItemPurchase04Script = (ButtonStandardHandler)buttonItemPurchase04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase05Collider = buttonItemPurchase05Renderer.collider;
		buttonItemPurchase05Script = (ButtonStandardHandler)buttonItemPurchase05Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase06Collider = buttonItemPurchase06Renderer.collider;
		buttonItemPurchase06Script = (ButtonStandardHandler)buttonItemPurchase06Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase07Collider = buttonItemPurchase07Renderer.collider;
		buttonItemPurchase07Script = (ButtonStandardHandler)buttonItemPurchase07Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase01Collider = buttonCoinsPurchase01Renderer.collider;
		buttonCoinsPurchase01Script = (ButtonStandardHandler)buttonCoinsPurchase01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase02Collider = buttonCoinsPurchase02Renderer.collider;
		buttonCoinsPurchase02Script = (ButtonStandardHandler)buttonCoinsPurchase02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase03Collider = buttonCoinsPurchase03Renderer.collider;
		buttonCoinsPurchase03Script = (ButtonStandardHandler)buttonCoinsPurchase03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase04Collider = buttonCoinsPurchase04Renderer.collider;
		buttonCoinsPurchase04Script = (ButtonStandardHandler)buttonCoinsPurchase04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase05Collider = buttonCoinsPurchase05Renderer.collider;
		buttonCoinsPurchase05Script = (ButtonStandardHandler)buttonCoinsPurchase05Renderer.GetComponent(typeof(ButtonStandardHandler));
		// The four in-game item buttons carry BounceEffect instead of ButtonStandardHandler, so
		// Update tests them by whether their object is active rather than by a RELEASED state.
		buttonLifeUpInGameCollider = buttonLifeUpInGameRenderer.collider;
		buttonInvincibilityInGameCollider = buttonInvincibilityInGameRenderer.collider;
		buttonChainsawInGameCollider = buttonChainsawInGameRenderer.collider;
		buttonShotgunInGameCollider = buttonShotgunInGameRenderer.collider;
		buttonLifeUpScript = (BounceEffect)buttonLifeUpInGameRenderer.GetComponent(typeof(BounceEffect));
		buttonInvincibilityScript = (BounceEffect)buttonInvincibilityInGameRenderer.GetComponent(typeof(BounceEffect));
		buttonChainsawScript = (BounceEffect)buttonChainsawInGameRenderer.GetComponent(typeof(BounceEffect));
		buttonShotgunScript = (BounceEffect)buttonShotgunInGameRenderer.GetComponent(typeof(BounceEffect));
		// Fade scripts on the pause, game-over and in-play message texts; these meshes must carry
		// a SimpleTextHandler.
		textPauseScript = (SimpleTextHandler)textPause.GetComponent(typeof(SimpleTextHandler));
		textGameOverScript = (SimpleTextHandler)textGameOver.GetComponent(typeof(SimpleTextHandler));
		textZombieMsgScript = (SimpleTextHandler)textZombieMsg.GetComponent(typeof(SimpleTextHandler));
		textZombieCountScript = (SimpleTextHandler)textZombieCount.GetComponent(typeof(SimpleTextHandler));
		textShootLeftScript = (SimpleTextHandler)textShootLeft.GetComponent(typeof(SimpleTextHandler));
		textPlaytimeMsgScript = (SimpleTextHandler)textPlaytimeMsg.GetComponent(typeof(SimpleTextHandler));
		textPlaytimeScoreScript = (SimpleTextHandler)textPlaytimeScore.GetComponent(typeof(SimpleTextHandler));
		
		// Order matters: saved settings and adsRemoved are loaded before ActivateUI reads them,
		// and AdjustToCurrentScreen places every object and records the rest values the effects
		// offset from. ActivateUI in SPLASH state activates the logo objects with renderers off,
		// the marker the splash block waits for.
		InitUserData();
		AdjustToCurrentScreen();
		ActivateUI();
		
		// Billing, alert and ad callbacks are wired only on Android; each handler at the end of
		// the class runs when its plug-in raises the event.
		if (devicePlatform == PLATFORM_ANDROID) {
			GoogleIAB.init(GOOGLE_IAB_PUBLIC_KEY_ANDROID);
			EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
			GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
			GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
			ChartboostAndroidManager.didCacheInterstitialEvent += DidCacheInterstitialEvent;
			ChartboostAndroidManager.didFailToCacheInterstitialEvent += DidFailToCacheInterstitialEvent;
			ChartboostAndroidManager.didCacheMoreAppsEvent += DidCacheMoreAppsEvent;
			ChartboostAndroidManager.didFailToCacheMoreAppsEvent += DidFailToCacheMoreAppsEvent;
			ChartboostAndroidManager.didCompleteRewardedVideoEvent += DidCompleteRewardedVideoEvent;
			ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += DidFailToLoadRewardedVideoEvent;
			AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialFailedToReceiveAdEvent;
		}
	}
	
	public void Start() 
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
            if (devicePlatform == PLATFORM_ANDROID) {
            } else if (devicePlatform == PLATFORM_IOS) {
            }
		}
		
		// Sets a Chartboost impression option on Android; the other platforms do nothing here.
		if (devicePlatform == PLATFORM_ANDROID) {
            // Init the Chartboost
            ChartboostAndroid.setImpressionsUseActivities(true);
		} else if (devicePlatform == PLATFORM_IOS) {
		}
	}
	
	public void Update()
	{
	    //=================================================
        // Interstitial timer
	    //=================================================
		float dt = Time.deltaTime;
		if (dt > 0.0625f) {
			dt = 0.0625f;
		}
        // The timer starts at 180 and is only ever reset to 0, so it stays non-negative and
        // advances every frame.
        if (interstitialTimer >= 0f) {
            interstitialTimer += dt;
        }
        
	    //=================================================
        // Standard Screen Touch Inputs
	    //=================================================
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();
        
        // Request flags are rebuilt from scratch every frame, so a press is acted on only in the
        // frame it was detected; the screen blocks mostly use else-if chains, which take one
        // request per frame in the order written.
        bool needGPlusCancel = false;
        bool needGPlusSignIn = false;
        bool needMainStart = false;
        bool needMainMoreApps = false;
        bool needMainSocialGaming = false;
        bool needMainCredits = false;
        bool needMainExit = false;
        
        bool needCreditsBack = false;
        bool needClearData = false;
        bool needHowToPlay = false;
        bool needMusicOn = false;
        bool needSoundOn = false;
        
        bool needStagesBack = false;
        bool needStagesStart = false;
        bool needStagesShop = false;
        bool needStagesFreeCoins = false;
        bool needStagesRemoveAds = false;
        
        bool needShopItemsBack = false;
        bool needShopCoinsBuy = false;
        bool needCoinsPurchase01 = false;
        bool needCoinsPurchase02 = false;
        bool needCoinsPurchase03 = false;
        bool needCoinsPurchase04 = false;
        bool needCoinsPurchase05 = false;
        bool needCoinsPurchaseBack = false;
        
        bool needItemLevelUp01 = false;
        bool needItemLevelUp02 = false;
        bool needItemLevelUp03 = false;
        bool needItemLevelUp04 = false;
        bool needItemChainsaw = false;
        bool needItemShotgun = false;
        bool needItemLifeUp = false;
        bool needItemInvincibility = false;

        bool needPauseMenu = false;
        bool needResume = false;
        
        bool needMainMenu = false;
        bool needGameOverRetry = false;
        
        // Mobile path: every touch that began this frame is cast through the camera and tested
        // against the current screen's buttons, up to 20 units away. Within one touch the first
        // button hit in the chain wins, but several touches in one frame can each set a flag.
        if ((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) 
        {
            for (int t = 0; t < Input.touches.Length; t++) 
            {      
                ray = mainCamera.ScreenPointToRay(Input.touches[t].position);
                if (Input.touches[t].phase == TouchPhase.Began)
                {
                    // The sign-in frame buttons have no handler script, so a hit counts at once
                    // without a RELEASED check.
                    if (loopMainState == SPLASH_STATE)
                    {
                        if (buttonGPlusCloseCollider.Raycast(ray, out hit, 20.0f)) {
                            needGPlusCancel = true;
                        }
                        else if (buttonGPlusSignInCollider.Raycast(ray, out hit, 20.0f)) {
                            needGPlusSignIn = true;
                        }
                    }
                    else if (loopMainState == MAIN_STATE)
                    {
                        // A menu button takes a press only while its handler is RELEASED, which
                        // ignores taps during its press animation and double taps during a switch.
                        if ((buttonStartScript.state == ButtonStandardHandler.RELEASED)
                            && buttonStartCollider.Raycast(ray, out hit, 20.0f)) {
                            needMainStart = true;
                        }
                        else if ((buttonMoreGamesScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonMoreGamesCollider.Raycast(ray, out hit, 20.0f)) {
                            needMainMoreApps = true;
                        }
                        else if ((buttonSocialGamingScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonSocialGamingCollider.Raycast(ray, out hit, 20.0f)) {
                            needMainSocialGaming = true;
                        }
                        else if ((buttonCreditsScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonCreditsCollider.Raycast(ray, out hit, 20.0f)) {
                            needMainCredits = true;
                        }
                        else if ((buttonQuitScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonQuitCollider.Raycast(ray, out hit, 20.0f)) {
                            needMainExit = true;
                        }
                    }
                    else if (loopMainState == CREDITS_STATE)
                    {
                        if ((buttonClearDataScript.state == ButtonStandardHandler.RELEASED)
                            && buttonClearDataCollider.Raycast(ray, out hit, 20.0f)) {
                            needClearData = true;
                        }
                        else if ((buttonHowToOnScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonHowToOnCollider.Raycast(ray, out hit, 20.0f)) {
                            needHowToPlay = true;
                        }
                        else if ((buttonMusicOnScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonMusicOnCollider.Raycast(ray, out hit, 20.0f)) {
                            needMusicOn = true;
                        }
                        else if ((buttonSoundOnScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonSoundOnCollider.Raycast(ray, out hit, 20.0f)) {
                            needSoundOn = true;
                        }
                        else if ((buttonBack01Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonBack01Collider.Raycast(ray, out hit, 20.0f)) {
                            needCreditsBack = true;
                        }
                    }
                    else if (loopMainState == STAGE_STATE)
                    {
                        if ((buttonRunScript.state == ButtonStandardHandler.RELEASED)
                            && buttonRunCollider.Raycast(ray, out hit, 20.0f)) {
                            needStagesStart = true;
                        }
                        else if ((buttonShopScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonShopCollider.Raycast(ray, out hit, 20.0f)) {
                            needStagesShop = true;
                        }
                        else if ((buttonFreeCoinsScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonFreeCoinsCollider.Raycast(ray, out hit, 20.0f)) {
                            needStagesFreeCoins = true;
                        }
                        else if ((buttonBack02Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonBack02Collider.Raycast(ray, out hit, 20.0f)) {
                            needStagesBack = true;
                        }
                        else if ((buttonRemoveAdsScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonRemoveAdsCollider.Raycast(ray, out hit, 20.0f)) {
                            needStagesRemoveAds = true;
                        }
                    }
                    else if (loopMainState == SHOP_ITEMS_STATE)
                    {
                        if ((buttonItemPurchase01Script.state == ButtonStandardHandler.RELEASED)
                            && buttonItemPurchase01Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemLevelUp01 = true;
                        }
                        else if ((buttonItemPurchase02Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase02Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemLevelUp02 = true;
                        }
                        else if ((buttonItemPurchase03Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase03Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemLevelUp03 = true;
                        }
                        else if ((buttonItemPurchase04Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase04Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemLevelUp04 = true;
                        }
                        else if ((buttonItemPurchase05Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase05Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemChainsaw = true;
                        }
                        else if ((buttonItemPurchase06Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase06Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemShotgun = true;
                        }
                        else if ((buttonItemPurchase07Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonItemPurchase07Collider.Raycast(ray, out hit, 20.0f)) {
                            needItemLifeUp = true;
                        }
                        else if ((buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonBuyCoinsCollider.Raycast(ray, out hit, 20.0f)) {
                            needShopCoinsBuy = true;
                        }
                        else if ((buttonBack03Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonBack03Collider.Raycast(ray, out hit, 20.0f)) {
                            needShopItemsBack = true;
                        }
                    }
                    else if (loopMainState == SHOP_COINS_STATE)
                    {
                        if ((buttonCoinsPurchase01Script.state == ButtonStandardHandler.RELEASED)
                            && buttonCoinsPurchase01Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchase01 = true;
                        }
                        else if ((buttonCoinsPurchase02Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonCoinsPurchase02Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchase02 = true;
                        }
                        else if ((buttonCoinsPurchase03Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonCoinsPurchase03Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchase03 = true;
                        }
                        else if ((buttonCoinsPurchase04Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonCoinsPurchase04Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchase04 = true;
                        }
                        else if ((buttonCoinsPurchase05Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonCoinsPurchase05Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchase05 = true;
                        }
                        else if ((buttonBack04Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonBack04Collider.Raycast(ray, out hit, 20.0f)) {
                            needCoinsPurchaseBack = true;
                        }
                    }
                    else if (loopMainState == PLAY_STATE) 
                    {
                        // During play the pause button is tested first; Resume02 counts only while
                        // its object is active, which is while a how-to page is open, and each
                        // item button only while it is shown.
                        if ((buttonPauseScript.state == ButtonStandardHandler.RELEASED)
                            && buttonPauseCollider.Raycast(ray, out hit, 20.0f)) {
                            needPauseMenu = true;
                        }
                        else if (buttonResume02Renderer.gameObject.activeSelf 
                                 && (buttonResume02Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonResume02Collider.Raycast(ray, out hit, 20.0f)) {
                            needResume = true;
                        } 
                        else if (buttonLifeUpInGameCollider.gameObject.activeSelf
                                 && buttonLifeUpInGameCollider.Raycast(ray, out hit, 20.0f)) {
                            needItemLifeUp = true;
                        } 
                        else if (buttonInvincibilityInGameCollider.gameObject.activeSelf
                                 && buttonInvincibilityInGameCollider.Raycast(ray, out hit, 20.0f)) {
                            needItemInvincibility = true;
                        } 
                        else if (buttonChainsawInGameCollider.gameObject.activeSelf
                                 && buttonChainsawInGameCollider.Raycast(ray, out hit, 20.0f)) {
                            needItemChainsaw = true;
                        } 
                        else if (buttonShotgunInGameCollider.gameObject.activeSelf
                                 && buttonShotgunInGameCollider.Raycast(ray, out hit, 20.0f)) {
                            needItemShotgun = true;
                        }
                    }
                    else if (loopMainState == PAUSE_STATE) 
                    {
                        if ((buttonMenu01Script.state == ButtonStandardHandler.RELEASED)
                            && buttonMenu01Collider.Raycast(ray, out hit, 20.0f)) {
                            needMainMenu = true;
                        } 
                        else if ((buttonResume01Script.state == ButtonStandardHandler.RELEASED)
                                 && buttonResume01Collider.Raycast(ray, out hit, 20.0f)) {
                            needResume = true;
                        }
                    }
                    else if (loopMainState == GAMEOVER_STATE) 
                    {
                        if ((buttonMenu02Script.state == ButtonStandardHandler.RELEASED)
                            && buttonMenu02Collider.Raycast(ray, out hit, 20.0f)) {
                            needMainMenu = true;
                        } 
                        else if ((buttonRetryScript.state == ButtonStandardHandler.RELEASED)
                                 && buttonRetryCollider.Raycast(ray, out hit, 20.0f)) {
                            needGameOverRetry = true;
                        }
                    }
                }
            }
        } 
        else if (devicePlatform == PLATFORM_DESKTOP) 
        {
            // Desktop path: a left-button press this frame is handled like a single touch, with
            // the same button tables.
            if (Input.GetMouseButtonDown(0)) 
            {
                ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                if (loopMainState == SPLASH_STATE)
                {
                    if (buttonGPlusCloseCollider.Raycast(ray, out hit, 20.0f)) {
                        needGPlusCancel = true;
                    }
                    else if (buttonGPlusSignInCollider.Raycast(ray, out hit, 20.0f)) {
                        needGPlusSignIn = true;
                    }
                }
                else if (loopMainState == MAIN_STATE)
                {
                    if ((buttonStartScript.state == ButtonStandardHandler.RELEASED)
                        && buttonStartCollider.Raycast(ray, out hit, 20.0f)) {
                        needMainStart = true;
                    }
                    else if ((buttonMoreGamesScript.state == ButtonStandardHandler.RELEASED)
                             && buttonMoreGamesCollider.Raycast(ray, out hit, 20.0f)) {
                        needMainMoreApps = true;
                    }
                    else if ((buttonSocialGamingScript.state == ButtonStandardHandler.RELEASED)
                             && buttonSocialGamingCollider.Raycast(ray, out hit, 20.0f)) {
                        needMainSocialGaming = true;
                    }
                    else if ((buttonCreditsScript.state == ButtonStandardHandler.RELEASED)
                             && buttonCreditsCollider.Raycast(ray, out hit, 20.0f)) {
                        needMainCredits = true;
                    }
                    else if ((buttonQuitScript.state == ButtonStandardHandler.RELEASED)
                             && buttonQuitCollider.Raycast(ray, out hit, 20.0f)) {
                        needMainExit = true;
                    }
                }
                else if ((loopMainState == MAIN_STATE) || (loopMainState == CREDITS_STATE))
                {
                    if ((buttonClearDataScript.state == ButtonStandardHandler.RELEASED)
                        && buttonClearDataCollider.Raycast(ray, out hit, 20.0f)) {
                        needClearData = true;
                    }
                    else if ((buttonHowToOnScript.state == ButtonStandardHandler.RELEASED)
                             && buttonHowToOnCollider.Raycast(ray, out hit, 20.0f)) {
                        needHowToPlay = true;
                    }
                    else if ((buttonMusicOnScript.state == ButtonStandardHandler.RELEASED)
                             && buttonMusicOnCollider.Raycast(ray, out hit, 20.0f)) {
                        needMusicOn = true;
                    }
                    else if ((buttonSoundOnScript.state == ButtonStandardHandler.RELEASED)
                             && buttonSoundOnCollider.Raycast(ray, out hit, 20.0f)) {
                        needSoundOn = true;
                    }
                    else if ((buttonBack01Script.state == ButtonStandardHandler.RELEASED)
                             && buttonBack01Collider.Raycast(ray, out hit, 20.0f)) {
                        needCreditsBack = true;
                    }
                }
                else if (loopMainState == STAGE_STATE)
                {
                    if ((buttonRunScript.state == ButtonStandardHandler.RELEASED)
                        && buttonRunCollider.Raycast(ray, out hit, 20.0f)) {
                        needStagesStart = true;
                    }
                    else if ((buttonShopScript.state == ButtonStandardHandler.RELEASED)
                             && buttonShopCollider.Raycast(ray, out hit, 20.0f)) {
                        needStagesShop = true;
                    }
                    else if ((buttonFreeCoinsScript.state == ButtonStandardHandler.RELEASED)
                             && buttonFreeCoinsCollider.Raycast(ray, out hit, 20.0f)) {
                        needStagesFreeCoins = true;
                    }
                    else if ((buttonBack02Script.state == ButtonStandardHandler.RELEASED)
                             && buttonBack02Collider.Raycast(ray, out hit, 20.0f)) {
                        needStagesBack = true;
                    }
                    else if ((buttonRemoveAdsScript.state == ButtonStandardHandler.RELEASED)
                             && buttonRemoveAdsCollider.Raycast(ray, out hit, 20.0f)) {
                        needStagesRemoveAds = true;
                    }
                }
                else if (loopMainState == SHOP_ITEMS_STATE)
                {
                    if ((buttonItemPurchase01Script.state == ButtonStandardHandler.RELEASED)
                        && buttonItemPurchase01Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemLevelUp01 = true;
                    }
                    else if ((buttonItemPurchase02Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase02Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemLevelUp02 = true;
                    }
                    else if ((buttonItemPurchase03Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase03Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemLevelUp03 = true;
                    }
                    else if ((buttonItemPurchase04Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase04Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemLevelUp04 = true;
                    }
                    else if ((buttonItemPurchase05Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase05Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemChainsaw = true;
                    }
                    else if ((buttonItemPurchase06Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase06Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemShotgun = true;
                    }
                    else if ((buttonItemPurchase07Script.state == ButtonStandardHandler.RELEASED)
                             && buttonItemPurchase07Collider.Raycast(ray, out hit, 20.0f)) {
                        needItemLifeUp = true;
                    }
                    else if ((buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED)
                             && buttonBuyCoinsCollider.Raycast(ray, out hit, 20.0f)) {
                        needShopCoinsBuy = true;
                    }
                    else if ((buttonBack03Script.state == ButtonStandardHandler.RELEASED)
                             && buttonBack03Collider.Raycast(ray, out hit, 20.0f)) {
                        needShopItemsBack = true;
                    }
                }
                else if (loopMainState == SHOP_COINS_STATE)
                {
                    if ((buttonCoinsPurchase01Script.state == ButtonStandardHandler.RELEASED)
                        && buttonCoinsPurchase01Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchase01 = true;
                    }
                    else if ((buttonCoinsPurchase02Script.state == ButtonStandardHandler.RELEASED)
                             && buttonCoinsPurchase02Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchase02 = true;
                    }
                    else if ((buttonCoinsPurchase03Script.state == ButtonStandardHandler.RELEASED)
                             && buttonCoinsPurchase03Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchase03 = true;
                    }
                    else if ((buttonCoinsPurchase04Script.state == ButtonStandardHandler.RELEASED)
                             && buttonCoinsPurchase04Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchase04 = true;
                    }
                    else if ((buttonCoinsPurchase05Script.state == ButtonStandardHandler.RELEASED)
                             && buttonCoinsPurchase05Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchase05 = true;
                    }
                    else if ((buttonBack04Script.state == ButtonStandardHandler.RELEASED)
                             && buttonBack04Collider.Raycast(ray, out hit, 20.0f)) {
                        needCoinsPurchaseBack = true;
                    }
                }
                else if (loopMainState == PLAY_STATE) 
                {
                    if ((buttonPauseScript.state == ButtonStandardHandler.RELEASED)
                        && buttonPauseCollider.Raycast(ray, out hit, 20.0f)) {
                        needPauseMenu = true;
                    }
                    else if (buttonResume02Renderer.gameObject.activeSelf 
                             && (buttonResume02Script.state == ButtonStandardHandler.RELEASED)
                             && buttonResume02Collider.Raycast(ray, out hit, 20.0f)) {
                        needResume = true;
                    } 
                    else if (buttonLifeUpInGameCollider.gameObject.activeSelf
                             && buttonLifeUpInGameCollider.Raycast(ray, out hit, 20.0f)) {
                        needItemLifeUp = true;
                    } 
                    else if (buttonInvincibilityInGameCollider.gameObject.activeSelf
                             && buttonInvincibilityInGameCollider.Raycast(ray, out hit, 20.0f)) {
                        needItemInvincibility = true;
                    } 
                    else if (buttonChainsawInGameCollider.gameObject.activeSelf
                             && buttonChainsawInGameCollider.Raycast(ray, out hit, 20.0f)) {
                        needItemChainsaw = true;
                    } 
                    else if (buttonShotgunInGameCollider.gameObject.activeSelf
                             && buttonShotgunInGameCollider.Raycast(ray, out hit, 20.0f)) {
                        needItemShotgun = true;
                    }
                }
                else if (loopMainState == PAUSE_STATE) 
                {
                    if ((buttonMenu01Script.state == ButtonStandardHandler.RELEASED)
                        && buttonMenu01Collider.Raycast(ray, out hit, 20.0f)) {
                        needMainMenu = true;
                    } 
                    else if ((buttonResume01Script.state == ButtonStandardHandler.RELEASED)
                             && buttonResume01Collider.Raycast(ray, out hit, 20.0f)) {
                        needResume = true;
                    }
                }
                else if (loopMainState == GAMEOVER_STATE) 
                {
                    if ((buttonMenu02Script.state == ButtonStandardHandler.RELEASED)
                        && buttonMenu02Collider.Raycast(ray, out hit, 20.0f)) {
                        needMainMenu = true;
                    } 
                    else if ((buttonRetryScript.state == ButtonStandardHandler.RELEASED)
                             && buttonRetryCollider.Raycast(ray, out hit, 20.0f)) {
                        needGameOverRetry = true;
                    }
                }
            }
        }
        
	    //=================================================
        // Update applicable functions
	    //=================================================
        Vector3 posOffset = Vector3.zero;
        Vector2 shakeOffset = Vector2.zero;
        Color bgColor;
	    //=================================================
		// SPLASH
	    //=================================================
        if (loopMainState == SPLASH_STATE)
	    {
            // SPLASH/ENTER: on the first frame the logo renderers are still disabled by
            // ActivateUI, so this frame loads the menu assets, starts the menu music and turns the
            // renderers on at alpha 0; every later frame falls into the fade-in branch.
            if (loopSubState == ENTER_STATE)
            {
                if (eCBGLogoRenderer.enabled == false)
                {
                    LoadMenuAssets();
                    AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
				    
                    eCBGLogoRenderer.enabled = true;
                    eCBGNameRenderer.enabled = true;
                    
                    bgColor = eCBGLogoRenderer.material.color;
                    bgColor.a = 0f;
                    eCBGLogoRenderer.material.color = bgColor;
                    bgColor = eCBGNameRenderer.material.color;
                    bgColor.a = 0f;
                    eCBGNameRenderer.material.color = bgColor;
                    // Starts the effect on the logo at the moment it becomes visible.
                    logoEffect1Script.Init();
                }
                else {
                    // Fade in at 0.75 alpha per second, about 1.33 s to full opacity, then clamp
                    // both alphas to exactly 1 and start the hold with timer1 at 0.
                    bgColor = eCBGLogoRenderer.material.color;
                    bgColor.a += dt * 0.75f;
                    eCBGLogoRenderer.material.color = bgColor;
                    bgColor = eCBGNameRenderer.material.color;
                    bgColor.a += dt * 0.75f;
                    eCBGNameRenderer.material.color = bgColor;
                    if (eCBGLogoRenderer.material.color.a >= 1f) 
					{
                        timer1 = 0f;
                        bgColor = eCBGLogoRenderer.material.color;
                        bgColor.a = 1f;
                        eCBGLogoRenderer.material.color = bgColor;
                        bgColor = eCBGNameRenderer.material.color;
                        bgColor.a = 1f;
                        eCBGNameRenderer.material.color = bgColor;
                        
                        loopSubState = UPDATE_STATE;
                    }
                }
            } 
            else if (loopSubState == UPDATE_STATE)
            {
                // Hold the logo for two seconds of clamped time, then request MAIN and start the
                // fade-out.
                if (timer1 < 2f) {
                    timer1 += dt;
                }
                else if (timer1 >= 2f)
                {
                    loopSubState = EXIT_STATE;
                    loopNewState = MAIN_STATE;
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                // Fade out at the same rate. Once the logo alpha reaches 0 this branch keeps
                // running every frame, with the alpha going further below 0, until needMainLoad is
                // set.
                bgColor = eCBGLogoRenderer.material.color;
                bgColor.a -= dt * 0.75f;
                eCBGLogoRenderer.material.color = bgColor;
                bgColor = eCBGNameRenderer.material.color;
                bgColor.a -= dt * 0.75f;
                eCBGNameRenderer.material.color = bgColor;
                if (eCBGLogoRenderer.material.color.a <= 0f) 
				{
                    bool needMainLoad = false;
                    // iOS goes straight on; on Android and desktop the switch waits for the
                    // sign-in frame below.
                    if ((devicePlatform == PLATFORM_IOS) && isAppLicensed) {
                        needMainLoad = true;
                    } else if ((devicePlatform == PLATFORM_ANDROID) 
                               || (devicePlatform == PLATFORM_DESKTOP)) 
                    {
                        // On Android and desktop the sign-in frame is shown when the player is not
                        // signed in, and the switch waits for Sign In, Close, Escape, or a sign-in
                        // that is already in place.
                        if (isAppLicensed) {
                            bool gConnected = SocialGaming.IsPlayerAuthenticated();
                            if (!gConnected && !buttonGPlusCloseCollider.transform.parent.gameObject.activeSelf) {
                                buttonGPlusCloseCollider.transform.parent.gameObject.SetActive(true);
                            }
                            
                            // Sign In hides the frame and starts authentication without waiting
                            // for its result; the menu loads right away.
                            if (needGPlusSignIn && !gConnected) {
                                needMainLoad = true;
                                buttonGPlusCloseCollider.transform.parent.gameObject.SetActive(false);
                                SocialGaming.AuthenticatePlayer();
                                loopSubState = EXIT_STATE;
                                loopNewState = MAIN_STATE;
                            } else if (needGPlusCancel || Input.GetKeyDown(KeyCode.Escape) || gConnected) {
                                needMainLoad = true;
                                buttonGPlusCloseCollider.transform.parent.gameObject.SetActive(false);
                                loopSubState = EXIT_STATE;
                                loopNewState = MAIN_STATE;
                            }
                        }
                    }
                    
                    // Switching to MAIN sets the black overlay to exactly 1, which MAIN/ENTER
                    // reads as its first frame, and destroys the splash objects, so later null
                    // checks in UnloadMenuAssets and ActivateUI see them as gone.
                    if (needMainLoad) 
                    {
                        timer1 = 0f;
                        // Make the background black
                        bgColor = bgBlackRenderer.material.color;
                        bgColor.a = 1f;
                        bgBlackRenderer.material.color = bgColor;
                        // Remove game objects
                        Destroy(eCBGLogoRenderer.gameObject);
                        Destroy(eCBGNameRenderer.gameObject);
                        Destroy(buttonGPlusCloseCollider.transform.parent.gameObject);
                        // Play the intro music
                        AudioManager.PlaySoundFX(AudioManager.UI_SHOW_TITLE);
                        // Clean Up
                        CleanUp();
                        // Set the game state
                        loopMainState = MAIN_STATE;
                        loopSubState = ENTER_STATE;
                        loopPrevState = SPLASH_STATE;
                        loopNewState = NONE;
                    }
                }
            }
	    } 
	    //=================================================
	    //  MAIN
	    //=================================================
        else if (loopMainState == MAIN_STATE)
	    {
            if (loopSubState == ENTER_STATE)
            {
                // MAIN/ENTER: an alpha of exactly 1 marks the first frame after a full black fade
                // from splash, pause or game over. Arrivals from credits or stages find the
                // overlay at 0, skip this block and reach the branch below on their first frame.
                if (bgBlackRenderer.material.color.a == 1f) 
				{
                    // Back from a run: hide the loading text, restart the menu music, let the
                    // device sleep again and bring the banner back.
                    if ((loopPrevState == PAUSE_STATE) || (loopPrevState == GAMEOVER_STATE)) 
                    {
						textLoading.gameObject.SetActive(false);
						textLoading.renderer.enabled = false;
                        AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
					    if ((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) 
						{
                            Screen.sleepTimeout = SleepTimeout.SystemSetting;
						}
                        if (!adsRemoved) {
                            StartCoroutine(ShowBannerAd(false, 0f));
                        }
                    }
                    if (!adsRemoved) {
                        // An interstitial is pre-cached on each arrival through black, so one can
                        // be ready when the next run starts.
                        PreCacheInterstitialAd();
                    }
                    ActivateUI();
                    // The menu objects are shown and the fade-in starts while the overlay is still
                    // black.
                    mainScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 5f, 5f, 1f);
                }
                
                // Fade the overlay out at 1 alpha per second, so the menu appears over about one
                // second; from credits or stages the first step already lands at or below 0.
                bgColor = bgBlackRenderer.material.color;
                bgColor.a -= dt * 1f;
                bgBlackRenderer.material.color = bgColor;
                if (bgBlackRenderer.material.color.a <= 0) 
				{
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a = 0f;
                    bgBlackRenderer.material.color = bgColor;
                    
                    // From credits or stages nothing was activated above, so the menu objects are
                    // shown, the title is put back at its rest position and the fade-in starts
                    // here.
                    if ((loopPrevState == CREDITS_STATE) || (loopPrevState == STAGE_STATE)) 
                    {
                        ActivateUI();
                        eGameTitleTransform.localPosition = defaultGameTitlePos;
                        mainScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 1f, 5f, 1f);
                    }

                    // On Android with a connection, the rating prompt is requested on each arrival
                    // at the main menu; the plug-in arguments decide whether it actually appears.
                    if (devicePlatform == PLATFORM_ANDROID) {
                        if (Application.internetReachability != NetworkReachability.NotReachable) {
                            EtceteraAndroid.askForReview(2, 0, 1, "Rate Zombies After Me!", 
                            "Support this game and rate it on Google Play! Thank You!", false);
                        }
                    } else if ((devicePlatform == PLATFORM_IOS) 
                               && (Application.internetReachability != NetworkReachability.NotReachable)) 
                    {
                    }
                    
                    // The More Games page is cached ahead with requestMoreApps cleared, so the
                    // cache callback only re-caches and shows nothing until the player asks.
                    requestMoreApps = false;
                    if (devicePlatform == PLATFORM_ANDROID) {
                        ChartboostAndroid.cacheMoreApps("Default");
                    } else if (devicePlatform == PLATFORM_IOS) {
                    }
					
					if (devicePlatform == PLATFORM_ANDROID) {
						SocialGaming.CheckConnectionToGooglePlus();
					}
					
					// The social button shows the controller image when signed in and the sign-in
					// image otherwise, when those textures are loaded.
					if (devicePlatform == PLATFORM_ANDROID) {
						if (SocialGaming.IsPlayerAuthenticated() && (gplayControllerTex != null)) {
							buttonSocialGamingRenderer.material.mainTexture = gplayControllerTex;
						} else if (gplaySignInTex != null) {
							buttonSocialGamingRenderer.material.mainTexture = gplaySignInTex;
						}
					}
                    
                    loopSubState = UPDATE_STATE;
                }
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // Start button blink: alpha falls at 4 per second from 1.5 to 0 in 0.375 s, then
                // rises at 2 per second back to 1.5 in 0.75 s, and repeats.
                if (needFxState == 0) 
				{
                    bgColor = buttonStartRenderer.material.color;
                    bgColor.a -= dt * 4;
                    buttonStartRenderer.material.color = bgColor;
                    if (buttonStartRenderer.material.color.a <= 0) 
					{
                        bgColor = buttonStartRenderer.material.color;
                        bgColor.a = 0f;
                        buttonStartRenderer.material.color = bgColor;
                            
                        needFxState = 1;
                    }
                } 
				else if (needFxState == 1) 
				{
                    bgColor = buttonStartRenderer.material.color;
                    bgColor.a += dt * 2;
                    buttonStartRenderer.material.color = bgColor;
                    if (buttonStartRenderer.material.color.a >= 1.5f) 
					{
                        bgColor = buttonStartRenderer.material.color;
                        bgColor.a = 1.5f;
                        buttonStartRenderer.material.color = bgColor;
                            
                        needFxState = 0;
                    }
                }

                // Once the fade-in transition is done, the title jitters within 0.0025 units of
                // its rest position; the random x offset is applied to the z axis and the y offset
                // to y.
                if (mainScreenTransitionScript.state == NONE)
                {
                    shakeOffset = Random.insideUnitCircle * 0.0025f;
                    posOffset = eGameTitleTransform.localPosition;
                    posOffset.z = defaultGameTitlePos.z + shakeOffset.x;
                    eGameTitleTransform.localPosition = posOffset;
                    posOffset.y = defaultGameTitlePos.y + shakeOffset.y;
                    eGameTitleTransform.localPosition = posOffset;
                }
                
                // Requests are taken only when the screen transition has finished. Start restores
                // the button to full alpha, fades the menu out and hands over to EXIT, which waits
                // for the Start button to be RELEASED.
                if (needMainStart && (mainScreenTransitionScript.state == NONE))
                {
                    buttonStartScript.Init(1);
                    bgColor = buttonStartRenderer.material.color;
                    bgColor.a = 1f;
                    buttonStartRenderer.material.color = bgColor;
                    mainScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    loopSubState = EXIT_STATE;
                    loopNewState = STAGE_STATE;
                } 
                else if (needMainMoreApps && (mainScreenTransitionScript.state == NONE))
                {
                    buttonMoreGamesScript.Init(0);
                    requestMoreApps = true;
                    if (devicePlatform == PLATFORM_ANDROID) {
                        if (ChartboostAndroid.hasCachedMoreApps("Default")) {
                            requestMoreApps = false;
                            ChartboostAndroid.showMoreApps("Default");
							ChartboostAndroid.cacheMoreApps("Default");
                        } else {
                            ChartboostAndroid.cacheMoreApps("Default");
                        }
                    } else if (devicePlatform == PLATFORM_IOS) {
                    }
                }
                else if (needMainSocialGaming && (mainScreenTransitionScript.state == NONE))
                {
                    // On Android both the leaderboards and the achievements are opened; on iOS
                    // only the leaderboards.
                    buttonSocialGamingScript.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID) 
                    {
                        SocialGaming.ShowLeaderboards();
                        SocialGaming.ShowAchievements();
                    }
                    else if (devicePlatform == PLATFORM_IOS) 
                    {
                        SocialGaming.ShowLeaderboards();
                    }
                }
                else if (needMainCredits && (mainScreenTransitionScript.state == NONE))
                {
                    // Options fades the menu out and switches to CREDITS once the button is
                    // RELEASED.
                    buttonCreditsScript.Init(0);
                    mainScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);	
                    loopSubState = EXIT_STATE;
                    loopNewState = CREDITS_STATE;
                }
                else if (needMainExit || (Input.GetKeyDown(KeyCode.Escape) && (mainScreenTransitionScript.state == NONE)))
                {
                    buttonQuitScript.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID) {
                        if (!adsRemoved && (Application.internetReachability != NetworkReachability.NotReachable)) {
                            AppLift.AppBrain.GetAds().ShowInterstitial(true);
                        } else {
                            EtceteraAndroid.showAlert("Quit Game", "Do you really want to quit?", "Quit", "Cancel");
                        }
                    } else if (devicePlatform == PLATFORM_DESKTOP) {
                        Application.Quit();
                    }
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                // MAIN/EXIT: the switch happens only once the pressed button's handler is RELEASED
                // again, so its press animation finishes before the next screen's ENTER runs.
                if ((loopNewState == STAGE_STATE) && (buttonStartScript.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = STAGE_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = MAIN_STATE;
                    loopNewState = NONE;
                }
                else if ((loopNewState == CREDITS_STATE) 
						 && (buttonCreditsScript.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = CREDITS_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = MAIN_STATE;
                    loopNewState = NONE;
                }
            }
        } 
	    //=================================================
	    //  CREDITS
	    //=================================================
        else if (loopMainState == CREDITS_STATE)
	    {
            // CREDITS/ENTER lasts one frame: show this screen's objects, hide the main menu's and
            // start the fade-in.
            if (loopSubState == ENTER_STATE)
            {
                ActivateUI();
                creditsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 1f, 5f, 1f);
                
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // Same jitter as the title, applied to the special-thanks text once the fade-in is
                // done.
                if (creditsScreenTransitionScript.state == NONE)
                {
                    shakeOffset = Random.insideUnitCircle * 0.0025f;
                    posOffset = textSpecialThanks.transform.localPosition;
                    posOffset.z = defaultText01Pos.z + shakeOffset.x;
                    textSpecialThanks.transform.localPosition = posOffset;
                    posOffset.y = defaultText01Pos.y + shakeOffset.y;
                    textSpecialThanks.transform.localPosition = posOffset;
                }
                
                // Back or Escape, taken only after the transition ends, fades out and returns to
                // MAIN once the Back button is RELEASED.
                if ((needCreditsBack || Input.GetKeyDown(KeyCode.Escape))
					&& (creditsScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    buttonBack01Script.Init(0);
                    creditsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    
                    loopSubState = EXIT_STATE;
                    loopNewState = MAIN_STATE;
                }
                else if (needHowToPlay && (creditsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonHowToOnScript.Init(0);
                    if (enableHowToPlay == 1) {
                        enableHowToPlay = 0;
                        buttonHowToOffRenderer.gameObject.SetActive(true);
                        for (int i = 0; i < howToTextsNeededList.Length; i++) {
                            howToTextsNeededList[i] = 2;
                            PlayerPrefs.SetInt("howTo"+i+"-show", howToTextsNeededList[i]);
                        }
                    } else {
                        enableHowToPlay = 1;
                        buttonHowToOffRenderer.gameObject.SetActive(false);
                        for (int i = 0; i < howToTextsNeededList.Length; i++) {
                            howToTextsNeededList[i] = 0;
                            PlayerPrefs.SetInt("howTo"+i+"-show", howToTextsNeededList[i]);
                        }
                    }
                    PlayerPrefs.SetInt("howToOn", enableHowToPlay);
                }
                else if (needMusicOn && (creditsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonMusicOnScript.Init(0);
                    if (enableMusic == 1) {
                        enableMusic = 0;
                        buttonMusicOffRenderer.gameObject.SetActive(true);
                        AudioManager.StopMusic();
                    } else {
                        enableMusic = 1;
                        buttonMusicOffRenderer.gameObject.SetActive(false);
                        AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
                    }
                    PlayerPrefs.SetInt("musicOn", enableMusic);
                }
                else if (needSoundOn && (creditsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonSoundOnScript.Init(0);
                    if (enableSound == 1) {
                        enableSound = 0;
                        buttonSoundOffRenderer.gameObject.SetActive(true);
                    } else {
                        enableSound = 1;
                        buttonSoundOffRenderer.gameObject.SetActive(false);
                    }
                    PlayerPrefs.SetInt("soundOn", enableSound);
                }
                else if (needClearData && (creditsScreenTransitionScript.state == ScreenTransition.NONE)) 
                {
                    buttonClearDataScript.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID) {
                        EtceteraAndroid.showAlert("Clear Data", "Do you really want to clear all the game's data?", "Clear", "No");
                    } else if (devicePlatform == PLATFORM_IOS) {
                    } else if (devicePlatform == PLATFORM_DESKTOP) {
                        ClearUserData();
                    }
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                if ((loopNewState == MAIN_STATE) && (buttonBack01Script.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = MAIN_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = CREDITS_STATE;
                    loopNewState = NONE;
                } 
            }
        } 
        //=================================================
        //  STAGES
        //=================================================
        else if (loopMainState == STAGE_STATE)
        {
            // STAGES/ENTER: show the screen, write the balance to the coin texts, fade in, and
            // cache a rewarded video when ads are on and none is cached yet.
            if (loopSubState == ENTER_STATE)
            {
                ActivateUI();
                SyncCloudData();
                UpdateStagesUI();
                stagesScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 1f, 5f, 1f);
                if (!adsRemoved) {
                    if (!ChartboostAndroid.hasCachedRewardedVideo("Default")) {
                        ChartboostAndroid.cacheRewardedVideo("Default");
                    }
                }
                
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // Remove Ads pulse: scale = rest + sin(6 * t) * (BALOON_BTN_MAX_SCALE * 0.3) on x
                // and y, one cycle about every 1.05 s. With a base of 0.394 on a 16:9 screen the
                // offset swings by about 0.118 either way.
                angleRot1 += dt;
                posOffset.x = Mathf.Sin(angleRot1*6) * (BALOON_BTN_MAX_SCALE*0.3f);
                posOffset.y = posOffset.x;
                buttonRemoveAdsTransform.localScale = defaultRemoveAdsButtonScale + posOffset;

                // Shows the new balance, and on Android an alert, whenever a callback such as a
                // finished rewarded video has changed the coins.
                UpdateCoinsEarned();

                if ((needStagesBack || Input.GetKeyDown(KeyCode.Escape))
					&& (stagesScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    buttonBack02Script.Init(0);
                    stagesScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    loopSubState = EXIT_STATE;
                    loopNewState = MAIN_STATE;
                }
                else if (needStagesRemoveAds && (stagesScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    if (!adsRemoved) {
                        buttonRemoveAdsScript.Init(0);
                        if (devicePlatform == PLATFORM_ANDROID)
                        {
                            if (availableCoins >= REMOVE_ADS_COST) {
                                EtceteraAndroid.showAlert("Remove All Ads", "You can remove all Ads from the game!", "Remove Now!", "Cancel");
                            } else {
                                EtceteraAndroid.showAlert("Remove All Ads", "Earn "+REMOVE_ADS_COST+" coins to remove all Ads from the game.", "Ok");
                            }
                        }
                        else if (devicePlatform == PLATFORM_IOS)
                        {
                        }
                        else if (devicePlatform == PLATFORM_DESKTOP)
                        {
                            if (availableCoins >= REMOVE_ADS_COST) {
                                UnlockItem(REMOVE_ADS_REQUEST, true);
                            }
                        }
                    }
                }
                else if (needStagesStart && (stagesScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Run starts no fade-out transition; STAGES/EXIT runs its own fade to black
                    // once the Run button is RELEASED.
                    buttonRunScript.Init(0);
                    loopSubState = EXIT_STATE;
                    loopNewState = PLAY_STATE;
                }
                else if (needStagesShop && (stagesScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Shop fades the stage screen out and switches to SHOP ITEMS once its button
                    // is RELEASED.
                    buttonShopScript.Init(0);
                    stagesScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    loopSubState = EXIT_STATE;
                    loopNewState = SHOP_ITEMS_STATE;
                }
                else if (needStagesFreeCoins && (stagesScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Free coins: a cached video is shown and its reward arrives through
                    // DidCompleteRewardedVideoEvent; otherwise a cache is requested and
                    // requestVideo makes a failed load show an alert.
                    buttonFreeCoinsScript.Init(0);
                    if(ChartboostAndroid.hasCachedRewardedVideo("Default")) {
                        ChartboostAndroid.showRewardedVideo("Default");
                        requestVideo = false;
                    } else {
                        ChartboostAndroid.cacheRewardedVideo("Default");
                        requestVideo = true;
                    }
                }
            }       
            else if (loopSubState == EXIT_STATE)
            {
                if ((loopNewState == MAIN_STATE) && (buttonBack02Script.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = MAIN_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = STAGE_STATE;
                    loopNewState = NONE;
				}
                else if ((loopNewState == SHOP_ITEMS_STATE) 
						 && (buttonShopScript.state == ButtonStandardHandler.RELEASED)) 
                {
                    loopMainState = SHOP_ITEMS_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = STAGE_STATE;
                    loopNewState = NONE;
                }
                else if ((loopNewState == PLAY_STATE) && (buttonRunScript.state == ButtonStandardHandler.RELEASED)) 
				{
                    // First frame of the fade to black, recognised by the overlay still being
                    // exactly 0: stop the music, show the loading text, hide the coin display and
                    // show the banner.
                    if (bgBlackRenderer.material.color.a == 0f) 
					{
                        AudioManager.StopMusic();
                        textLoading.gameObject.SetActive(true);
                        textLoading.renderer.enabled = true;
                        eCoin01Renderer.gameObject.SetActive(false);
                        textCoinsAvailable01.gameObject.SetActive(false);
                        if (!adsRemoved) {
                            StartCoroutine(ShowBannerAd(true, 0f));
                        }
                    }
                    
                    // Fade to black at 1 alpha per second, about one second from clear to black.
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a += dt * 1f;
                    bgBlackRenderer.material.color = bgColor;
                    // Once black, show an interstitial if allowed, swap the menu assets for
                    // in-game ones with a cleanup between, and enter PLAY with the overlay left at
                    // 1 for the in-game fade-in.
                    if (bgBlackRenderer.material.color.a >= 1f) 
					{
                        if (!adsRemoved) {
                            ShowAnInterstitialAd();
                        }
                        
                        if (devicePlatform == PLATFORM_ANDROID) {
                            SocialGaming.CheckConnectionToGooglePlus();
                        }
                        
                        bgColor = bgBlackRenderer.material.color;
                        bgColor.a = 1f;
                        bgBlackRenderer.material.color = bgColor;
                        UnloadMenuAssets();
                        CleanUp();
                        LoadInGameAssets();
                        loopMainState = PLAY_STATE;
                        loopSubState = ENTER_STATE;
                        loopPrevState = STAGE_STATE;
                        loopNewState = NONE;
                    }
                }
            }
        } 
        //=================================================
        //  SHOP ITEMS
        //=================================================
        else if (loopMainState == SHOP_ITEMS_STATE)
        {
            // SHOP ITEMS/ENTER: show the screen and refresh prices, level pips, the coin icon and
            // item counts before the fade-in.
            if (loopSubState == ENTER_STATE)
            {
                ActivateUI();
				SyncCloudData();
                UpdateShopUI();
                shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 1f, 5f, 1f);
                
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // The Buy Coins button pulses like Remove Ads, with a 0.25 amplitude factor.
                angleRot1 += dt;
                posOffset.x = Mathf.Sin(angleRot1*6) * (BALOON_BTN_MAX_SCALE*0.25f);
                posOffset.y = posOffset.x;
                buttonBuyCoinsTransform.localScale = defaultBuyCoinsButtonScale + posOffset;
                
                UpdateCoinsEarned();
                
                if ((needShopItemsBack || Input.GetKeyDown(KeyCode.Escape))
					&& (shopItemsScreenTransitionScript.state == ScreenTransition.NONE)) 
				{
                    buttonBack03Script.Init(0);
                    shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    
                    loopSubState = EXIT_STATE;
                    loopNewState = STAGE_STATE;
                }
                else if (needItemLevelUp01 && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    if (coinsLevel < MAX_POW_LEVEL)
                    {
                        buttonItemPurchase01Script.Init(0);
                        if (availableCoins >= (COINS_LVL_UP_COST * coinsLevel)) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(COINS_LVL_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(COINS_LVL_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                "Earn "+(COINS_LVL_UP_COST*coinsLevel)+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                } 
                else if (needItemLevelUp02 && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Same pattern for the star upgrade: 750 per level, so 750 + 1500 + 2250 +
                    // 3000 + 3750 = 11250 coins for all five steps.
                    if (starsFrequencyLevel < MAX_POW_LEVEL)
                    {
                        buttonItemPurchase02Script.Init(0);
                        if (availableCoins >= (STARS_FREQ_UP_COST * starsFrequencyLevel)) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(STARS_FREQ_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(STARS_FREQ_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+(STARS_FREQ_UP_COST*starsFrequencyLevel)+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needItemLevelUp03 && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Same pattern for the magnet upgrade, also 11250 coins for all five steps.
                    if (magnetDurationLevel < MAX_POW_LEVEL)
                    {
                        buttonItemPurchase03Script.Init(0);
                        if (availableCoins >= (MAGNET_DURATION_UP_COST * magnetDurationLevel)) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(MAGNET_DURATION_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(MAGNET_DURATION_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+(MAGNET_DURATION_UP_COST*magnetDurationLevel)+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needItemLevelUp04 && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Same pattern for invincibility: 1250 per level, 18750 coins for all five
                    // steps.
                    if (invincibilityDurationLevel < MAX_POW_LEVEL)
                    {
                        buttonItemPurchase04Script.Init(0);
                        if (availableCoins >= (INVINCIBILITY_DURATION_UP_COST * invincibilityDurationLevel)) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(INVINCIBILITY_DURATION_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(INVINCIBILITY_DURATION_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+(INVINCIBILITY_DURATION_UP_COST*invincibilityDurationLevel)+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needItemChainsaw && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Consumables have a flat price, and their cap is checked here rather than in
                    // UnlockItem: chainsaw purchases stop at 99.
                    if (chainsawCount < 99)
                    {
                        buttonItemPurchase05Script.Init(0);
                        if (availableCoins >= CHAINSAW_UP_COST) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(CHAINSAW_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(CHAINSAW_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+CHAINSAW_UP_COST+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needItemShotgun && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Shotgun purchases stop at 99, at 40 coins each.
                    if (shotgunCount < 99)
                    {
                        buttonItemPurchase06Script.Init(0);
                        if (availableCoins >= SHOTGUN_UP_COST) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(SHOTGUN_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(SHOTGUN_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+SHOTGUN_UP_COST+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needItemLifeUp && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Life-up purchases stop at 9, at 400 coins each.
                    if (lifeCount < 9)
                    {
                        buttonItemPurchase07Script.Init(0);
                        if (availableCoins >= LIFE_UP_COST) {
                            if ((devicePlatform == PLATFORM_ANDROID) 
                                || (devicePlatform == PLATFORM_IOS)) 
                            {
                                UnlockItem(LIFE_UP_REQUEST, true);
                            } 
                            else if (devicePlatform == PLATFORM_DESKTOP) 
                            {
                                UnlockItem(LIFE_UP_REQUEST, true);
                            }
                        } else {
                            if (devicePlatform == PLATFORM_ANDROID) {
                                EtceteraAndroid.showAlert("Need more Coins?", 
                                    "Earn "+LIFE_UP_COST+" coins to upgrade.", "Ok", "Get Coins!");
                            } else if (devicePlatform == PLATFORM_IOS) {
                            }
                        }
                    }
                }
                else if (needShopCoinsBuy && (shopItemsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Buy Coins opens the coin shop through the same fade-out and EXIT wait as the
                    // other buttons.
                    buttonBuyCoinsScript.Init(0);
                    shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    loopSubState = EXIT_STATE;
                    loopNewState = SHOP_COINS_STATE;
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                if ((loopNewState == STAGE_STATE) && (buttonBack03Script.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = STAGE_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = SHOP_ITEMS_STATE;
                    loopNewState = NONE;
                }
                else if ((loopNewState == SHOP_COINS_STATE) 
						 && (buttonBuyCoinsScript.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = SHOP_COINS_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = SHOP_ITEMS_STATE;
                    loopNewState = NONE;
                }
            }
        } 
        //=================================================
        //  SHOP COINS
        //=================================================
        else if (loopMainState == SHOP_COINS_STATE)
        {
            // SHOP COINS/ENTER lasts one frame: show the packs and start the fade-in.
            if (loopSubState == ENTER_STATE)
            {
                ActivateUI();
				SyncCloudData();
                shopCoinsScreenTransitionScript.Init(ScreenTransition.START_FADE_IN, 1f, 5f, 1f);
                
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                UpdateCoinsEarned();
                
                if ((needCoinsPurchaseBack || Input.GetKeyDown(KeyCode.Escape)) 
					&& (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE)) 
				{
                    buttonBack04Script.Init(0);
                    shopCoinsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
                    
                    loopSubState = EXIT_STATE;
                    loopNewState = SHOP_ITEMS_STATE;
                }
                else if (needCoinsPurchase01 && (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    // Coin packs: on Android with billing supported, purchaseProduct starts the
                    // store flow, and coins are credited only later in CompletePurchase, after the
                    // purchase has been consumed. Desktop adds the pack at once: 5000, 15000,
                    // 40000, 100000 or 250000.
                    buttonCoinsPurchase01Script.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID)
                    {
                        if (isInAppBillingSupported) {
                            GoogleIAB.purchaseProduct("zafterme_buy.coins.01");
                        } else {
                            EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
                        }
                    } 
                    else if (devicePlatform == PLATFORM_IOS)
                    {
                    } 
                    else if (devicePlatform == PLATFORM_DESKTOP)
                    {
                        // The desktop increase is picked up by UpdateCoinsEarned on the next
                        // frame, which rewrites the coin texts.
                        availableCoins += 5000;
                    }
                }
                else if (needCoinsPurchase02 && (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonCoinsPurchase02Script.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID)
                    {
                        if (isInAppBillingSupported) {
                            GoogleIAB.purchaseProduct("zafterme_buy.coins.02");
                        } else {
                            EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
                        }
                    } 
                    else if (devicePlatform == PLATFORM_IOS)
                    {
                    } 
                    else if (devicePlatform == PLATFORM_DESKTOP)
                    {
                        availableCoins += 15000;
                    }
                }
                else if (needCoinsPurchase03 && (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonCoinsPurchase03Script.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID)
                    {
                        if (isInAppBillingSupported) {
                            GoogleIAB.purchaseProduct("zafterme_buy.coins.03");
                        } else {
                            EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
                        }
                    } 
                    else if (devicePlatform == PLATFORM_IOS)
                    {
                    } 
                    else if (devicePlatform == PLATFORM_DESKTOP)
                    {
                        availableCoins += 40000;
                    }
                }
                else if (needCoinsPurchase04 && (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonCoinsPurchase04Script.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID)
                    {
                        if (isInAppBillingSupported) {
                            GoogleIAB.purchaseProduct("zafterme_buy.coins.04");
                        } else {
                            EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
                        }
                    } 
                    else if (devicePlatform == PLATFORM_IOS)
                    {
                    } 
                    else if (devicePlatform == PLATFORM_DESKTOP)
                    {
                        availableCoins += 100000;
                    }
                }
                else if (needCoinsPurchase05 && (shopCoinsScreenTransitionScript.state == ScreenTransition.NONE))
                {
                    buttonCoinsPurchase05Script.Init(0);
                    if (devicePlatform == PLATFORM_ANDROID)
                    {
                        if (isInAppBillingSupported) {
                            GoogleIAB.purchaseProduct("zafterme_buy.coins.05");
                        } else {
                            EtceteraAndroid.showAlert("Service Unavailable", "In App Billing is not available on this Android device. Update your device or the Google Play App.", "Ok");
                        }
                    } 
                    else if (devicePlatform == PLATFORM_IOS)
                    {
                    } 
                    else if (devicePlatform == PLATFORM_DESKTOP)
                    {
                        availableCoins += 250000;
                    }
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                if ((loopNewState == SHOP_ITEMS_STATE) 
					&& (buttonBack04Script.state == ButtonStandardHandler.RELEASED)) 
				{
                    loopMainState = SHOP_ITEMS_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = SHOP_COINS_STATE;
                    loopNewState = NONE;
                }
            }
        } 
        //=================================================
        //  PLAY
        //=================================================
        else if (loopMainState == PLAY_STATE)
        {
            if (loopSubState == ENTER_STATE)
            {
                // PLAY/ENTER branches on the stage script. NONE means a new run, so the stage is
                // initialised and in-game music starts when coming from the stage menu; UPDATING
                // means a resume from pause or a retry. For any other stage state ENTER simply
                // runs again next frame.
                if (StageHandler.stageState == StageHandler.NONE) 
				{
                    ActivateUI();
				    StartCoroutine(stageScript.Init());
				    needInGameFadeIn = true;
				    textLoading.gameObject.SetActive(false);
				    textLoading.renderer.enabled = false;
                    // HUD texts are filled from the current values so they are right before the
                    // first UPDATE frame.
                    textPlayScore.text = ""+ScoreHandler.currentScore;
                    textLifeUpCount.text = "x "+lifeCount;
                    textChainsawCount.text = "x "+chainsawCount;
                    textShotgunCount.text = "x "+shotgunCount;
                    // timer2 = -1 leaves the Life Up window idle until the button is requested.
                    timer2 = -1f;
                    if (loopPrevState == STAGE_STATE) {
                        AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
                    }
                    // Keep the screen awake during play; the return to the menu and the pause and
                    // game-over screens restore the system setting.
                    if ((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) {
                        Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    }
                    if (!adsRemoved) {
                        PreCacheInterstitialAd();
                    }
                    if (!adsRemoved) {
                        // The banner is hidden after 15 s, unless the main screen has changed by
                        // then, in which case ShowBannerAd gives up.
                        StartCoroutine(ShowBannerAd(false, 15f));
                    }
                    loopSubState = UPDATE_STATE;
                } 
                else if (StageHandler.stageState == StageHandler.UPDATING) 
                {
                    ActivateUI();
                    needInGameFadeIn = true;
                    textPlayScore.text = ""+ScoreHandler.currentScore;
                    textLifeUpCount.text = "x "+lifeCount;
                    textChainsawCount.text = "x "+chainsawCount;
                    textShotgunCount.text = "x "+shotgunCount;
                    if (loopPrevState == GAMEOVER_STATE) {
                        // After game over the stage continues, so only a new player is created;
                        // after a pause the music resumes.
                        StartCoroutine(stageScript.CreatePlayer());
                    }
                    if (loopPrevState == PAUSE_STATE) {
                        AudioManager.PlayMusic(AudioManager.INGAME_MUSIC);
                    }
                    if ((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) {
                        Screen.sleepTimeout = SleepTimeout.NeverSleep;
                    }
                    if (!adsRemoved) {
                        // On a resume the banner is hidden after 5 s.
                        StartCoroutine(ShowBannerAd(false, 5f));
                    }
                    loopSubState = UPDATE_STATE;
                }
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // Gameplay UI runs only while the stage is initialising, waiting or updating; in
                // any other stage state this screen does nothing.
                if ((StageHandler.stageState == StageHandler.INITIALIZING) 
					|| (StageHandler.stageState == StageHandler.WAITING) 
					|| (StageHandler.stageState == StageHandler.UPDATING))
				{
					// First the overlay fades out at 2 alpha per second, half a second from black,
					// and no other request is handled meanwhile.
					if (needInGameFadeIn)
					{
						bgColor = bgBlackRenderer.material.color;
						bgColor.a -= dt * 2;
						bgBlackRenderer.material.color = bgColor;
						if (bgBlackRenderer.material.color.a <= 0f) 
						{
							needInGameFadeIn = false;
							bgBlackRenderer.enabled = false;
							bgColor = bgBlackRenderer.material.color;
							bgColor.a = 0f;
							bgBlackRenderer.material.color = bgColor;
						}
					} 
					else if (needGameOverState && (StageHandler.stageState == StageHandler.UPDATING))
					{
						gameInPause = true;
						if (needGamePauseState) {
							needGamePauseState = false;
						}
						loopSubState = EXIT_STATE;
						loopNewState = GAMEOVER_STATE;
					}
					else 
					{
                        // Pause comes from the app-pause flag, the pause button or Escape, but not
                        // while a how-to page is open or after the player has died; outside
                        // UPDATING the request is discarded.
                        if ((needGamePauseState || needPauseMenu || Input.GetKeyDown(KeyCode.Escape))
                            && (currentHowToPlayState == -1) && (PlayerHandler.causeOfDeath == PlayerHandler.NONE)) 
						{
                            if (StageHandler.stageState == StageHandler.UPDATING) 
							{
                                buttonPauseScript.Init(0);
                                gameInPause = true;
                                // Setting the flag while paused keeps OnApplicationPause from
                                // requesting a second pause; resuming clears it.
                                if (!needGamePauseState) {
                                    needGamePauseState = true;
                                }
                                AudioManager.PauseMusic();
                                loopSubState = EXIT_STATE;
                                loopNewState = PAUSE_STATE;
                            } else {
                                if (needGamePauseState) {
                                    needGamePauseState = false;
                                }
                            }
                        }
                        else
                        {
                            // How-to close: wait until Resume is RELEASED, then Clear the page.
                            // When Clear returns true, play resumes, the pause button returns and,
                            // if a life-up is left and not yet enabled, its button reappears with
                            // timer2 at 3, leaving 3 s before it hides.
                            if (currentHowToPlayState == 1) 
                            {
                                if (buttonResume02Script.state == ButtonStandardHandler.RELEASED) {
                                    if (howToManagerScript.Clear()) {
                                        gameInPause = false;
                                        currentHowToPlayState = -1;
                                        buttonResume02Renderer.gameObject.SetActive(false);
                                        buttonPauseRenderer.gameObject.SetActive(true);
                                        if ((lifeCount > 0) && !PlayerHandler.enableLifeUp) {
                                            timer2 = 3f;
                                            buttonLifeUpInGameRenderer.gameObject.SetActive(true);
                                            textLifeUpCount.gameObject.SetActive(true);
                                            textLifeUpMsg.gameObject.SetActive(true);
                                        }
                                        bgBlackRenderer.enabled = false;
                                        bgColor = bgBlackRenderer.material.color;
                                        bgColor.a = 0f;
                                        bgBlackRenderer.material.color = bgColor;
                                    } else {
                                        currentHowToPlayState = -1;
                                    }
                                }
                            } 
                            else if (needResume) 
                            {
                                // A Resume press starts the button animation and moves to state 1,
                                // where the page is closed once the button is RELEASED.
                                buttonResume02Script.Init(0);
                                currentHowToPlayState = 1;
                            }
                            else if (needHowToPlayPause && (PlayerHandler.causeOfDeath == PlayerHandler.NONE)) 
                            {
                                // How-to page: freeze play, swap pause for Resume, hide the Life
                                // Up button, dim to half black and open the page.
                                gameInPause = true;
                                needHowToPlayPause = false;
                                currentHowToPlayState = 0;
                                buttonResume02Renderer.gameObject.SetActive(true);
                                buttonPauseRenderer.gameObject.SetActive(false);
                                buttonLifeUpInGameRenderer.gameObject.SetActive(false);
                                textLifeUpCount.gameObject.SetActive(false);
                                textLifeUpMsg.gameObject.SetActive(false);
                                bgBlackRenderer.enabled = true;
                                bgColor = bgBlackRenderer.material.color;
                                bgColor.a = 0.5f;
                                bgBlackRenderer.material.color = bgColor;
                                howToManagerScript.Init();
                            }
                            
                            // The score text is rewritten only when the score has changed since
                            // the last write, which avoids a new string every frame.
                            if (ScoreHandler.currentScore != ScoreHandler.lastScore) 
                            {
                                textPlayScore.text = ""+ScoreHandler.currentScore;
                                ScoreHandler.lastScore = ScoreHandler.currentScore;
                            }
                            
                            // Life Up is handled only while no how-to page is open.
                            if (currentHowToPlayState == -1) 
                            {
                                if (needLifeUpButton) 
                                {
                                    // A request shows the button when lives are left and starts
                                    // its window at 0; a window already running keeps its time, so
                                    // a repeated request does not extend it.
                                    needLifeUpButton = false;
                                    if (lifeCount > 0) 
                                    {
                                        buttonLifeUpInGameRenderer.gameObject.SetActive(true);
                                        textLifeUpCount.gameObject.SetActive(true);
                                        textLifeUpMsg.gameObject.SetActive(true);
                                        if (timer2 < 0f) {
                                            timer2 = 0f;
                                        }
                                        buttonLifeUpScript.Init(2, 3.2f);
                                    }
                                }
                                
                                // Example: shown at timer2 = 0, the button hides when timer2
                                // reaches 6, about six seconds of clamped time later.
                                if (timer2 >= 0f) {
                                    timer2 += dt;
                                }
                                // The button goes away on use, on timeout or on death; a press
                                // enables the player's life-up and spends and saves one life.
                                if (needItemLifeUp || (timer2 >= 6f) || (PlayerHandler.causeOfDeath != PlayerHandler.NONE)) 
                                {
                                    if (needItemLifeUp) {
                                        PlayerHandler.enableLifeUp = true;
                                        AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_SP_PRESSED);
                                    }
                                    if (needItemLifeUp && (lifeCount > 0)) {
                                        lifeCount -= 1;
                                        PlayerPrefs.SetInt("lifeCount", lifeCount);
                                    }
                                    buttonLifeUpInGameRenderer.gameObject.SetActive(false);
                                    textLifeUpCount.gameObject.SetActive(false);
                                    textLifeUpMsg.gameObject.SetActive(false);
                                }
                            }
                            
                            // Invincibility button: shown once per request, labelled with level +
                            // 1 seconds, so level 3 reads x 4 sec. Using it enables invincibility
                            // and clears any shots-left text; death hides it unused.
                            if (needInvincibilityButton && !showingInvincibilityButton) 
                            {
                                needInvincibilityButton = false;
                                showingInvincibilityButton = true;
                                buttonInvincibilityInGameRenderer.gameObject.SetActive(true);
                                textInvincibilityCount.gameObject.SetActive(true);
                                textInvincibilityCount.text = "x "+(invincibilityDurationLevel+1)+" sec";
                                buttonInvincibilityScript.Init(2, 3.2f);
                            }
                            else if (needItemInvincibility || (PlayerHandler.causeOfDeath != PlayerHandler.NONE)) 
                            {
                                if (needItemInvincibility) 
                                {	
                                    PlayerHandler.enableInvincibility = true;
                                    textShootLeftScript.Clear();
                                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_SP_PRESSED);
                                }
                                showingInvincibilityButton = false;
                                buttonInvincibilityInGameRenderer.gameObject.SetActive(false);
                                textInvincibilityCount.gameObject.SetActive(false);
                            }
                            else if (PlayerHandler.enableInvincibility && (textShootLeftScript.state != SimpleTextHandler.NONE)) {
                                textShootLeftScript.Clear();
                            }
                            
                            // The chainsaw button appears only while chainsaws are left, and its
                            // count text is refreshed each time.
                            if (needChainsawButton && !showingChainsawButton)
                            {
                                needChainsawButton = false;
                                if (chainsawCount > 0) {
                                    showingChainsawButton = true;
                                    textChainsawCount.text = "x "+chainsawCount;
                                    buttonChainsawInGameRenderer.gameObject.SetActive(true);
                                    textChainsawCount.gameObject.SetActive(true);
                                    buttonChainsawScript.Init(2, 3.2f);            
                                }
                            }
                            else if (needItemChainsaw || (PlayerHandler.causeOfDeath != PlayerHandler.NONE))
                            {
                                if (needItemChainsaw)
                                {            
                                    PlayerHandler.needChainsawSFX = true;
                                    PlayerHandler.chainsawEnabled = true;
                                    // A session gets the smaller of the count and
                                    // MAX_CHAINSAW_SHOTS: with 5 chainsaws and a larger cap it
                                    // gets 5. The shots-left text shows that number and fades in.
                                    if (chainsawCount >= PlayerHandler.MAX_CHAINSAW_SHOTS) {
                                        PlayerHandler.currentSessionShots = PlayerHandler.MAX_CHAINSAW_SHOTS;
                                    } else {
                                        PlayerHandler.currentSessionShots = chainsawCount;
                                    } 
                                    textShootLeft.text = "[ "+PlayerHandler.currentSessionShots+" ]";
                                    textShootLeftScript.Init(SimpleTextHandler.START_FADE_IN);                               
                                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_SP_PRESSED);
                                }
                                showingChainsawButton = false;                                
                                buttonChainsawInGameRenderer.gameObject.SetActive(false);
                                textChainsawCount.gameObject.SetActive(false);
                            }
                            
                            // The shotgun button follows the same rules as the chainsaw, with
                            // MAX_SHOTGUN_SHOTS as the session cap.
                            if (needShotgunButton && !showingShotgunButton)
                            {
                                needShotgunButton = false;
                                if (shotgunCount > 0) {
                                    showingShotgunButton = true;
                                    textShotgunCount.text = "x "+shotgunCount;
                                    buttonShotgunInGameRenderer.gameObject.SetActive(true);
                                    textShotgunCount.gameObject.SetActive(true);
                                    buttonShotgunScript.Init(2, 3.2f);            
                                }
                            }
                            else if (needItemShotgun || (PlayerHandler.causeOfDeath != PlayerHandler.NONE))
                            {
                                if (needItemShotgun)
                                {            
                                    PlayerHandler.shotgunEnabled = true;
                                    if (shotgunCount >= PlayerHandler.MAX_SHOTGUN_SHOTS) {
                                        PlayerHandler.currentSessionShots = PlayerHandler.MAX_SHOTGUN_SHOTS;
                                    } else {
                                        PlayerHandler.currentSessionShots = shotgunCount;
                                    }
                                    textShootLeft.text = "[ "+PlayerHandler.currentSessionShots+" ]";
                                    textShootLeftScript.Init(SimpleTextHandler.START_FADE_IN);
                                    AudioManager.PlaySoundFX(AudioManager.UI_BUTTON_SP_PRESSED);
                                }
                                showingShotgunButton = false;
                                buttonShotgunInGameRenderer.gameObject.SetActive(false);
                                textShotgunCount.gameObject.SetActive(false);
                            }
                            
                            // Zombie kill popup: the count text always fades in; the shots-left
                            // text only for needZombieScoreText, reading [0 left] when no shots
                            // remain. Both flags are cleared together.
                            if (needZombieScoreText || needZombieScoreNoShootText)
                            {
                                textZombieCount.text = "x "+ScoreHandler.enemiesKilledCount;
                                if (needZombieScoreText) {
                                    if (PlayerHandler.currentSessionShots > 0) {
                                        textShootLeft.text = "[ "+PlayerHandler.currentSessionShots+" ]";
                                    } else {
                                        textShootLeft.text = "[0 left]";
                                    }
                                }
                                textZombieMsgScript.Init(SimpleTextHandler.START_FADE_IN);
                                textZombieCountScript.Init(SimpleTextHandler.START_FADE_IN);
                                if (needZombieScoreText) {
                                    textShootLeftScript.Init(SimpleTextHandler.START_FADE_IN);
                                }
                                needZombieScoreText = false;
                                needZombieScoreNoShootText = false;
                            }
                            
                            // Play-time popup: the message and score fade in once per request.
                            if (needPlaytimeScoreText) {
                                needPlaytimeScoreText = false;
                                textPlaytimeMsgScript.Init(SimpleTextHandler.START_FADE_IN);
                                textPlaytimeScoreScript.Init(SimpleTextHandler.START_FADE_IN);
                            }
                        }
					}
                    
                    // Social gaming is updated every frame while the stage is in one of those
                    // three states.
                    SocialGaming.UpdateSocialGaming();
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                // PLAY/EXIT waits for the pause button to be RELEASED, then resets the how-to and
                // popup requests.
                if ((buttonPauseScript.state == ButtonStandardHandler.RELEASED)) 
				{
                    currentHowToPlayState = -1;
                    needHowToPlayPause = false;
                    needZombieScoreText = false;
                    needPlaytimeScoreText = false;
                    // Item buttons showing when the game pauses are turned back into requests, so
                    // PLAY/UPDATE re-shows them after the resume; on the way to game over all of
                    // them are dropped.
                    if ((loopNewState == PAUSE_STATE) && buttonLifeUpInGameRenderer.gameObject.activeSelf) {
                        needLifeUpButton = true;
                    } else {
                        needLifeUpButton = false;
                    }
                    
                    if ((loopNewState == PAUSE_STATE) && buttonInvincibilityInGameRenderer.gameObject.activeSelf) {
                        needInvincibilityButton = true;
                        showingInvincibilityButton = false;
                    } else {
                        needInvincibilityButton = false;
                        showingInvincibilityButton = false;
                    }
                    
                    if ((loopNewState == PAUSE_STATE) && buttonChainsawInGameRenderer.gameObject.activeSelf) {
                        needChainsawButton = true;
                        showingChainsawButton = false;
                    } else {
                        needChainsawButton = false;
                        showingChainsawButton = false;
                    }
                    
                    if ((loopNewState == PAUSE_STATE) && buttonShotgunInGameRenderer.gameObject.activeSelf) {
                        needShotgunButton = true;
                        showingShotgunButton = false;
                    } else {
                        needShotgunButton = false;
                        showingShotgunButton = false;
                    }
                    
                    // Game over clears any shots-left text.
                    if (loopNewState == GAMEOVER_STATE) {
                        textShootLeftScript.Clear();
                    }
                    
					// Screen sleep returns to the system setting and the banner is shown on the
					// pause and game-over screens.
					if ((devicePlatform == PLATFORM_IOS) || (devicePlatform == PLATFORM_ANDROID)) {
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
					}
                    if (!adsRemoved) {
                        StartCoroutine(ShowBannerAd(true, 0f));
                    }
                    // Only PAUSE and GAMEOVER are targets from this screen.
                    if (loopNewState == PAUSE_STATE) {
					    loopMainState = PAUSE_STATE;
                    } else if (loopNewState == GAMEOVER_STATE) {
					    loopMainState = GAMEOVER_STATE;
                    }
					loopSubState = ENTER_STATE;
					loopPrevState = PLAY_STATE;
					loopNewState = NONE;
                }
            }
        } 
        //=================================================
        //  PAUSE
        //=================================================
        else if (loopMainState == PAUSE_STATE)
        {
            if (loopSubState == ENTER_STATE)
            {
                // PAUSE/ENTER: show the pause controls, dim the game to half black and fade in the
                // pause text.
                ActivateUI();
                
                bgBlackRenderer.enabled = true;
                bgColor = bgBlackRenderer.material.color;
                bgColor.a = 0.5f;
                bgBlackRenderer.material.color = bgColor;
                textPauseScript.Init(SimpleTextHandler.START_FADE_IN);
                            
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // When the text fade ends, the text is cleared and the pause sound plays; after
                // that the text jitters in place.
                if (textPauseScript.state == SimpleTextHandler.DONE) 
				{
                    textPauseScript.Clear();
                    AudioManager.PlaySoundFX(AudioManager.UI_PAUSE);
                } 
                else if (textPauseScript.state == NONE) 
				{
                    shakeOffset = Random.insideUnitCircle * 0.0025f;
                    posOffset = textPause.transform.localPosition;
                    posOffset.z = defaultText03Pos.z + shakeOffset.x;
                    textPause.transform.localPosition = posOffset;
                    posOffset.y = defaultText03Pos.y + shakeOffset.y;
                    textPause.transform.localPosition = posOffset;
                }
                
                // Resume (or Escape) and Menu both need the transition and the text to be idle.
                // Resume fades the text out; Menu clears the stage right away with Clear(true).
                if ((needResume || Input.GetKeyDown(KeyCode.Escape)) 
					&& (pauseScreenTransitionScript.state == ScreenTransition.NONE) 
					&& (textPauseScript.state == SimpleTextHandler.NONE))
				{
                    buttonResume01Script.Init(0);
                    textPauseScript.Init(SimpleTextHandler.START_FADE_OUT);
                    
                    loopSubState = EXIT_STATE;
                    loopNewState = PLAY_STATE;
                }
                else if (needMainMenu && (pauseScreenTransitionScript.state == ScreenTransition.NONE) 
						 && (textPauseScript.state == SimpleTextHandler.NONE))
                {
                    buttonMenu01Script.Init(0);
                    stageScript.Clear(true);
                    loopSubState = EXIT_STATE;
                    loopNewState = MAIN_STATE;
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                // Resume completes on release: the overlay is removed, the scene cleaned and
                // memory freed, and PLAY/ENTER with prev PAUSE resumes the music.
                if ((loopNewState == PLAY_STATE) && (buttonResume01Script.state == ButtonStandardHandler.RELEASED) 
					&& (pauseScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    gameInPause = false;
                    needGamePauseState = false;
                    bgBlackRenderer.enabled = false;
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a = 0f;
                    bgBlackRenderer.material.color = bgColor;
                    stageScript.CleanUpScene();
                    CleanUp();
                    loopMainState = PLAY_STATE;
                    loopSubState = ENTER_STATE;
                    loopPrevState = PAUSE_STATE;
                    loopNewState = NONE;
                } 
                else if ((loopNewState == MAIN_STATE) && (buttonMenu01Script.state == ButtonStandardHandler.RELEASED) 
					&& (pauseScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    // First frame of the fade to the menu: the loading text is inactive until now,
                    // so its active state marks this frame; the pause controls are hidden behind
                    // it.
                    if (!textLoading.gameObject.activeSelf) {
                        textLoading.gameObject.SetActive(true);
                        textLoading.renderer.enabled = true;
                        buttonMenu01Renderer.gameObject.SetActive(false);
                        buttonResume01Renderer.gameObject.SetActive(false);
                        textPause.gameObject.SetActive(false);
				    }
                    
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a += dt * 1f;
                    bgBlackRenderer.material.color = bgColor;
                    // Once black, pending item requests and pause flags are cleared, the stage is
                    // finally cleared, in-game assets are swapped for menu ones, and MAIN/ENTER
                    // sees the overlay at exactly 1.
                    if (bgBlackRenderer.material.color.a >= 1f) 
					{
                        needLifeUpButton = false;
                        needInvincibilityButton = false;
                        needChainsawButton = false;
                        needShotgunButton = false;
                        gameInPause = false;
                        needGamePauseState = false;
                        bgColor = bgBlackRenderer.material.color;
                        bgColor.a = 1f;
                        bgBlackRenderer.material.color = bgColor;
                        stageScript.ClearFinal();
                        UnloadInGameAssets();
                        CleanUp();
                        LoadMenuAssets();
                        loopMainState = MAIN_STATE;
                        loopSubState = ENTER_STATE;
                        loopPrevState = PAUSE_STATE;
                        loopNewState = NONE;
                    }
                }
            }
        } 
        //=================================================
        //  GAMEOVER
        //=================================================
        else if (loopMainState == GAMEOVER_STATE)
        {
            if (loopSubState == ENTER_STATE)
            {
                // GAMEOVER/ENTER: flush combo stats, fill the result texts, dim to half black and
                // fade in the title.
                ActivateUI();
                
                ScoreHandler.FlushComboStats();
                textStatBonusPlaytime.text = "Distance : "+StageHandler.distTraveled+"m";
                textStatEnemiesKilled.text = "Zombies : "+ScoreHandler.enemiesKilledCount+" x 25 pts";
                textStatStarsPicked.text = ": "+ScoreHandler.starsPickedCount+" x 50 coins";
                textStatCoinsCollected.text = ": +"+ScoreHandler.coinsCollectedCount+" coins";
                textStatTotalScore.text = "Total Score : "+ScoreHandler.currentScore+" pts";
                
                bgBlackRenderer.enabled = true;
                bgColor = bgBlackRenderer.material.color;
                bgColor.a = 0.5f;
                bgBlackRenderer.material.color = bgColor;
                textGameOverScript.Init(SimpleTextHandler.START_FADE_IN);
                
                loopSubState = UPDATE_STATE;
            }
            else if (loopSubState == UPDATE_STATE)
            {
                // When the title fade ends, memory is cleaned, stage data saved and the text
                // cleared; after that the title jitters in place.
                if (textGameOverScript.state == SimpleTextHandler.DONE) 
				{
                    CleanUp();
                    stageScript.SaveData();
                    textGameOverScript.Clear();
                } 
                else if (textGameOverScript.state == NONE) 
				{
                    shakeOffset = Random.insideUnitCircle * 0.0025f;
                    posOffset = textGameOver.transform.localPosition;
                    posOffset.z = defaultText02Pos.z + shakeOffset.x;
                    textGameOver.transform.localPosition = posOffset;
                    posOffset.y = defaultText02Pos.y + shakeOffset.y;
                    textGameOver.transform.localPosition = posOffset;
                }
                
                // Retry or Escape clears the stage with Clear(false), Menu with Clear(true); both
                // wait for the title fade and the transition to finish.
                if ((needGameOverRetry || Input.GetKeyDown(KeyCode.Escape)) 
					&& (gameoverScreenTransitionScript.state == ScreenTransition.NONE) 
                    && (textGameOverScript.state == SimpleTextHandler.NONE))
                {
                    buttonRetryScript.Init(0);
                    stageScript.Clear(false);
                    loopSubState = EXIT_STATE;
                    loopNewState = PLAY_STATE;
                }
                else if (needMainMenu && (gameoverScreenTransitionScript.state == ScreenTransition.NONE) 
                                 && (textGameOverScript.state == SimpleTextHandler.NONE))
                {
                    buttonMenu02Script.Init(0);
                    stageScript.Clear(true);
                    loopSubState = EXIT_STATE;
                    loopNewState = MAIN_STATE;
                }
            }
            else if (loopSubState == EXIT_STATE)
            {
                if ((loopNewState == PLAY_STATE) && (buttonRetryScript.state == ButtonStandardHandler.RELEASED) 
					&& (gameoverScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    // Retry on release: the loading text marks the first frame and the results are
                    // hidden behind it. Once black, an interstitial is shown if allowed,
                    // ClearFinal runs, and PLAY/ENTER starts with prev GAMEOVER; which of its
                    // branches runs depends on the stage state ClearFinal leaves.
                    if (!textLoading.gameObject.activeSelf) {
                        textLoading.gameObject.SetActive(true);
                        textLoading.renderer.enabled = true;
                        eGameOverFrame01Renderer.gameObject.SetActive(false);
                        eGameOverFrame02Renderer.gameObject.SetActive(false);
                        eGameOverFrame03Renderer.gameObject.SetActive(false);
                        eGameOverFrame04Renderer.gameObject.SetActive(false);
                        eGameOverFrame05Renderer.gameObject.SetActive(false);
                        buttonMenu02Renderer.gameObject.SetActive(false);
                        buttonRetryRenderer.gameObject.SetActive(false);
                        textGameOver.gameObject.SetActive(false);
                        textStatBonusPlaytime.gameObject.SetActive(false);
                        textStatEnemiesKilled.gameObject.SetActive(false);
                        textStatStarsPicked.gameObject.SetActive(false);
                        textStatCoinsCollected.gameObject.SetActive(false);
                        textStatTotalScore.gameObject.SetActive(false);
				    }
                    
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a += dt * 1f;
                    bgBlackRenderer.material.color = bgColor;
                    if (bgBlackRenderer.material.color.a >= 1f) 
					{
                        if (!adsRemoved) {
                            ShowAnInterstitialAd();
                        }
                        gameInPause = false;
                        needGameOverState = false;
                        bgColor = bgBlackRenderer.material.color;
                        bgColor.a = 1f;
                        bgBlackRenderer.material.color = bgColor;
                        stageScript.ClearFinal();
                        CleanUp();
                        loopMainState = PLAY_STATE;
                        loopSubState = ENTER_STATE;
                        loopPrevState = GAMEOVER_STATE;
                        loopNewState = NONE;
                    }
                }
                else if ((loopNewState == MAIN_STATE) && (buttonMenu02Script.state == ButtonStandardHandler.RELEASED)
					&& (gameoverScreenTransitionScript.state == ScreenTransition.NONE))
				{
                    // Menu path: same fade and interstitial, then in-game assets are swapped for
                    // menu ones before MAIN/ENTER.
                    if (!textLoading.gameObject.activeSelf) {
                        textLoading.gameObject.SetActive(true);
                        textLoading.renderer.enabled = true;
                        eGameOverFrame01Renderer.gameObject.SetActive(false);
                        eGameOverFrame02Renderer.gameObject.SetActive(false);
                        eGameOverFrame03Renderer.gameObject.SetActive(false);
                        eGameOverFrame04Renderer.gameObject.SetActive(false);
                        eGameOverFrame05Renderer.gameObject.SetActive(false);
                        buttonMenu02Renderer.gameObject.SetActive(false);
                        buttonRetryRenderer.gameObject.SetActive(false);
                        textGameOver.gameObject.SetActive(false);
                        textStatBonusPlaytime.gameObject.SetActive(false);
                        textStatEnemiesKilled.gameObject.SetActive(false);
                        textStatStarsPicked.gameObject.SetActive(false);
                        textStatCoinsCollected.gameObject.SetActive(false);
                        textStatTotalScore.gameObject.SetActive(false);
				    }
                    
                    bgColor = bgBlackRenderer.material.color;
                    bgColor.a += dt * 1f;
                    bgBlackRenderer.material.color = bgColor;
                    if (bgBlackRenderer.material.color.a >= 1f) 
					{
                        if (!adsRemoved) {
                            ShowAnInterstitialAd();
                        }
                        gameInPause = false;
                        needGameOverState = false;
                        bgColor = bgBlackRenderer.material.color;
                        bgColor.a = 1f;
                        bgBlackRenderer.material.color = bgColor;
                        stageScript.ClearFinal();
                        UnloadInGameAssets();
                        CleanUp();
                        LoadMenuAssets();
                        loopMainState = MAIN_STATE;
                        loopSubState = ENTER_STATE;
                        loopPrevState = GAMEOVER_STATE;
                        loopNewState = NONE;
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Unity calls this when the app is backgrounded or brought back.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		// Backgrounding during active play sets the pause request unless a pause, game over or
		// freeze is already under way; Update turns it into the pause screen on the next frame
		// that allows it.
		if ((loopMainState == PLAY_STATE) 
			&& (loopSubState == UPDATE_STATE))
		{
			if (pause 
				&& !needGameOverState 
				&& !needGamePauseState 
				&& !gameInPause) {
				needGamePauseState = true;
			} 
		}
	}
	
	public void OnApplicationQuit() 
	{
		if (devicePlatform == PLATFORM_ANDROID) {
		} else if (devicePlatform == PLATFORM_IOS) {
		}
		
		// Unload remaining assets
        eCoinsRendererList[0].sharedMaterial.mainTexture = null;
        // Together with the coin icon line above, clears the textures set on the three shared
        // materials as the app quits.
        eItem01LevelsRendererList[0].sharedMaterial.mainTexture = null;
	    buttonMusicOffRenderer.sharedMaterial.mainTexture = null;
	}
	
    /// <summary>
    /// Releases social gaming assets, then frees unused assets and collects garbage.
    /// </summary>
    void UnloadUnusedGameAssets()
    {
        if (devicePlatform == PLATFORM_ANDROID) {
        } else if (devicePlatform == PLATFORM_IOS) {
        }
        
        SocialGaming.UnloadUnusedGameAssets();
        CleanUp();
    }
    
    /// <summary>
    /// Frees assets no longer referenced and forces a garbage collection. The screen switches call
    /// it right after nulling textures or destroying objects, so those resources can be released.
    /// </summary>
    public static void CleanUp()
    {
        // Remove all unused "Loaders"
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
	
	void LoadMenuAssets()
	{
	    //=================================================
        // Splash Menu
	    //=================================================
		Texture2D blogoTexture = null;
		Texture2D bnameTexture = null;
		Texture2D bframegpTexture = null;
        // Splash textures are loaded only while still in SPLASH, and the sign-in frame texture
        // only on Android and desktop.
        if (loopMainState == SPLASH_STATE) 
	    {
		    // Load SPLASH menu textures
		    blogoTexture = (Texture2D)Resources.Load("Textures/UserInterface/cyrolin_logo");
		    bnameTexture = (Texture2D)Resources.Load("Textures/UserInterface/cyrolin_name");
			
			if ((devicePlatform == PLATFORM_ANDROID) || (devicePlatform == PLATFORM_DESKTOP)) {
				bframegpTexture = (Texture2D)Resources.Load("Textures/UserInterface/frame_g+");
			}
	    }
		
	    //=================================================
        // Main Menu
	    //=================================================
	    Texture2D eGameTitleTexture = (Texture2D)Resources.Load("Textures/UserInterface/Game_Title");
	    Texture2D eGameTitleFXTexture = (Texture2D)Resources.Load("Textures/InGame_Elements/FX/FxDir");
	    Texture2D bgMainBGTexture = (Texture2D)Resources.Load("Textures/UserInterface/Game_Splash");
	    
	    Texture2D bGPlusTexture = null;
	    // The sign-in image is the social button's first texture; MAIN/ENTER swaps to the
	    // controller image after sign-in. iOS loads a separate image instead.
	    if ((devicePlatform == PLATFORM_ANDROID) || (devicePlatform == PLATFORM_DESKTOP)) 
	    {
            gplayControllerTex = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_SG_PlayGames");
            gplaySignInTex = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_SG_G+");   
            bGPlusTexture = gplaySignInTex;
	    }
	    else if (devicePlatform == PLATFORM_IOS) 
	    {
            bGPlusTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_SG_GameCenter");
	    }
	    
	    Texture2D eMoreGamesTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_MoreGames");
	    Texture2D bOptionsTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Options");
	    
	    Texture2D bQuitTexture = null;
	    // The Quit texture is loaded only where the Quit button is shown; elsewhere the button
	    // gets null.
	    if ((devicePlatform == PLATFORM_ANDROID) || (devicePlatform == PLATFORM_DESKTOP)) {
	        bQuitTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Quit");
	    }
	    
	    Texture2D bRemoveAdsTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIMedButtons_RemoveAds");
	    Texture2D bBuyCoinsTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIMedButtons_Buy");
	    Texture2D bBackTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Back");
	    Texture2D bClearTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Clear");
        Texture2D bMenuMusicTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Music");
        Texture2D bMenuSoundFXTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Sound");
        Texture2D bHowToTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Tutorial");
        Texture2D bMenuOffTexture = (Texture2D)Resources.Load("Textures/UserInterface/button_off_256");
	    Texture2D bRunTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIWideButton_Run");
	    Texture2D bShopTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIWideButton_Shop");
	    Texture2D bChartbVideoTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIWideButton_Watchvideo");
	    Texture2D bNeutralItemTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIWideButton_Neutral");
		
		if (loopMainState == SPLASH_STATE) {
		    eCBGLogoRenderer.material.mainTexture = blogoTexture;
		    eCBGNameRenderer.material.mainTexture = bnameTexture;
			if ((devicePlatform == PLATFORM_ANDROID) || (devicePlatform == PLATFORM_DESKTOP)) {
				buttonGPlusCloseCollider.transform.parent.renderer.material.mainTexture = bframegpTexture;
			}
		}
		eGameTitleRenderer.material.mainTexture = eGameTitleTexture;
		gameTitleParticleFX.renderer.material.mainTexture = eGameTitleFXTexture;
		// Five coin colours indexed by coins level minus one; UpdateShopUI picks from them.
		coinsTexList[0] = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyYellow");
		coinsTexList[1] = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyRed");
		coinsTexList[2] = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyGreen");
		coinsTexList[3] = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyBlue");
		coinsTexList[4] = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyPurple");
		eCoin01Renderer.material.mainTexture = coinsTexList[0];
		eCoin02Renderer.material.mainTexture = coinsTexList[0];
		eCoin03Renderer.material.mainTexture = coinsTexList[0];
		eCoinsRendererList[0].sharedMaterial.mainTexture = coinsTexList[0];
		eItemsRendererList[0].material.mainTexture = coinsTexList[0];
		eItemsRendererList[1].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Star");
		eItemsRendererList[2].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Magnet");
		eItemsRendererList[3].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Skate");
		eItemsRendererList[4].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Chainsaw");
		eItemsRendererList[5].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Shotgun");
		eItemsRendererList[6].material.mainTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Helmet");
        // The level pips read from the shared material of pip 0, so this one assignment textures
        // every pip sharing it.
        eItem01LevelsRendererList[0].sharedMaterial.mainTexture = (Texture2D)Resources.Load("Textures/InGame_Elements/FX/particle_explode_64");
		bgStaticRenderer.material.mainTexture = bgMainBGTexture;
		buttonMoreGamesRenderer.material.mainTexture = eMoreGamesTexture;
        buttonSocialGamingRenderer.material.mainTexture = bGPlusTexture;
        buttonCreditsRenderer.material.mainTexture = bOptionsTexture;
		buttonQuitRenderer.material.mainTexture = bQuitTexture;
        buttonRemoveAdsRenderer.material.mainTexture = bRemoveAdsTexture;
        buttonBuyCoinsRenderer.material.mainTexture = bBuyCoinsTexture;
        buttonBack01Renderer.material.mainTexture = bBackTexture;
        buttonBack02Renderer.material.mainTexture = bBackTexture;
        buttonBack03Renderer.material.mainTexture = bBackTexture;
        buttonBack04Renderer.material.mainTexture = bBackTexture;
        buttonClearDataRenderer.material.mainTexture = bClearTexture;
        buttonMusicOnRenderer.material.mainTexture = bMenuMusicTexture;
        buttonSoundOnRenderer.material.mainTexture = bMenuSoundFXTexture;
        buttonHowToOnRenderer.material.mainTexture = bHowToTexture;
        // The off overlays share one material, set here once.
        buttonMusicOffRenderer.sharedMaterial.mainTexture = bMenuOffTexture;
        buttonRunRenderer.material.mainTexture = bRunTexture;
        buttonShopRenderer.material.mainTexture = bShopTexture;
        buttonFreeCoinsRenderer.material.mainTexture = bChartbVideoTexture;
        buttonItemPurchase01Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase02Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase03Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase04Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase05Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase06Renderer.material.mainTexture = bNeutralItemTexture;
        buttonItemPurchase07Renderer.material.mainTexture = bNeutralItemTexture;
		buttonCoinsPurchase01Renderer.material.mainTexture = bNeutralItemTexture;
		buttonCoinsPurchase02Renderer.material.mainTexture = bNeutralItemTexture;
		buttonCoinsPurchase03Renderer.material.mainTexture = bNeutralItemTexture;
		buttonCoinsPurchase04Renderer.material.mainTexture = bNeutralItemTexture;
		buttonCoinsPurchase05Renderer.material.mainTexture = bNeutralItemTexture;
	    
	    //=================================================
        // Audio Assets
	    //=================================================
	    AudioManager.LoadMenuAssets();
	}
	
	/// <summary>
	/// Loads the HUD, item and game-over textures when a run starts, then the in-game audio and
	/// how-to assets.
	/// </summary>
	void LoadInGameAssets()
	{
	    //=================================================
        // In-Game Assets
	    //=================================================
	    Texture2D eCoinTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_MoneyYellow");
	    Texture2D eStarTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Star");
	    Texture2D bItemLifeTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Helmet");
	    Texture2D bItemInvincibTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Skate");
	    Texture2D bItemChainsawTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Chainsaw");
	    Texture2D bItemShotgunTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIIcons_Shotgun");
	    Texture2D eNeutralItemTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIWideButton_Neutral");
	    Texture2D bMenuBackTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Menu");
	    Texture2D bMenuResumeTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Resume");
	    Texture2D bMenuRetryTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Retry");
	    Texture2D bMenuPauseTexture = (Texture2D)Resources.Load("Textures/UserInterface/UIButtons_Pause");
	    
	    eCoinInGameRenderer.material.mainTexture = eCoinTexture;
	    eGameOverFrame01Renderer.material.mainTexture = eNeutralItemTexture;
	    eGameOverFrame02Renderer.material.mainTexture = eNeutralItemTexture;
	    eGameOverFrame03Renderer.material.mainTexture = eNeutralItemTexture;
	    eGameOverFrame04Renderer.material.mainTexture = eNeutralItemTexture;
	    eGameOverFrame05Renderer.material.mainTexture = eNeutralItemTexture;
	    eGameOverCoinRenderer.material.mainTexture = eCoinTexture;
	    eGameOverStarRenderer.material.mainTexture = eStarTexture;
		buttonMenu01Renderer.material.mainTexture = bMenuBackTexture;
	    buttonMenu02Renderer.material.mainTexture = bMenuBackTexture;
		buttonResume01Renderer.material.mainTexture = bMenuResumeTexture;
		buttonResume02Renderer.material.mainTexture = bMenuResumeTexture;
	    buttonRetryRenderer.material.mainTexture = bMenuRetryTexture;
	    buttonPauseRenderer.material.mainTexture = bMenuPauseTexture;
	    buttonLifeUpInGameRenderer.material.mainTexture = bItemLifeTexture;
	    buttonInvincibilityInGameRenderer.material.mainTexture = bItemInvincibTexture;
	    buttonChainsawInGameRenderer.material.mainTexture = bItemChainsawTexture;
	    buttonShotgunInGameRenderer.material.mainTexture = bItemShotgunTexture;
        
	    //=================================================
        // Load "Spawnables"
	    //=================================================
	    AudioManager.LoadInGameAssets();
	    howToManagerScript.LoadInGameAssets();
	}
	
	/// <summary>
	/// Nulls every menu texture and drops the cached texture references so CleanUp can release
	/// them. The splash logo may be destroyed already, which Unity's overloaded null comparison
	/// reports as null.
	/// </summary>
	void UnloadMenuAssets()
	{
        if (eCBGLogoRenderer != null) {
		    eCBGLogoRenderer.material.mainTexture = null;
		    eCBGNameRenderer.material.mainTexture = null;
			buttonGPlusCloseCollider.transform.parent.renderer.material.mainTexture = null;
        }
		eGameTitleRenderer.material.mainTexture = null;
		eCoin01Renderer.material.mainTexture = null;
		eCoin02Renderer.material.mainTexture = null;
		eCoin03Renderer.material.mainTexture = null;
		eCoinsRendererList[0].sharedMaterial.mainTexture = null;
		for (int i = 0; i < coinsTexList.Length; i++) {
			coinsTexList[i] = null;
		}
		for (int i = 0; i < eItemsRendererList.Length; i++) {
			eItemsRendererList[i].material.mainTexture = null;
		}
        eItem01LevelsRendererList[0].sharedMaterial.mainTexture = null;
        bgStaticRenderer.material.mainTexture = null;
        buttonMoreGamesRenderer.material.mainTexture = null;
        buttonSocialGamingRenderer.material.mainTexture = null;
        buttonCreditsRenderer.material.mainTexture = null;
		buttonQuitRenderer.material.mainTexture = null;
        buttonRemoveAdsRenderer.material.mainTexture = null;
        buttonBuyCoinsRenderer.material.mainTexture = null;
        buttonBack01Renderer.material.mainTexture = null;
        buttonBack02Renderer.material.mainTexture = null;
        buttonBack03Renderer.material.mainTexture = null;
        buttonBack04Renderer.material.mainTexture = null;
        buttonClearDataRenderer.material.mainTexture = null;
        buttonMusicOnRenderer.material.mainTexture = null;
        buttonSoundOnRenderer.material.mainTexture = null;
        buttonHowToOnRenderer.material.mainTexture = null;
        buttonMusicOffRenderer.sharedMaterial.mainTexture = null;
        buttonRunRenderer.material.mainTexture = null;
        buttonShopRenderer.material.mainTexture = null;
        buttonFreeCoinsRenderer.material.mainTexture = null;
        buttonItemPurchase01Renderer.material.mainTexture = null;
        buttonItemPurchase02Renderer.material.mainTexture = null;
        buttonItemPurchase03Renderer.material.mainTexture = null;
        buttonItemPurchase04Renderer.material.mainTexture = null;
        buttonItemPurchase05Renderer.material.mainTexture = null;
        buttonItemPurchase06Renderer.material.mainTexture = null;
        buttonItemPurchase07Renderer.material.mainTexture = null;
		buttonCoinsPurchase01Renderer.material.mainTexture = null;
		buttonCoinsPurchase02Renderer.material.mainTexture = null;
		buttonCoinsPurchase03Renderer.material.mainTexture = null;
		buttonCoinsPurchase04Renderer.material.mainTexture = null;
		buttonCoinsPurchase05Renderer.material.mainTexture = null;
		gplayControllerTex = null;
		gplaySignInTex = null;
        
        AudioManager.UnloadMenuAssets();
	}
	
    /// <summary>
    /// Mirror of LoadInGameAssets, run before returning to the menu.
    /// </summary>
    void UnloadInGameAssets()
	{
        eCoinInGameRenderer.material.mainTexture = null;
        eGameOverFrame01Renderer.material.mainTexture = null;
        eGameOverFrame02Renderer.material.mainTexture = null;
        eGameOverFrame03Renderer.material.mainTexture = null;
        eGameOverFrame04Renderer.material.mainTexture = null;
        eGameOverFrame05Renderer.material.mainTexture = null;
        eGameOverCoinRenderer.material.mainTexture = null;
        eGameOverStarRenderer.material.mainTexture = null;
		buttonMenu01Renderer.material.mainTexture = null;
		buttonMenu02Renderer.material.mainTexture = null;
		buttonResume01Renderer.material.mainTexture = null;
		buttonResume02Renderer.material.mainTexture = null;
		buttonRetryRenderer.material.mainTexture = null;
		buttonPauseRenderer.material.mainTexture = null;
        buttonLifeUpInGameRenderer.material.mainTexture = null;
        buttonInvincibilityInGameRenderer.material.mainTexture = null;
        buttonChainsawInGameRenderer.material.mainTexture = null;
        buttonShotgunInGameRenderer.material.mainTexture = null;   
        
	    AudioManager.UnloadInGameAssets();
	    howToManagerScript.UnloadInGameAssets();
	}
	
	/// <summary>
	/// Writes the balance to all three coin texts and records it, so UpdateCoinsEarned treats it as
	/// already shown.
	/// </summary>
	void UpdateStagesUI()
	{
        textCoinsAvailable01.text = ""+availableCoins;
        textCoinsAvailable02.text = ""+availableCoins;
        textCoinsAvailable03.text = ""+availableCoins;
		lastAvailableCoins = availableCoins;
	}
	
	/// <summary>
	/// Refreshes prices (cost times level, or max), level pips, the coin icon colour and consumable
	/// counts; called on entering the item shop and after each purchase.
	/// </summary>
	void UpdateShopUI()
	{
		int i = 0;
		if (coinsLevel < MAX_POW_LEVEL) {
			textItem01Cost.text = ""+(COINS_LVL_UP_COST*coinsLevel);
		} else {
			textItem01Cost.text = "max";
		}
		// Pip i is lit when i + 1 is below the level: level 3 lights pips 0 and 1.
		for (i = 0; i < eItem01LevelsRendererList.Length; i++) {
		    if ((i+1) < coinsLevel) {
				eItem01LevelsRendererList[i].enabled = true;
			} else {
				eItem01LevelsRendererList[i].enabled = false;
			}
		}
		
		if (starsFrequencyLevel < MAX_POW_LEVEL) {
			textItem02Cost.text = ""+(STARS_FREQ_UP_COST*starsFrequencyLevel);
		}  else {
			textItem02Cost.text = "max";
		}
		for (i = 0; i < eItem02LevelsRendererList.Length; i++) {
		    if ((i+1) < starsFrequencyLevel) {
				eItem02LevelsRendererList[i].enabled = true;
			} else {
				eItem02LevelsRendererList[i].enabled = false;
			}
		}
		
		if (magnetDurationLevel < MAX_POW_LEVEL) {
			textItem03Cost.text = ""+(MAGNET_DURATION_UP_COST*magnetDurationLevel);
		}  else {
			textItem03Cost.text = "max";
		}
		for (i = 0; i < eItem03LevelsRendererList.Length; i++) {
		    if ((i+1) < magnetDurationLevel) {
				eItem03LevelsRendererList[i].enabled = true;
			} else {
				eItem03LevelsRendererList[i].enabled = false;
			}
		}
		
		if (invincibilityDurationLevel < MAX_POW_LEVEL) {
			textItem04Cost.text = ""+(INVINCIBILITY_DURATION_UP_COST*invincibilityDurationLevel);
		}  else {
			textItem04Cost.text = "max";
		}
		for (i = 0; i < eItem04LevelsRendererList.Length; i++) {
		    if ((i+1) < invincibilityDurationLevel) {
				eItem04LevelsRendererList[i].enabled = true;
			} else {
				eItem04LevelsRendererList[i].enabled = false;
			}
		}
		
		// Levels 1 to 4 pick coin colours 0 to 3; level 5 and above share colour 4.
		if (coinsLevel == 1) {
			eItemsRendererList[0].material.mainTexture = coinsTexList[0];
		} else if (coinsLevel == 2) {
			eItemsRendererList[0].material.mainTexture = coinsTexList[1];
		} else if (coinsLevel == 3) {
			eItemsRendererList[0].material.mainTexture = coinsTexList[2];
		} else if (coinsLevel == 4) {
			eItemsRendererList[0].material.mainTexture = coinsTexList[3];
		} else if (coinsLevel >= 5) {
			eItemsRendererList[0].material.mainTexture = coinsTexList[4];
		}
		textShopChainsawCount.text = "["+chainsawCount+"]";
		textShopShotgunCount.text = "["+shotgunCount+"]";
		textShopLifeUpCount.text = "["+lifeCount+"]";
		// The MAX labels match the purchase caps checked in Update.
		if (chainsawCount >= 99) {
			textShopChainsawCost.text = "MAX";
		} else {
			textShopChainsawCost.text = ""+CHAINSAW_UP_COST;
		}
		if (shotgunCount >= 99) {
			textShopShotgunCost.text = "MAX";
		} else {
			textShopShotgunCost.text = ""+SHOTGUN_UP_COST;
		}
		if (lifeCount >= 9) {
			textShopLifeUpCost.text = "MAX";
		} else {
			textShopLifeUpCost.text = ""+LIFE_UP_COST;
		}
	}
    
	private void SyncCloudData()
	{
        if (devicePlatform == PLATFORM_ANDROID) {
        } else if (devicePlatform == PLATFORM_IOS) {
        }
	}
	
	/// <summary>
	/// Polled every frame on the stage and shop screens. An increase, say from 1000 to 1500, shows
	/// You earned 500 Coins!! on Android; any change, spending included, rewrites the three texts
	/// and becomes the new last value.
	/// </summary>
	void UpdateCoinsEarned()
	{
		if (availableCoins != lastAvailableCoins) 
		{
			if (availableCoins > lastAvailableCoins) {
				if (devicePlatform == PLATFORM_ANDROID) {
					EtceteraAndroid.showAlert("New Reward:", "You earned "+(availableCoins-lastAvailableCoins)+" Coins!!", "Ok"); 
				} else if (devicePlatform == PLATFORM_IOS) {
				}
			} 
			textCoinsAvailable01.text = ""+availableCoins;
			textCoinsAvailable02.text = ""+availableCoins;
			textCoinsAvailable03.text = ""+availableCoins;
			lastAvailableCoins = availableCoins;
		}
	}
	
	/// <summary>
	/// Shows the objects of loopMainState and hides those of loopPrevState; each ENTER calls it
	/// after both are set.
	/// </summary>
	void ActivateUI()
	{
		// On SPLASH the logos are active with renderers off, the first-frame marker for the splash
		// block.
		if (loopMainState == SPLASH_STATE) {
		    eCBGLogoRenderer.gameObject.SetActive(true);
		    eCBGNameRenderer.gameObject.SetActive(true);
            bgBlackRenderer.gameObject.SetActive(true);
            eCBGLogoRenderer.enabled = false;
            eCBGNameRenderer.enabled = false;
		} else if (loopMainState == MAIN_STATE) {
		    eGameTitleRenderer.gameObject.SetActive(true);
            bgStaticRenderer.gameObject.SetActive(true);
		    buttonStartRenderer.gameObject.SetActive(true);
		    buttonMoreGamesRenderer.gameObject.SetActive(true);
		    buttonSocialGamingRenderer.gameObject.SetActive(true);
		    buttonCreditsRenderer.gameObject.SetActive(true);
		    // The Quit button is shown only on Android and desktop.
		    if ((devicePlatform == PLATFORM_ANDROID) 
		        || (devicePlatform == PLATFORM_DESKTOP)) {
		        buttonQuitRenderer.gameObject.SetActive(true);
		    } else {
			    buttonQuitRenderer.gameObject.SetActive(false);
			}
		} else if (loopMainState == CREDITS_STATE) {
		    buttonClearDataRenderer.gameObject.SetActive(true);
		    buttonHowToOnRenderer.gameObject.SetActive(true);
		    buttonMusicOnRenderer.gameObject.SetActive(true);
		    buttonSoundOnRenderer.gameObject.SetActive(true);
		    buttonBack01Renderer.gameObject.SetActive(true);
		    textGameVersion.gameObject.SetActive(true);
		    textSpecialThanks.gameObject.SetActive(true);
		    textThankYou_1.gameObject.SetActive(true);
		    textThankYou_2.gameObject.SetActive(true);
		    textThankYou_3.gameObject.SetActive(true);
		    // Off overlays follow the saved settings.
		    if (enableHowToPlay == 1) {
		        buttonHowToOffRenderer.gameObject.SetActive(false);
			} else {
			    buttonHowToOffRenderer.gameObject.SetActive(true);
			}
			
		    if (enableMusic == 1) {
		        buttonMusicOffRenderer.gameObject.SetActive(false);
			} else {
			    buttonMusicOffRenderer.gameObject.SetActive(true);
			}
			
		    if (enableSound == 1) {
		        buttonSoundOffRenderer.gameObject.SetActive(false);
			} else {
			    buttonSoundOffRenderer.gameObject.SetActive(true);
			}
		} else if (loopMainState == STAGE_STATE) {
		    eCoin01Renderer.gameObject.SetActive(true);
		    buttonRunRenderer.gameObject.SetActive(true);
		    buttonShopRenderer.gameObject.SetActive(true);
            buttonFreeCoinsRenderer.gameObject.SetActive(true);
		    buttonBack02Renderer.gameObject.SetActive(true);
		    // The Remove Ads button is shown only while ads are on.
		    if (!adsRemoved) {
		        buttonRemoveAdsRenderer.gameObject.SetActive(true);
			}
		    textCoinsAvailable01.gameObject.SetActive(true);
		} else if (loopMainState == SHOP_ITEMS_STATE) {
		    eCoin02Renderer.gameObject.SetActive(true);
		    buttonItemPurchase01Renderer.gameObject.SetActive(true);
		    buttonItemPurchase02Renderer.gameObject.SetActive(true);
		    buttonItemPurchase03Renderer.gameObject.SetActive(true);
		    buttonItemPurchase04Renderer.gameObject.SetActive(true);
		    buttonItemPurchase05Renderer.gameObject.SetActive(true);
		    buttonItemPurchase06Renderer.gameObject.SetActive(true);
		    buttonItemPurchase07Renderer.gameObject.SetActive(true);
		    buttonBuyCoinsRenderer.gameObject.SetActive(true);
		    buttonBack03Renderer.gameObject.SetActive(true);
		    textCoinsAvailable02.gameObject.SetActive(true);
		} else if (loopMainState == SHOP_COINS_STATE) {
		    eCoin03Renderer.gameObject.SetActive(true);
		    buttonCoinsPurchase01Renderer.gameObject.SetActive(true);
		    buttonCoinsPurchase02Renderer.gameObject.SetActive(true);
		    buttonCoinsPurchase03Renderer.gameObject.SetActive(true);
		    buttonCoinsPurchase04Renderer.gameObject.SetActive(true);
		    buttonCoinsPurchase05Renderer.gameObject.SetActive(true);
		    buttonBack04Renderer.gameObject.SetActive(true);
		    textCoinsAvailable03.gameObject.SetActive(true);
		} else if (loopMainState == PLAY_STATE) {
		    buttonPauseRenderer.gameObject.SetActive(true);
		    textPlayScore.gameObject.SetActive(true);
            textZombieMsg.gameObject.SetActive(true);
            textZombieCount.gameObject.SetActive(true);
            textShootLeft.gameObject.SetActive(true);
            textPlaytimeMsg.gameObject.SetActive(true);
            textPlaytimeScore.gameObject.SetActive(true);
		} else if (loopMainState == PAUSE_STATE) {
		    buttonMenu01Renderer.gameObject.SetActive(true);
		    buttonResume01Renderer.gameObject.SetActive(true);
			textPause.gameObject.SetActive(true);
		} else if (loopMainState == GAMEOVER_STATE) {
		    eGameOverFrame01Renderer.gameObject.SetActive(true);
		    eGameOverFrame02Renderer.gameObject.SetActive(true);
		    eGameOverFrame03Renderer.gameObject.SetActive(true);
		    eGameOverFrame04Renderer.gameObject.SetActive(true);
		    eGameOverFrame05Renderer.gameObject.SetActive(true);
		    buttonMenu02Renderer.gameObject.SetActive(true);
		    buttonRetryRenderer.gameObject.SetActive(true);
		    textGameOver.gameObject.SetActive(true);
		    textStatBonusPlaytime.gameObject.SetActive(true);
		    textStatEnemiesKilled.gameObject.SetActive(true);
		    textStatStarsPicked.gameObject.SetActive(true);
		    textStatCoinsCollected.gameObject.SetActive(true);
		    textStatTotalScore.gameObject.SetActive(true);
		}
		
		if (loopPrevState == SPLASH_STATE) {
			// The splash logos are destroyed on the way to MAIN, so the null check keeps this from
			// touching them.
			if (eCBGLogoRenderer != null) {
                eCBGLogoRenderer.gameObject.SetActive(false);
                eCBGNameRenderer.gameObject.SetActive(false);
			}
		} else if (loopPrevState == MAIN_STATE) {
		    eGameTitleRenderer.gameObject.SetActive(false);
		    buttonStartRenderer.gameObject.SetActive(false);
		    buttonMoreGamesRenderer.gameObject.SetActive(false);
		    buttonSocialGamingRenderer.gameObject.SetActive(false);
		    buttonCreditsRenderer.gameObject.SetActive(false);
			if ((devicePlatform == PLATFORM_ANDROID) || (devicePlatform == PLATFORM_DESKTOP)) {
		        buttonQuitRenderer.gameObject.SetActive(false);
			}
		} else if (loopPrevState == CREDITS_STATE) {
		    buttonClearDataRenderer.gameObject.SetActive(false);
		    buttonHowToOnRenderer.gameObject.SetActive(false);
		    buttonMusicOnRenderer.gameObject.SetActive(false);
		    buttonSoundOnRenderer.gameObject.SetActive(false);
		    buttonBack01Renderer.gameObject.SetActive(false);
		    textGameVersion.gameObject.SetActive(false);
		    textSpecialThanks.gameObject.SetActive(false);
		    textThankYou_1.gameObject.SetActive(false);
		    textThankYou_2.gameObject.SetActive(false);
		    textThankYou_3.gameObject.SetActive(false);
		    buttonHowToOffRenderer.gameObject.SetActive(false);
		    buttonMusicOffRenderer.gameObject.SetActive(false);
		    buttonSoundOffRenderer.gameObject.SetActive(false);
		} else if (loopPrevState == STAGE_STATE) {
			eCoin01Renderer.gameObject.SetActive(false);
		    // The menu background is hidden only when a run starts; other exits from the stage
		    // screen keep it.
		    if (loopMainState == PLAY_STATE) {
			    bgStaticRenderer.gameObject.SetActive(false);
			}
		    buttonRunRenderer.gameObject.SetActive(false);
		    buttonShopRenderer.gameObject.SetActive(false);
            buttonFreeCoinsRenderer.gameObject.SetActive(false);
		    buttonBack02Renderer.gameObject.SetActive(false);
		    if (!adsRemoved) {
		    buttonRemoveAdsRenderer.gameObject.SetActive(false);
			}
		    textCoinsAvailable01.gameObject.SetActive(false);
		} else if (loopPrevState == SHOP_ITEMS_STATE) {
		    eCoin02Renderer.gameObject.SetActive(false);
		    buttonItemPurchase01Renderer.gameObject.SetActive(false);
		    buttonItemPurchase02Renderer.gameObject.SetActive(false);
		    buttonItemPurchase03Renderer.gameObject.SetActive(false);
		    buttonItemPurchase04Renderer.gameObject.SetActive(false);
		    buttonItemPurchase05Renderer.gameObject.SetActive(false);
		    buttonItemPurchase06Renderer.gameObject.SetActive(false);
		    buttonItemPurchase07Renderer.gameObject.SetActive(false);
		    buttonBuyCoinsRenderer.gameObject.SetActive(false);
		    buttonBack03Renderer.gameObject.SetActive(false);
		    textCoinsAvailable02.gameObject.SetActive(false);
		} else if (loopPrevState == SHOP_COINS_STATE) {
		    eCoin03Renderer.gameObject.SetActive(false);
		    buttonCoinsPurchase01Renderer.gameObject.SetActive(false);
		    buttonCoinsPurchase02Renderer.gameObject.SetActive(false);
		    buttonCoinsPurchase03Renderer.gameObject.SetActive(false);
		    buttonCoinsPurchase04Renderer.gameObject.SetActive(false);
		    buttonCoinsPurchase05Renderer.gameObject.SetActive(false);
		    buttonBack04Renderer.gameObject.SetActive(false);
		    textCoinsAvailable03.gameObject.SetActive(false);
		} else if (loopPrevState == PLAY_STATE) {
		    buttonPauseRenderer.gameObject.SetActive(false);
		    buttonLifeUpInGameRenderer.gameObject.SetActive(false);
		    buttonInvincibilityInGameRenderer.gameObject.SetActive(false);
		    buttonChainsawInGameRenderer.gameObject.SetActive(false);
		    buttonShotgunInGameRenderer.gameObject.SetActive(false);
		    textPlayScore.gameObject.SetActive(false);
            textZombieMsg.gameObject.SetActive(false);
            textZombieCount.gameObject.SetActive(false);
            textShootLeft.gameObject.SetActive(false);
            textPlaytimeMsg.gameObject.SetActive(false);
            textPlaytimeScore.gameObject.SetActive(false);
		    textLifeUpMsg.gameObject.SetActive(false);
		    textLifeUpCount.gameObject.SetActive(false);
		    textInvincibilityCount.gameObject.SetActive(false);
		    textChainsawCount.gameObject.SetActive(false);
		    textShotgunCount.gameObject.SetActive(false);
		} else if (loopPrevState == PAUSE_STATE) {
		    buttonMenu01Renderer.gameObject.SetActive(false);
		    buttonResume01Renderer.gameObject.SetActive(false);
			textPause.gameObject.SetActive(false);
		} else if (loopPrevState == GAMEOVER_STATE) {
		    eGameOverFrame01Renderer.gameObject.SetActive(false);
		    eGameOverFrame02Renderer.gameObject.SetActive(false);
		    eGameOverFrame03Renderer.gameObject.SetActive(false);
		    eGameOverFrame04Renderer.gameObject.SetActive(false);
		    eGameOverFrame05Renderer.gameObject.SetActive(false);
		    buttonMenu02Renderer.gameObject.SetActive(false);
		    buttonRetryRenderer.gameObject.SetActive(false);
		    textGameOver.gameObject.SetActive(false);
		    textStatBonusPlaytime.gameObject.SetActive(false);
		    textStatEnemiesKilled.gameObject.SetActive(false);
		    textStatStarsPicked.gameObject.SetActive(false);
		    textStatCoinsCollected.gameObject.SetActive(false);
		    textStatTotalScore.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Loads settings, progress and counters from PlayerPrefs into the statics, with first-run
	/// defaults, then saves.
	/// </summary>
	void InitUserData()
	{
		// First launch marks need_coins as 1, which sets needFetchingCoins below.
		if (PlayerPrefs.GetInt("first_launch", 0) == 0) 
		{
			PlayerPrefs.SetInt("first_launch", 1);
			PlayerPrefs.SetInt("need_coins", 1);
	    }
        
	    enableHowToPlay = PlayerPrefs.GetInt("howToOn", 1);
	    enableMusic = PlayerPrefs.GetInt("musicOn", 1);
	    enableSound = PlayerPrefs.GetInt("soundOn", 1);
        int i = 0;
        bool noHowToText = true;
        // Each slot is loaded, a saved 1 becomes 0, and any 0 means some page is still to show. If
        // no slot is 0, for example all nine at 2, how-to is switched off and saved.
        howToTextsNeededList = new int[HOW_TO_COUNT];
        for (i = 0; i < howToTextsNeededList.Length; i++) {
            howToTextsNeededList[i] = PlayerPrefs.GetInt("howTo"+i+"-show", 0);
            if (howToTextsNeededList[i] == 1) {
                howToTextsNeededList[i] = 0;
            }
            if (howToTextsNeededList[i] == 0) {
                noHowToText = false;
            }
        }
		if (noHowToText) {
			enableHowToPlay = 0;
			PlayerPrefs.SetInt("howToOn", enableHowToPlay);	
        }
        
	    // Any nonzero value means ads were removed.
	    if (PlayerPrefs.GetInt("zafterme_content_1_no.ads", 0) == 0) {
	        adsRemoved = false;
	    } else {
	        adsRemoved = true;
	    }
	    
	    coinsLevel = PlayerPrefs.GetInt("coinsLevel", 1);
	    starsFrequencyLevel = PlayerPrefs.GetInt("starsFrequencyLevel", 1);
	    magnetDurationLevel = PlayerPrefs.GetInt("magnetDurationLevel", 1);
	    invincibilityDurationLevel = PlayerPrefs.GetInt("invincibilityDurationLevel", 1);
	    // A new player starts with 18 chainsaws, 30 shotguns and 3 lives.
	    chainsawCount = PlayerPrefs.GetInt("chainsawCount", 18);
	    shotgunCount = PlayerPrefs.GetInt("shotgunCount", 30);
	    lifeCount = PlayerPrefs.GetInt("lifeCount", 3);
	    availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
        purchasedCoinsAmount = PlayerPrefs.GetInt("purchasedCoinsAmount", 0);
	    
	    // Only a saved need_coins of exactly 1 sets the flag; 0 or 2 clear it.
	    if (PlayerPrefs.GetInt("need_coins", 0) == 1) {
			needFetchingCoins = true;
	    } else {
			needFetchingCoins = false;
	    }
	    
	    metroReachedAch = PlayerPrefs.GetInt("metroReachedAch", 0);
	    sunsetReachedAch = PlayerPrefs.GetInt("sunsetReachedAch", 0);
	    nightReachedAch = PlayerPrefs.GetInt("nightReachedAch", 0);
	    dawnReachedAch = PlayerPrefs.GetInt("dawnReachedAch", 0);
	    zombiesSmashedCount = PlayerPrefs.GetInt("zombiesSmashedCount", 1);
	    
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Wipes PlayerPrefs but writes back first_launch, coins, purchases, ad removal, upgrades, item
	/// counts and achievements, so in effect the settings, how-to slots and other keys are reset.
	/// InitUserData then reloads, turning music, sound and how-to back on.
	/// </summary>
	void ClearUserData()
	{
		// Read before DeleteAll so it survives.
		int firstLaunchValue = PlayerPrefs.GetInt("first_launch", 1);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("first_launch", firstLaunchValue);
		// need_coins becomes 1 or 2 after a clear, not 0.
		if (needFetchingCoins) {
			PlayerPrefs.SetInt("need_coins", 1);
		} else {
		    PlayerPrefs.SetInt("need_coins", 2);
		}
		PlayerPrefs.SetInt("availableCoins", availableCoins);
        PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
	    if (adsRemoved) {
		    PlayerPrefs.SetInt("zafterme_content_1_no.ads", 1);
	    } else {
		    PlayerPrefs.SetInt("zafterme_content_1_no.ads", 0);
	    }
	    PlayerPrefs.SetInt("coinsLevel", coinsLevel);
	    PlayerPrefs.SetInt("starsFrequencyLevel", starsFrequencyLevel);
	    PlayerPrefs.SetInt("magnetDurationLevel", magnetDurationLevel);
	    PlayerPrefs.SetInt("invincibilityDurationLevel", invincibilityDurationLevel);
	    PlayerPrefs.SetInt("chainsawCount", chainsawCount);
	    PlayerPrefs.SetInt("shotgunCount", shotgunCount);
	    PlayerPrefs.SetInt("lifeCount", lifeCount);
        PlayerPrefs.SetInt("metroReachedAch", metroReachedAch);
        PlayerPrefs.SetInt("sunsetReachedAch", sunsetReachedAch);
        PlayerPrefs.SetInt("nightReachedAch", nightReachedAch);
        PlayerPrefs.SetInt("dawnReachedAch", dawnReachedAch);
        PlayerPrefs.SetInt("zombiesSmashedCount", zombiesSmashedCount);
        
        // After reloading, social data and the rating prompt are reset, the off overlays hidden
        // for settings now on, and music and a confirm sound play.
        InitUserData();
		SocialGaming.ClearSocialGamingData();
        
        if (devicePlatform == PLATFORM_ANDROID) {
            EtceteraAndroid.resetAskForReview();
        } else if (devicePlatform == PLATFORM_IOS) {
        }
        
		if (enableHowToPlay == 1) {
		    buttonHowToOffRenderer.gameObject.SetActive(false);
		}
		
		if (enableMusic == 1) {
		    buttonMusicOffRenderer.gameObject.SetActive(false);
		}
		
		if (enableSound == 1) {
		    buttonSoundOffRenderer.gameObject.SetActive(false);
		}
		
		if (enableMusic == 1) {
			AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
		}
		if (enableSound == 1) {
			AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		}
	}
	
	/// <summary>
	/// Fits the menus and HUD to the screen with one factor, ar, derived from the height-to-width
	/// ratio relative to 2:3 and a per-ratio correction, then records the rest values used by the
	/// effects.
	/// </summary>
	void AdjustToCurrentScreen()
	{
	    //=================================================
        // Rescale background result
	    //=================================================
		float ar = yHeight / xWidth / 0.66666666666666666666666666666667f;
		float extScale = 1f;
		if (deviceScreenAR == SCREEN_AR_3_2) {
			extScale = 1f;
		} else if (deviceScreenAR == SCREEN_AR_4_3) {
			extScale = 0.9f;
		} else if (deviceScreenAR == SCREEN_AR_16_10) {
			extScale = 0.97f;
		} else if (deviceScreenAR == SCREEN_AR_5_3) {
			extScale = 0.95f;
		} else if (deviceScreenAR == SCREEN_AR_5_3_B) {
			extScale = 0.945f;
		} else if (deviceScreenAR == SCREEN_AR_16_9) {
			extScale = 0.935f;
		} 
		ar *= extScale;
		eGameTitleRenderer.transform.localScale = new Vector3(14 * ar, 7 * ar, 7 * ar);
	    // The background does not shrink below its base size: 23 (26 on 4:3) times ar, floored at
	    // 23 or 26. At ar 0.789 it stays at 23; a 4:3 screen, 0.75 / 0.6667 * 0.9 = 1.0125, gets
	    // 26.3.
	    if (deviceScreenAR != SCREEN_AR_4_3) {
		    if (23 * ar >= 23) {
				bgStaticRenderer.transform.localScale = new Vector3(23 * ar, 23 * ar, 23 * ar);
			} else {
				bgStaticRenderer.transform.localScale = new Vector3(23, 23, 23);
			}
	    } else {
		    if (26 * ar >= 26) {
				bgStaticRenderer.transform.localScale = new Vector3(26 * ar, 26 * ar, 26 * ar);
			} else {
				bgStaticRenderer.transform.localScale = new Vector3(26, 26, 26);
			}
	    }
		
	    //=================================================
        // Adjust buttons positions
	    //=================================================
		if ((devicePlatform == PLATFORM_ANDROID)
			|| (devicePlatform == PLATFORM_DESKTOP)) 
		{
		    // Horizontal offsets scale with ar while heights stay fixed; Android and desktop place
		    // four menu buttons, iOS three in a row since it has no Quit.
		    buttonCreditsRenderer.transform.localPosition = new Vector3(-0.07f * ar, -0.235f, 0.0f);
		    buttonMoreGamesRenderer.transform.localPosition = new Vector3(0.07f * ar, -0.235f, 0.0f);
            buttonSocialGamingRenderer.transform.localPosition = new Vector3(0.14f * ar, -0.14f, 0.0f);
		    buttonQuitRenderer.transform.localPosition = new Vector3(-0.14f * ar, -0.14f, 0.0f);
		}
		else if (devicePlatform == PLATFORM_IOS) 
		{
		    buttonCreditsRenderer.transform.localPosition = new Vector3(0 * ar, -0.235f, 0.0f);
		    buttonMoreGamesRenderer.transform.localPosition = new Vector3(-0.13f * ar, -0.235f, 0.0f);
		    buttonSocialGamingRenderer.transform.localPosition = new Vector3(0.13f * ar, -0.235f, 0.0f);
		}
		
        buttonClearDataRenderer.transform.localPosition = new Vector3(0.0f * ar, -0.005f, 0.0f);            
        buttonHowToOnRenderer.transform.localPosition = new Vector3(0.12f * ar, -0.07f, 0.0f);
        buttonMusicOnRenderer.transform.localPosition = new Vector3(-0.12f * ar, -0.07f, 0.0f);
        buttonSoundOnRenderer.transform.localPosition = new Vector3(0.0f * ar, -0.12f, 0.0f);
        
        buttonBack01Renderer.transform.localPosition = new Vector3(0.12f * ar, -0.23f, 0.0f);
        buttonBack02Renderer.transform.localPosition = new Vector3(0.12f * ar, -0.23f, 0.0f);
        buttonBack03Renderer.transform.localPosition = new Vector3(0.14f * ar, -0.23f, 0.0f);
        buttonBack04Renderer.transform.localPosition = new Vector3(0.12f * ar, -0.23f, 0.0f);
        buttonRemoveAdsRenderer.transform.localPosition = new Vector3(-0.1f * ar, -0.22f, 0.0f);
        buttonRemoveAdsRenderer.transform.localScale = new Vector3(6.5f * ar, 6.5f * ar, 6.5f * ar);
        buttonBuyCoinsRenderer.transform.localPosition = new Vector3(-0.14f * ar, -0.24f, 0.0f);
        buttonBuyCoinsRenderer.transform.localScale = new Vector3(4.5f * ar, 4.5f * ar, 4.5f * ar);
        
        buttonRunRenderer.transform.localScale = new Vector3(14 * ar, 3.5f * ar, 3.5f * ar);
        buttonShopRenderer.transform.localScale = new Vector3(14 * ar, 3.5f * ar, 3.5f * ar);
        buttonFreeCoinsRenderer.transform.localScale = new Vector3(14 * ar, 3.5f * ar, 3.5f * ar);
        
        textSpecialThanks.transform.localScale = new Vector3(1f * ar, 1f * ar, 1f * ar);
        textThankYou_1.transform.localScale = new Vector3(1f * ar, 1f * ar, 1f * ar);
        textThankYou_2.transform.localScale = new Vector3(1f * ar, 1f * ar, 1f * ar);
        textThankYou_3.transform.localScale = new Vector3(1f * ar, 1f * ar, 1f * ar);
        textGameVersion.transform.localPosition = new Vector3(-0.14f * ar, -0.27f, 0f);

        eCoinInGameRenderer.transform.localPosition = new Vector3(-0.16f * ar, 0.225f, 0.0f);
        buttonMenu01Renderer.transform.localPosition = new Vector3(0.13f * ar, -0.15f, 0.0f);
        buttonMenu02Renderer.transform.localPosition = new Vector3(0.13f * ar, -0.15f, 0.0f);
        buttonResume01Renderer.transform.localPosition = new Vector3(-0.13f * ar, -0.15f, 0.0f);
        buttonResume02Renderer.transform.localPosition = new Vector3(-0.13f * ar, -0.16f, 0.0f);
        buttonRetryRenderer.transform.localPosition = new Vector3(-0.13f * ar, -0.15f, 0.0f);
        buttonPauseRenderer.transform.localPosition = new Vector3(0.17f * ar, 0.265f, 0.0f);
        buttonLifeUpInGameRenderer.transform.localPosition = new Vector3(0.0f * ar, 0.210f, 0.0f);
        buttonInvincibilityInGameRenderer.transform.localPosition = new Vector3(0.0f * ar, 0.26f, 0.0f);
        buttonChainsawInGameRenderer.transform.localPosition = new Vector3(0.0f * ar, 0.26f, 0.0f);
        buttonShotgunInGameRenderer.transform.localPosition = new Vector3(0.0f * ar, 0.26f, 0.0f);
        textPlayScore.transform.localPosition = new Vector3(-0.18f * ar, 0.265f, 0.0f);
        textZombieMsg.transform.localPosition = new Vector3(0.0f * ar, -0.035f, 0.0f);
        textZombieCount.transform.localPosition = new Vector3(0.0f * ar, -0.075f, 0.0f);
        textShootLeft.transform.localPosition = new Vector3(0.0f * ar, 0.0f, 0.0f);
        textPlaytimeMsg.transform.localPosition = new Vector3(0.0f * ar, -0.035f, 0.0f);
        textPlaytimeScore.transform.localPosition = new Vector3(0.0f * ar, -0.075f, 0.0f);
        textCoinsCount.transform.localPosition = new Vector3(-0.16f * ar, 0.21f, 0.0f);
        textLifeUpMsg.transform.localPosition = new Vector3(0.0f * ar, 0.28f, 0.0f);
        textLifeUpCount.transform.localPosition = new Vector3(0.0f * ar, 0.175f, 0.0f);
        textInvincibilityCount.transform.localPosition = new Vector3(0.0f * ar, 0.23f, 0.0f);
        textChainsawCount.transform.localPosition = new Vector3(0.0f * ar, 0.23f, 0.0f);
        textShotgunCount.transform.localPosition = new Vector3(0.0f * ar, 0.23f, 0.0f);
        
        // Rest values taken after placement; the jitter and pulse effects add offsets to these.
        defaultGameTitlePos = eGameTitleRenderer.transform.localPosition;
        defaultText01Pos = textSpecialThanks.transform.localPosition;
        defaultText02Pos = textGameOver.transform.localPosition;
        defaultText03Pos = textPause.transform.localPosition;
        defaultRemoveAdsButtonScale = buttonRemoveAdsRenderer.transform.localScale;
        defaultBuyCoinsButtonScale = buttonBuyCoinsRenderer.transform.localScale;
        
        // Pulse base: times ar on 3:2 and 4:3, times half of ar elsewhere, so 16:9 at ar 0.789
        // gives 0.394.
        if ((deviceScreenAR == SCREEN_AR_3_2) || (deviceScreenAR == SCREEN_AR_4_3)) {
        	BALOON_BTN_MAX_SCALE *= ar;
		} else {
        	BALOON_BTN_MAX_SCALE *= ar*0.5f;
		}
        // On wider screens Remove Ads and Buy Coins move left by 0.004 * ar.
        if ((deviceScreenAR != SCREEN_AR_3_2) && (deviceScreenAR != SCREEN_AR_4_3)) {
        	float xOffset = buttonRemoveAdsRenderer.transform.localPosition.x - (0.004f * ar);
        	buttonRemoveAdsRenderer.transform.localPosition = new Vector3(xOffset, buttonRemoveAdsRenderer.transform.localPosition.y, 
				                                                  	   	  buttonRemoveAdsRenderer.transform.localPosition.z);
        	xOffset = buttonBuyCoinsRenderer.transform.localPosition.x - (0.004f * ar);
        	buttonBuyCoinsRenderer.transform.localPosition = new Vector3(xOffset, buttonBuyCoinsRenderer.transform.localPosition.y, 
				                                                  	     buttonBuyCoinsRenderer.transform.localPosition.z);
		}
	}
    
	/// <summary>
	/// Coroutine that hides (show false) or shows the banner. With a wait, it remembers the main
	/// state and quits if that changed during the wait, so a late hide cannot act on a later
	/// screen.
	/// </summary>
	IEnumerator ShowBannerAd(bool show, float waitTime)
	{
	    // Display banner function of Ad Networks
		if (waitTime > 0)
        {
            int currentMainState = loopMainState;
            yield return new WaitForSeconds(waitTime);
            if (currentMainState != loopMainState) {
                yield break;
            }
        }
        
	    //=================================================
        // Display an banner Ad to the current Ad Networks
	    //=================================================
	    if (!show)
	    {
			// Hiding needs an existing banner.
			if ((devicePlatform == PLATFORM_ANDROID) && isBannerCreated) {
				AdMobAndroid.hideBanner(true);
            } else if ((devicePlatform == PLATFORM_IOS) && isBannerCreated) {
            }
        }
		else if (Application.internetReachability != NetworkReachability.NotReachable)
	    {
			if (devicePlatform == PLATFORM_ANDROID) 
			{
				// Showing creates the banner once, sized by isTablet and placed at bottom centre;
				// later calls just unhide it. Without a connection nothing happens.
				if (!isBannerCreated) {
					isBannerCreated = true;
					if (!isTablet) {
                		AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.phone320x50, 
				                          		  AdMobAdPlacement.BottomCenter);
            		} else {
                		AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.tablet728x90, 
				                          		  AdMobAdPlacement.BottomCenter);
					}
				} else if (isBannerCreated) {
					AdMobAndroid.hideBanner(false);
				}
	        }
			else if (devicePlatform == PLATFORM_IOS) 
			{
				if (!isBannerCreated) yield break;
				if (isBannerCreated) {
				}
	        }
        }
	}
	
	/// <summary>
	/// With a connection, requests an AdMob interstitial and caches a Chartboost one unless each is
	/// already ready, so a later ShowAnInterstitialAd has one to show.
	/// </summary>
	void PreCacheInterstitialAd()
	{
	    //=================================================
        // Pre-cache an Interstitial Ad from the current Ad Networks
	    //================================================= 
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		if (!AdMobAndroid.isInterstitalReady()) {
            AdMobAndroid.requestInterstital(ADMOB_INTERSTITIAL_ID_ANDROID);
        }
        if (!ChartboostAndroid.hasCachedInterstitial("Default")) {
            ChartboostAndroid.cacheInterstitial("Default");
		}
	}
	
	/// <summary>
	/// Shows at most one interstitial per 180 s of timer time: a coin flip picks which network is
	/// tried first, the other serving as fallback, and the timer restarts only if one was shown.
	/// </summary>
	void ShowAnInterstitialAd()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}
		if (interstitialTimer >= INTERSTITIAL_TTL) {
			bool adShown = false;
		    // Random.Range with integers excludes the upper bound, so values run from 1 to 100 and
		    // <= 50 is an even split.
		    if (Random.Range(1, 101) <= 50) {
                if (AdMobAndroid.isInterstitalReady()) {
                    AdMobAndroid.displayInterstital();
                    adShown = true;
                } else if (ChartboostAndroid.hasCachedInterstitial("Default")) {
                    ChartboostAndroid.showInterstitial("Default");
                    adShown = true;
                }
		    } else {
                if (ChartboostAndroid.hasCachedInterstitial("Default")) {
                    ChartboostAndroid.showInterstitial("Default");
                    adShown = true;
                } else if (AdMobAndroid.isInterstitalReady()) {
                    AdMobAndroid.displayInterstital();
                    adShown = true;
                }
			}
			if (adShown) {
	    		interstitialTimer = 0f;
			}
		}
	}
	
	void AntiPiracyCheck()
	{
	}
	
	/// <summary>
	/// Credits a consumed coin pack: starts from the saved balance, adds the pack size to it and to
	/// the purchase total, then saves. An unknown id adds nothing but still saves.
	/// </summary>
	void CompletePurchase(string productId)
	{
		// The saved value replaces the in-memory balance here; UpdateCoinsEarned later shows the
		// difference.
		availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
		if (productId == "zafterme_buy.coins.01") {
			availableCoins += 5000;
            purchasedCoinsAmount += 5000;
		} else if (productId == "zafterme_buy.coins.02") {
			availableCoins += 15000;
            purchasedCoinsAmount += 15000;
		} else if (productId == "zafterme_buy.coins.03") {
			availableCoins += 40000;
            purchasedCoinsAmount += 40000;
		} else if (productId == "zafterme_buy.coins.04") {
			availableCoins += 100000;
            purchasedCoinsAmount += 100000;
		} else if (productId == "zafterme_buy.coins.05") {
			availableCoins += 250000;
            purchasedCoinsAmount += 250000;
		}
		PlayerPrefs.SetInt("availableCoins", availableCoins);
        PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
		PlayerPrefs.Save();
	}
	
    /// <summary>
    /// Records the removal, hides the banner now and removes the button.
    /// </summary>
    void RemoveAds() {
        adsRemoved = true;
        PlayerPrefs.SetInt("zafterme_content_1_no.ads", 1);
        StartCoroutine(ShowBannerAd(false, 0f));
        buttonRemoveAdsRenderer.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Grants an item, deducting its price first when spendCoins is true, saves the count and
	/// refreshes the shop. Upgrades stop at MAX_POW_LEVEL here; affordability and consumable caps
	/// are checked by the callers. The balance is saved in every case.
	/// </summary>
	public void UnlockItem(int itemId, bool spendCoins)
	{
		if (itemId == COINS_LVL_UP_REQUEST)
		{
            if (coinsLevel < MAX_POW_LEVEL) {
                if (spendCoins) {
                    // Price at the current level, then the level rises: at level 3, 750 coins are
                    // taken and the level becomes 4.
                    availableCoins -= COINS_LVL_UP_COST*coinsLevel;
                }
                coinsLevel += 1;
                PlayerPrefs.SetInt("coinsLevel", coinsLevel);
                PlayerPrefs.Save();
                UpdateShopUI();
			}
		}
		else if (itemId == STARS_FREQ_UP_REQUEST)
		{
            if (starsFrequencyLevel < MAX_POW_LEVEL) {
                if (spendCoins) {
                    availableCoins -= STARS_FREQ_UP_COST*starsFrequencyLevel;
                }
                starsFrequencyLevel += 1;
                PlayerPrefs.SetInt("starsFrequencyLevel", starsFrequencyLevel);
                PlayerPrefs.Save();
                UpdateShopUI();
			}
		}
		else if (itemId == MAGNET_DURATION_UP_REQUEST)
		{
            if (magnetDurationLevel < MAX_POW_LEVEL) {
                if (spendCoins) {
                    availableCoins -= MAGNET_DURATION_UP_COST*magnetDurationLevel;
                }
                magnetDurationLevel += 1;
                PlayerPrefs.SetInt("magnetDurationLevel", magnetDurationLevel);
                PlayerPrefs.Save();
                UpdateShopUI();
			}
		}
		else if (itemId == INVINCIBILITY_DURATION_UP_REQUEST)
		{
            if (invincibilityDurationLevel < MAX_POW_LEVEL) {
                if (spendCoins) {
                    availableCoins -= INVINCIBILITY_DURATION_UP_COST*invincibilityDurationLevel;
                }
                invincibilityDurationLevel += 1;
                PlayerPrefs.SetInt("invincibilityDurationLevel", invincibilityDurationLevel);
                PlayerPrefs.Save();
                UpdateShopUI();
			}
		}
		else if (itemId == LIFE_UP_REQUEST) 
		{
			if (spendCoins) {
				availableCoins -= LIFE_UP_COST;
			}
			lifeCount += 1;
			PlayerPrefs.SetInt("lifeCount", lifeCount);
			PlayerPrefs.Save();
			UpdateShopUI();
		}
		else if (itemId == CHAINSAW_UP_REQUEST) 
		{
		    if (spendCoins) {
				availableCoins -= CHAINSAW_UP_COST;
			}
			chainsawCount += 1;
			PlayerPrefs.SetInt("chainsawCount", chainsawCount);
			PlayerPrefs.Save();
			UpdateShopUI();
		}
		else if (itemId == SHOTGUN_UP_REQUEST) 
		{
			if (spendCoins) {
				availableCoins -= SHOTGUN_UP_COST;
			}
			shotgunCount += 1;
			PlayerPrefs.SetInt("shotgunCount", shotgunCount);
			PlayerPrefs.Save();
			UpdateShopUI();
		}
		else if (itemId == REMOVE_ADS_REQUEST)
		{
			// Remove Ads costs a flat 40000.
			if (spendCoins) {
				availableCoins -= REMOVE_ADS_COST;
			}
            RemoveAds();
		}
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.Save();
	}
	
    //=================================================
    // EtceteraAndroid events
    //=================================================
	void AlertButtonClickedEvent(string positiveButton) 
	{
		// Matches the text passed in against the button labels used in the showAlert calls above,
		// so both must stay in step.
		if (positiveButton == "Quit") {
			Application.Quit();  
		} 
		else if (positiveButton == "Retry") {
			AntiPiracyCheck();
			timer1 = 0f; 
		} 
	    else if (positiveButton == "Clear") {
	        ClearUserData();
		} 
	    else if (positiveButton == "Remove Now!") {
			UnlockItem(REMOVE_ADS_REQUEST, true);
		} 
		else if (positiveButton == "Get Coins!") {
		    // Get Coins! repeats the Buy Coins switch to the coin shop; it comes from the item
		    // shop's short-of-coins alert.
		    buttonBuyCoinsScript.Init(0);
		    shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
            loopSubState = EXIT_STATE;
            loopNewState = SHOP_COINS_STATE;
		}
	}
    
    //=================================================
    // Google IAB events
    //=================================================
	void BillingSupportedEvent()
	{
		// Billing is available: enable the coin buttons and query the five packs, which leads to
		// QueryInventorySucceededEvent.
		isInAppBillingSupported = true;
		string[] skus = new string[5];
		skus[0] = "zafterme_buy.coins.01";
		skus[1] = "zafterme_buy.coins.02";
		skus[2] = "zafterme_buy.coins.03";
		skus[3] = "zafterme_buy.coins.04";
		skus[4] = "zafterme_buy.coins.05";
		GoogleIAB.queryInventory(skus);
	}

	void QueryInventorySucceededEvent(List<GooglePurchase> productList, List<GoogleSkuInfo> skuList)
	{	
		// Any owned pack is consumed, so a purchase left unconsumed is credited on the next start
		// through ConsumePurchaseSucceededEvent.
		foreach (GooglePurchase item in productList) {
			if (item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
				GoogleIAB.consumeProduct(item.productId);
			}
		}
	}
	
	void PurchaseSucceededEvent(GooglePurchase transaction)
	{
		// Consumption, not the purchase itself, triggers crediting.
		GoogleIAB.consumeProduct(transaction.productId);
		EtceteraAndroid.showAlert("Purchase Done", "Your recent purchased item has been received!", "Ok");
	}
	
	void PurchaseFailedEvent(string error)
	{
		EtceteraAndroid.showAlert("Purchase Failed", "Your recent purchase has failed! Please try later.", "Ok");
	}
	
	public void ConsumePurchaseSucceededEvent(GooglePurchase transaction)
	{
		// Credits the consumed pack.
		CompletePurchase(transaction.productId);
	}
	
	public void ConsumePurchaseFailedEvent(string error)
	{
	}
	
	//=================================================
	// Chartboost events
	//=================================================
	void DidCacheInterstitialEvent(string location)
	{
	}

	void DidFailToCacheInterstitialEvent(string location)
	{
	}

	/// <summary>
	/// Runs for each cached More Games page. It acts only when the player asked before the cache
	/// was ready, shows the page if still on the main menu, and caches the next one.
	/// </summary>
	void DidCacheMoreAppsEvent(string location)
	{
        if (!requestMoreApps) return;
		requestMoreApps = false;
		if (loopMainState == MAIN_STATE) {
            ChartboostAndroid.showMoreApps(location);
		}
	    ChartboostAndroid.cacheMoreApps(location);
	}

	void DidFailToCacheMoreAppsEvent(string location)
	{
 		// A failed cache after a request opens the store search instead, only while on the main
 		// menu; the request is cleared either way.
 		if (requestMoreApps && (loopMainState == MAIN_STATE)) {
            AndroidStoreFacade.OpenAndroidStore("market://search?q=pub:\"CyroLin Games\"");
		}
		requestMoreApps = false;
	}

    /// <summary>
    /// Adds the reward to the saved balance and saves; UpdateCoinsEarned on the open screen then
    /// shows it.
    /// </summary>
    void DidCompleteRewardedVideoEvent(int rewardAmount)
    {
        availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
        availableCoins += rewardAmount;
        PlayerPrefs.SetInt("availableCoins", availableCoins);
        PlayerPrefs.Save();
    }

	void DidFailToLoadRewardedVideoEvent(string location)
    {
        // Shows an alert only when the load was requested by the free coins button, once per
        // request.
        if (requestVideo) {
            requestVideo = false;
            EtceteraAndroid.showAlert("Video Unavailable", "Please try again in a few minutes.", "Ok");
        }
    }
	
    //=================================================
    // AdMob events
    //=================================================
	void InterstitialReceivedAdEvent()
	{
	}

	void InterstitialFailedToReceiveAdEvent()
	{
	}
}
