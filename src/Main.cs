/*
 * Bootstraps the game. Start initialises Futile with resolution levels, loads atlases, images and
 * fonts, attaches every manager as a component published through a static field, seeds stored
 * flags and opens the intro page. GoToPage then keeps one page on the stage at a time. The
 * managers exist only after Start has run, and Shared throws before then. Pausing schedules a
 * notification for full lives, and an alert records the user's choice on the EU data notice.
 */
using UnityEngine;
using System;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Set in Start; Shared throws while it is still null.
	/// </summary>
	private static Main instance;
	
	public PageType _currentPageType;
	public Page _currentPage;
	
	private FStage _stage;
	
	public static bool _PAUSE;
	public static bool BENEFITS;
	public static bool FIRSTTIME = true;
	
	public WebCamTexture webCameraTexture;
	public bool isCameraAvailable;
	
	public static ManagerGame MANAGER_GAME;
	public static ManagerSound MANAGER_SOUND;
	public static ManagerLifes MANAGER_LIFES;
	public static ManagerCoins MANAGER_COINS;
	public static ManagerPoints MANAGER_POINTS;
	public static ManagerInGameProducts MANAGER_INGAMEPROD;
	public static ManagerInApps MANAGER_INAPPS;
	public static ManagerAdColony MANAGER_ADCOLONY;
	public static ManagerVungle MANAGER_VUNGLE;
	public static ManagerWatchAdForReward MANAGER_WATCHAD;
	public static ManagerSharing MANAGER_SHARING;
	public static ManagerStore MANAGER_STORE;
	public static ManagerNotifications MANAGER_NOTIFICATIONS;
	public static ManagerGameCenter MANAGER_GAMECENTER;
	public static ManagerAds MANAGER_ADS;
	
	private void Start()
	{
		instance = this;
		
		FutileParams fparams = new FutileParams(false, false, true, false);
		
		// Futile picks the first level whose length covers the screen's longer side. For example,
		// a 1136-pixel screen uses the 1280 level and loads _Scale2 assets.
		fparams.AddResolutionLevel(480f, 1f, 1f, "_Scale1");
		fparams.AddResolutionLevel(960f, 2f, 2f, "_Scale2");
		fparams.AddResolutionLevel(1024f, 2f, 2f, "_Scale2");
		fparams.AddResolutionLevel(1280f, 2f, 2f, "_Scale2");
		fparams.AddResolutionLevel(2048f, 4f, 4f, "_Scale4");
		
		fparams.origin = new Vector2(0f, 0f);
		
		// Init must come before every atlas load and before the read of Futile.stage.
		Futile.instance.Init(fparams);
		
		//
		// Atlases, images and fonts
		//
		
		Futile.atlasManager.LoadAtlas("Atlases/texture1");
		Futile.atlasManager.LoadAtlas("Atlases/texture2");
		
		Futile.atlasManager.LoadImage("Images/bg0");
		Futile.atlasManager.LoadImage("Images/bg1");
		Futile.atlasManager.LoadImage("Images/bg2");
		Futile.atlasManager.LoadImage("Images/bg3");
		Futile.atlasManager.LoadImage("Images/square");
		
		Futile.atlasManager.LoadFont("Small", "text_small", "Atlases/text_small", 0f, 0f);
		Futile.atlasManager.LoadFont("Coins", "text_coins", "Atlases/text_coins", 0f, 0f);
		Futile.atlasManager.LoadFont("Points", "text_points", "Atlases/text_points", 0f, 0f);
		Futile.atlasManager.LoadFont("EndGame", "text_endgame", "Atlases/text_endgame", 0f, 0f);
		
		_stage = Futile.stage;
		
		//
		// Managers
		//
		
		MANAGER_GAME = gameObject.AddComponent<ManagerGame>();
		MANAGER_SOUND = gameObject.AddComponent<ManagerSound>();
		MANAGER_LIFES = gameObject.AddComponent<ManagerLifes>();
		MANAGER_COINS = gameObject.AddComponent<ManagerCoins>();
		MANAGER_POINTS = gameObject.AddComponent<ManagerPoints>();
		MANAGER_INGAMEPROD = gameObject.AddComponent<ManagerInGameProducts>();
		MANAGER_INAPPS = gameObject.AddComponent<ManagerInApps>();
		MANAGER_ADCOLONY = gameObject.AddComponent<ManagerAdColony>();
		MANAGER_VUNGLE = gameObject.AddComponent<ManagerVungle>();
		MANAGER_WATCHAD = gameObject.AddComponent<ManagerWatchAdForReward>();
		MANAGER_SHARING = gameObject.AddComponent<ManagerSharing>();
		MANAGER_STORE = gameObject.AddComponent<ManagerStore>();
		MANAGER_NOTIFICATIONS = gameObject.AddComponent<ManagerNotifications>();
		MANAGER_GAMECENTER = gameObject.AddComponent<ManagerGameCenter>();
		MANAGER_ADS = gameObject.AddComponent<ManagerAds>();
		
		//
		// Stored flags
		//
		
		if (!PlayerPrefs.HasKey("FirstRun"))
		{
			PlayerPrefs.SetInt("FirstRun", 0);
		}
		
		FIRSTTIME = PlayerPrefs.GetInt("FirstRun") == 0;
		
		if (!PlayerPrefs.HasKey("Benefi"))
		{
			PlayerPrefs.SetInt("Benefi", 0);
		}
		
		BENEFITS = PlayerPrefs.GetInt("Benefi") != 0;
		
		if (!PlayerPrefs.HasKey("EUCookie"))
		{
			PlayerPrefs.SetString("EUCookie", "true");
		}
		
		GoToPage(PageType.Intro);
	}
	
	public static Main Shared()
	{
		if (instance == null)
		{
			throw new Exception("Main not created!");
		}
		
		return instance;
	}
	
	public void GoToPage(PageType pageType)
	{
		// Requesting the page already shown does nothing, except Game, which is rebuilt to start a
		// new round.
		if (_currentPageType == pageType && _currentPageType != PageType.Game)
		{
			return;
		}
		
		Page page = null;
		
		if (pageType == PageType.Game)
		{
			page = new PageGame();
		}
		
		if (pageType == PageType.Menu)
		{
			page = new PageMenu();
		}
		
		if (pageType == PageType.End)
		{
			page = new PageEnd();
		}
		
		if (pageType == PageType.Store)
		{
			page = new PageStore();
		}
		
		if (pageType == PageType.Intro)
		{
			page = new PageIntro();
		}
		
		// A page type with no branch leaves page null, which keeps the current page and page type.
		if (page != null)
		{
			_currentPageType = pageType;
			
			if (_currentPage != null)
			{
				// The old page's End runs before it leaves the stage, and the new page is on the
				// stage before its Start runs.
				_currentPage.End();
				_stage.RemoveChild(_currentPage);
			}
			
			_currentPage = page;
			_stage.AddChild(_currentPage);
			_currentPage.Start();
		}
	}
	
	public static void GiveBenefits()
	{
		// The grant is persisted so it survives restarts; BENEFITS mirrors it for this run.
		PlayerPrefs.SetInt("Benefi", 1);
		BENEFITS = true;
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// The null checks cover a pause that arrives before Start has created the managers. On
			// pause, notifications are replaced by one timed to full lives; resuming clears them.
			if (MANAGER_NOTIFICATIONS != null)
			{
				MANAGER_NOTIFICATIONS.ClearAllNotifications();
				MANAGER_NOTIFICATIONS.SetNotification(MANAGER_LIFES.GetTimeToFullLivesInSeconds());
			}
		}
		else if (MANAGER_NOTIFICATIONS != null)
		{
			MANAGER_NOTIFICATIONS.ClearAllNotifications();
		}
	}
	
	// EVENTS
	
	private void OnEnable()
	{
		// The handler is subscribed only while the component is enabled, so a disabled object
		// receives no alert clicks.
		EtceteraAndroidManager.alertButtonClickedEvent += euCookieAlertClicked;
	}
	
	private void OnDisable()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= euCookieAlertClicked;
	}
	
	// EU COOKIE
	
	public void EUCookieShow()
	{
		EtceteraAndroid.showAlert("Information for users residing in the European Union", "We use device identifiers to personalise content and ads, to provide social media features and to analyse our traffic. We also share such identifiers and other information from your device with our social media, advertising and analytics partners.", "OK, close", "See details...");
	}
	
	private void euCookieAlertClicked(string obj)
	{
		// Compares against the button labels passed to showAlert in EUCookieShow, so both must
		// change together. "OK, close" stores EUCookie as false; any other label stores nothing.
		if (obj == "OK, close")
		{
			PlayerPrefs.SetString("EUCookie", "false");
		}
		
		if (obj == "See details...")
		{
			Application.OpenURL("http://www.zenririo.example/privacy-policy/");
		}
	}
}
