/*
 * Builds the main menu: background, heart bar, logo, a best-score bar, and Play, Store and More
 * buttons. Start also begins the logo wiggle, calls the review prompt and may show an EU cookie
 * notice. Each button tap plays its feedback, then a tween that changes nothing serves as a delay.
 * After it, the page starts a game if a life is left (otherwise it opens a LifeBox), opens the
 * developer's store page in a browser, goes to the store page, or bounces the score bar and shows
 * the leaderboard.
 */
using UnityEngine;

public class PageMenu : Page, FMultiTouchableInterface {

	private BackgroundManager _backgroundManager;
	private HeartBar _heartBar;

	private Button _btnPlay;
	private Button _btnStore;
	private Button _btnMore;

	private PointsBar _pointsBar;

	private FSprite _logo;

	public PageMenu():base(){

		EnableMultiTouch();

	}

	public override void Start(){

		this.shouldSortByZ = true;

		_backgroundManager = BackgroundManager.Shared();
		_backgroundManager.SetPosition(0f, 0f);
		_backgroundManager.sortZ = 1f;
		AddChild(_backgroundManager);

		_heartBar = new HeartBar();
		_heartBar.SetPosition(Futile.screen.halfWidth, Futile.screen.height);
		_heartBar.sortZ = 200f;
		AddChild(_heartBar);

		//Logo
		_logo = new FSprite("logo");
		_logo.SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight+40f);
		_logo.sortZ = 90f;
		AddChild(_logo);

		_pointsBar = new PointsBar(true);
		// Sits 30 units below the heart bar's y minus its height. The heart bar is anchored at the
		// top of the screen.
		_pointsBar.SetPosition(_heartBar.x, _heartBar.y-_heartBar.GetHeight()-30f);
		_pointsBar.sortZ = 201f;
		AddChild(_pointsBar);
		
		// The best score bar is hidden, and takes no taps, until a score of at least 1 exists.
		if(Main.MANAGER_POINTS.GetBestPoints()<1){
			_pointsBar.isVisible = false;
		}

		_btnMore = new Button(ButtonType.More);
		// More sits 5 units in from the bottom-left corner and Store 5 in from the bottom-right.
		// Play is centred, one Play height minus 10 above Store's centre.
		_btnMore.SetPosition(_btnMore.GetWidth()/2+5, _btnMore.GetHeight()/2 + 5);
		_btnMore.sortZ = 100f;
		AddChild(_btnMore);

		_btnStore = new Button(ButtonType.Store);
		_btnStore.SetPosition(Futile.screen.width-_btnStore.GetWidth()/2-5, _btnStore.GetHeight()/2 + 5);
		_btnStore.sortZ = 100f;
		AddChild(_btnStore);

		_btnPlay = new Button(ButtonType.Play);
		_btnPlay.SetPosition(Futile.screen.halfWidth, _btnStore.y+_btnPlay.GetHeight()-10);
		_btnPlay.sortZ = 100f;
		AddChild(_btnPlay);

		AnimLogo();

		// Called on every menu Start. Whether a prompt actually shows is decided inside
		// askForReview.
		AskForReview();

		// The notice is shown only when the stored string is exactly "true".
		if(PlayerPrefs.GetString("EUCookie") == "true"){
			Main.Shared().EUCookieShow();
		}

	}

	public void AskForReview(){

		int appId = 10;
		int androidId = 96;
		string title = "Rate Ice Cream Tap";
		string message = "Thank you for playing Ice Cream Tap!\nDo you want to rate this nice game?";
		int ghour = 2;

		EtceteraAndroid.askForReview(appId,ghour ,androidId, title, message,false);

	}

	public void AnimLogo(){

		// One random angle per cycle keeps the wiggle symmetric, and the chain restarts itself
		// once, from t4's completion.
		float angle = RXRandom.Range(5f,15f);

		// t2 and t3 are appended twice, so one cycle goes +a, -a, +a, -a, +a, 0. With a random
		// angle of 8 that is 8, -8, 8, -8, 8, 0, taking 1.0s after a random 3 to 10s wait.
		Tween t1 = new Tween(_logo,0.1f,new TweenConfig().floatProp("rotation",angle));
		Tween t2 = new Tween(_logo,0.2f,new TweenConfig().floatProp("rotation",-angle));
		Tween t3 = new Tween(_logo,0.2f,new TweenConfig().floatProp("rotation",angle));
		Tween t4 = new Tween(_logo,0.1f,new TweenConfig().floatProp("rotation",0f).onComplete(delegate (AbstractTween at) {
			
			AnimLogo();
			
		}));

		TweenChain _ch = new TweenChain();
		_ch.appendDelay(RXRandom.Range(3f,10f)).append(t1).append(t2).append(t3).append(t2).append(t3).append(t4);
		_ch.play();

	}

	public void HandleMultiTouch(FTouch[] touches){
		
		foreach(FTouch touch in touches){
			
			if(touch.phase == TouchPhase.Began){
				
				// Each button is tested on its own, so one touch over overlapping areas could
				// trigger more than one.
				if(_btnPlay.MyGetTextureRect().Contains(_btnPlay.MyGetLocalTouchPosition(touch))){
					
					// Tap gives feedback at once. The 0.2s tween to the button's own x only delays
					// the action.
					_btnPlay.Tap();
					Go.to(_btnPlay, 0.2f, new TweenConfig().
					      floatProp("x", _btnPlay.x).
					      onComplete(delegate (AbstractTween at) {
						
						// Lives are checked when the delay ends, not at the moment of the touch.
						if(Main.MANAGER_LIFES.AreLifesAvailable()){
							
							Main.MANAGER_LIFES.UseOneLife();
							
							Main.Shared().GoToPage(PageType.Game);
							
						}else{
							
							LifeBox _lifeBox = new LifeBox();
							_lifeBox.Open(this, false, true, false);
							
						}
						
					}));
					
				}

				if(_btnMore.MyGetTextureRect().Contains(_btnMore.MyGetLocalTouchPosition(touch))){
					
					_btnMore.Tap();
					Go.to(_btnMore, 0.3f, new TweenConfig().
					      floatProp("x", _btnMore.x).
					      onComplete(delegate (AbstractTween at) {
						
						Application.OpenURL("https://play.google.com/store/apps/developer?id=Zenririo");
						
					}));
					
				}
				
				if(_btnStore.MyGetTextureRect().Contains(_btnStore.MyGetLocalTouchPosition(touch))){
					
					_btnStore.Tap();
					Go.to(_btnStore, 0.2f, new TweenConfig().
					      floatProp("x", _btnStore.x).
					      onComplete(delegate (AbstractTween at) {
						
						Main.Shared().GoToPage(PageType.Store);
						
					}));
					
				}
				
				if(_pointsBar.isVisible && _pointsBar.MyGetTextureRect().Contains(_pointsBar.MyGetLocalTouchPosition(touch))){
					
					// Bounces the bar before opening the leaderboard; it ends at its own scale, 1.
					Go.to(_pointsBar, 0.1f, new TweenConfig().
					      floatProp("scale", 1.1f).
					      onComplete(delegate (AbstractTween at) {
						
						Go.to(_pointsBar, 0.1f, new TweenConfig().
						      floatProp("scale", 1f).
						      onComplete(delegate (AbstractTween at2) {
							
							Main.MANAGER_GAMECENTER.ShowLeaderboard();
							
						}));
						
					}));
					
				}

			}
			
		}
		
	}
	
}
