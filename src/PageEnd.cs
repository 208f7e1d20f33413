/*
 * Builds the game-over screen: the background, a crying hero, and a pop-up with Menu, Restart and
 * Share buttons that tweens into view. Start also asks the ad manager to show an ad. A touch on a
 * pop-up button plays a sound and a press animation, then goes to the menu, starts a new game if a
 * life is left, or shares this game's points. Escape goes straight to the menu.
 */
using UnityEngine;

public class PageEnd : Page, FMultiTouchableInterface {
	
	private BackgroundManager _backgroundManager;
	private PopUp _bg;
	private Hero _hero;
	/// <summary>
	/// Set when a button press starts and cleared when its two-step tween finishes. While it is
	/// set, taps on any button are ignored, so only one press animation runs at a time.
	/// </summary>
	private bool _btnBlock = false;
	/// <summary>
	/// Read once in Start, so Share sends the score as it stood when this page opened.
	/// </summary>
	private int _thisGamePoints;
	
	public PageEnd():base(){
		
		EnableMultiTouch();
		ListenForUpdate(this.Update);
		
	}
	
	public override void Start(){
		
		this.shouldSortByZ = true;

		_thisGamePoints = Main.MANAGER_POINTS.GetThisGamePoints();
		
		_backgroundManager = BackgroundManager.Shared();
		_backgroundManager.SetPosition(0f, 0f);
		_backgroundManager.sortZ = 1f;
		AddChild(_backgroundManager);
		
		// This bar is never added as a child. It only supplies a y position so the hero stands
		// where it did on the game page.
		PowerTimeBar _powerTimeBar = new PowerTimeBar();
		_powerTimeBar.SetPosition(25f, Futile.screen.height-10f-_powerTimeBar.GetHeight()/2f);
		
		_hero = new Hero (Main.MANAGER_GAME.GetHeroType());
		_hero.SetPosition(Futile.screen.halfWidth, _powerTimeBar.y-60-_hero.GetHeight()/2);
		_hero.sortZ = 5f;
		_hero.SetEmotion(HeroEmotion.StarvingCryingEndOfTheWorld);
		AddChild(_hero);
		
		_bg = new PopUp();
		_bg.SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
		_bg.sortZ = 10f;
		AddChild(_bg);
		
		// The pop-up starts faded, 30 units higher and at 0.85 scale. Over 0.1s it tweens to full
		// scale and alpha and back to its original y, because y-30 is read after the +30.
		_bg.alpha = 0.8f;
		_bg.y += 30f;
		_bg.scale = 0.85f;
		
		Go.to(_bg, 0.1f, new TweenConfig().
		      floatProp("scale", 1f).
		      floatProp("alpha", 1f).
		      floatProp("y", _bg.y-30f)
		      );
		
		Main.MANAGER_ADS.ShowAd();
	}
	
	
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape plays the Menu button's tap and changes page at once, with no press animation
			// and no _btnBlock check.
			_bg._btnMenu.Tap();
			
			Main.Shared().GoToPage(PageType.Menu);
		}
		
	}
	
	public void HandleMultiTouch(FTouch[] touches){
		
		foreach(FTouch touch in touches){
			
			if(touch.phase == TouchPhase.Began){
				
				// The touch is converted into the button background's local space and tested
				// against its texture rect. All three checks run for each touch, but the first hit
				// sets _btnBlock and so stops the later ones.
				if(_bg._btnMenu._bg.textureRect.Contains(_bg._btnMenu._bg.GetLocalTouchPosition(touch)) && !_btnBlock){
					
					Main.MANAGER_SOUND.PlayTap();
					
					_btnBlock = true;
					
					Go.to(_bg._btnMenu,0.1f,new TweenConfig().
					      floatProp("y",_bg._btnMenu.y+10f).
					      onComplete(delegate (AbstractTween at) {
						
						Go.to(_bg._btnMenu,0.1f,new TweenConfig().
						      floatProp("y",_bg._btnMenu.y-10f).
						      onComplete(delegate (AbstractTween at2) {
							
							_btnBlock = false;
							
							Main.Shared().GoToPage(PageType.Menu);
							
						}));
						
					}));
					
				}
				
				if(_bg._btnRestart._bg.textureRect.Contains(_bg._btnRestart._bg.GetLocalTouchPosition(touch)) && !_btnBlock){
					
					Main.MANAGER_SOUND.PlayTap();
					
					_btnBlock = true;
					
					Go.to(_bg._btnRestart,0.1f,new TweenConfig().
					      floatProp("y",_bg._btnRestart.y+10f).
					      onComplete(delegate (AbstractTween at) {
						
						Go.to(_bg._btnRestart,0.1f,new TweenConfig().
						      floatProp("y",_bg._btnRestart.y-10f).
						      onComplete(delegate (AbstractTween at2) {
							
							_btnBlock = false;
							
							// With no lives left, Restart only plays its animation and the page
							// stays.
							if(Main.MANAGER_LIFES.AreLifesAvailable()){
								
								Main.MANAGER_LIFES.UseOneLife();
								
								Main.Shared().GoToPage(PageType.Game);
								
							}
							
						}));
						
					}));
					
				}
				
				if(_bg._btnShare._bg.textureRect.Contains(_bg._btnShare._bg.GetLocalTouchPosition(touch)) && !_btnBlock){
					
					Main.MANAGER_SOUND.PlayTap();
					
					_btnBlock = true;
					
					Go.to(_bg._btnShare,0.1f,new TweenConfig().
						floatProp("y",_bg._btnShare.y+10f).
						onComplete(delegate (AbstractTween at) {
						
						Go.to(_bg._btnShare,0.1f,new TweenConfig().
							floatProp("y",_bg._btnShare.y-10f).
							onComplete(delegate (AbstractTween at2) {
							
							_btnBlock = false;
							
							Main.MANAGER_SHARING.SharePoints(_thisGamePoints);

						}));
						
					}));
					
				}
				
			}
			
		}
		
	}
	
}
