/*
 * Runs one round of play. Start clears the pause flag, starts point tracking and builds the HUD,
 * hero, goal cloud and flying ice creams. It also subscribes to the static PauseBox events, which
 * End must remove. Each frame, Update maps the remaining time to the hero's emotion, ends the game
 * when time runs out and opens the pause box on Escape. Tapping an ice cream that matches the
 * cloud's goal awards coins and points, animates a munch and sets a new goal with a full timer. A
 * wrong tap ends the game. EndGame sets Main._PAUSE, which blocks further matches and updates,
 * fades the HUD and then moves to the end page.
 */
using UnityEngine;

public class PageGame : Page, FMultiTouchableInterface {
	
	private BackgroundManager _backgroundManager;
	private PowerTimeBar _powerTimeBar;
	private CoinsBar _coinsBar;
	private PointsBar _pointsBar;
	private Hero _hero;
	private FoodCloud _foodCloud;
	private FlyingIceCreams _flyingIC;
	
	/// <summary>
	/// Holds the newest munch copy. Munchk also captures each copy in a local, so overlapping
	/// animations each remove their own sprite.
	/// </summary>
	private IceCream _iceCreamToMunchk;
	
	private PauseBox _pauseBox;

	public PageGame():base(){

		EnableMultiTouch();
		ListenForUpdate(this.Update);

	}

	public override void Start(){

		this.shouldSortByZ = true;
		
		// Clears the flag that a previous EndGame left set. Without this, Update and DidMatched
		// would stay inactive.
		Main._PAUSE = false;

		Main.MANAGER_POINTS.ThisGameStart();
		
		_backgroundManager = BackgroundManager.Shared();
		_backgroundManager.SetPosition(0f, 0f);
		_backgroundManager.sortZ = 1f;
		AddChild(_backgroundManager);
		
		_powerTimeBar = new PowerTimeBar();
		_powerTimeBar.SetPosition(25f, Futile.screen.height-10f-_powerTimeBar.GetHeight()/2f);
		_powerTimeBar.sortZ = 20f;
		AddChild(_powerTimeBar);
		_powerTimeBar.Restart();
		
		_coinsBar = new CoinsBar();
		_coinsBar.SetPosition(Futile.screen.width-5,Futile.screen.height-5-10);
		_coinsBar.sortZ = 20f;
		AddChild(_coinsBar);

		_pointsBar = new PointsBar(false);
		_pointsBar.SetPosition(Futile.screen.halfWidth, _powerTimeBar.y-40f);
		_pointsBar.sortZ = 20f;
		AddChild(_pointsBar);

		_hero = new Hero (Main.MANAGER_GAME.GetHeroType());
		_hero.SetPosition(Futile.screen.halfWidth, _powerTimeBar.y-60-_hero.GetHeight()/2);
		_hero.sortZ = 10f;
		_hero.SetEmotion(HeroEmotion.Happy);
		AddChild(_hero);

		_foodCloud = new FoodCloud();
		_foodCloud.SetPosition(_hero.x+60f,_hero.y-_hero.GetHeight()/2+10);
		_foodCloud.sortZ = 11f;
		AddChild(_foodCloud);

		_flyingIC = new FlyingIceCreams();
		_flyingIC.SetPosition(0f, 0f);
		_flyingIC.sortZ = 30f;
		AddChild(_flyingIC);
		
		_pauseBox = new PauseBox();
		// The events are static, so handlers added here outlive the page until End removes them.
		PauseBox.ClickedBack += eventPauseBoxClickedBack;
		PauseBox.ClickedMenu += eventPauseBoxClickedMenu;
		PauseBox.ClickedRestart += eventPauseBoxClickedRestart;
		PauseBox.OnOpen += eventPauseBoxOnOpen;
		PauseBox.OnClose += eventPauseBoxOnClose;
		
		if(Main.FIRSTTIME){
			TutorialBox _tutorialBox = new TutorialBox();
			_tutorialBox.Open(this);
		}

		Main.MANAGER_GAME.IncrementGamesEnought();
		
	}

	public override void End(){
		
		PauseBox.ClickedBack -= eventPauseBoxClickedBack;
		PauseBox.ClickedMenu -= eventPauseBoxClickedMenu;
		PauseBox.ClickedRestart -= eventPauseBoxClickedRestart;
		PauseBox.OnOpen -= eventPauseBoxOnOpen;
		PauseBox.OnClose -= eventPauseBoxOnClose;
		
	}

	void Update ()
	{

		if(!_hero._immaMunching && !Main._PAUSE){
			// The checks run in ascending order and each true one overwrites the last, so the
			// highest threshold passed wins. At 0.65 the hero ends up Happy. At 0.05 or below
			// nothing matches and the previous emotion stays. The block is skipped while munching
			// so the munch emotion is not replaced.
			if(_powerTimeBar.GetPercentage()>0.05f)			_hero.SetEmotion(HeroEmotion.StarvingCryingEndOfTheWorld);
			if(_powerTimeBar.GetPercentage()>0.2f)			_hero.SetEmotion(HeroEmotion.Sad);
			if(_powerTimeBar.GetPercentage()>0.4f)			_hero.SetEmotion(HeroEmotion.ItsOk);
			if(_powerTimeBar.GetPercentage()>0.6f)			_hero.SetEmotion(HeroEmotion.Happy);
			if(_powerTimeBar.GetPercentage()>0.8f)			_hero.SetEmotion(HeroEmotion.SuperAwesomeFullTummyHappienoza);
		}

		// EndGame sets _PAUSE, so the game ends once while the end page is on its way.
		if(_powerTimeBar.NoMoreTime() && !Main._PAUSE){
			EndGame();
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && !Main._PAUSE){
			_pauseBox.Open(this);
		}

	}

	/// <summary>
	/// Does nothing while paused, so taps after EndGame or behind a pause are ignored. The tapped
	/// ice cream is compared with the cloud's current goal by set and type.
	/// </summary>
	void DidMatched(IceCream ic){
		
		if(!Main._PAUSE){
		
			bool iIsIt = false;
			
			if(ic.IsTheSameSetAndType(_foodCloud._icecream)){
				iIsIt = true;
				
				Main.MANAGER_SOUND.PlayTap();
			}else{
				Main.MANAGER_SOUND.PlayTapBad();
			}
			ic.Touched(iIsIt);
			if(iIsIt){

				switch(Main.MANAGER_GAME.GetHeroType()){
				case(HeroType.Cat):		Main.MANAGER_SOUND.PlayKitty();		break;
				case(HeroType.Dog):		Main.MANAGER_SOUND.PlayPuppy();		break;
				case(HeroType.Sheep):	Main.MANAGER_SOUND.PlaySheepy();	break;
				case(HeroType.Pig):		Main.MANAGER_SOUND.PlayPiggy();		break;
				case(HeroType.Batty):	Main.MANAGER_SOUND.PlayBatty();	break;
				case(HeroType.Rudolf):	Main.MANAGER_SOUND.PlayRudolf();	break;
				}

				int _myCoins;
				// Coins depend on the emotion at tap time, before Munchk changes it. Happy gives
				// 3, doubled to 6 for Pig. Munchking or starving gives 0.
				switch(_hero.GetEmotion()){
				case(HeroEmotion.SuperAwesomeFullTummyHappienoza):	_myCoins = 4;	break;
				case(HeroEmotion.Happy):							_myCoins = 3;	break;
				case(HeroEmotion.ItsOk):							_myCoins = 2;	break;
				case(HeroEmotion.Sad):								_myCoins = 1;	break;
				default:											_myCoins = 0;	break;
				}

				Main.MANAGER_COINS.AddCoins(_myCoins*(Main.MANAGER_GAME.GetHeroType()==HeroType.Pig?2:1),false);

				// Points are based on the bar percentage read before IceCreamMatched refills the
				// timer.
				Main.MANAGER_POINTS.AddThisGamePoints(_powerTimeBar.GetPercentage());
				
				Munchk(ic);
				
				IceCreamMatched();
				
				// The tapped original shrinks to nothing over 0.05s and is then removed from the
				// flying set. The copy made by Munchk is the sprite that flies to the hero.
				Go.to(ic, 0.05f, new TweenConfig().floatProp("scale", 0f).onComplete(delegate (AbstractTween at) {
					_flyingIC.RemoveIceCream(ic);
				}));
				
			}else{
				
				// Rudolf gets 10% of this game's points, rounded up, before the game ends. For
				// example, 37 points gives ceil(3.7) = 4 coins.
				if(Main.MANAGER_GAME.GetHeroType()==HeroType.Rudolf){
					
					int _reward = (int)System.Math.Ceiling((0.1f*Main.MANAGER_POINTS.GetThisGamePoints())) ;
					Debug.Log(_reward);
					Main.MANAGER_COINS.AddCoins(_reward,false);
					
				}
				
				EndGame();
				
			}
			
		}

	}
	
	void Munchk(IceCream ic){
		
		// Makes a still copy at the tapped spot with the inner sprite's rotation. After 0.05s it
		// moves over 0.5s to 30 units below the hero's centre, shrinking to 0.2 and fading to 0.3,
		// then it is removed and the hero is set to Munchking.
		_iceCreamToMunchk = new IceCream(ic._set,IceCreamDirection.ToTheLeft,ic._iceCreamNum,false, false);
		_iceCreamToMunchk.rotation = ic._icecream.rotation;
		_iceCreamToMunchk.SetPosition(ic.x,ic.y);
		_iceCreamToMunchk.sortZ = 20f;
		AddChild(_iceCreamToMunchk);
		IceCream _thisCopy = _iceCreamToMunchk;
		
		Go.to(_iceCreamToMunchk, 0.5f, new TweenConfig().
		      setDelay(0.05f).
		      floatProp("x", _hero.x).
		      floatProp("y", _hero.y-30f).
		      floatProp("scale", 0.2f).
		      floatProp("alpha", 0.3f).
		      onComplete(delegate (AbstractTween at) {
			    RemoveChild(_thisCopy);
				
				_hero.SetEmotion(HeroEmotion.Munchking);
		}));
		
	}
	/// <summary>
	/// Must run after coins and points are read, since restarting the bar changes the percentage
	/// they depend on.
	/// </summary>
	void IceCreamMatched(){
		
		_foodCloud.NextGoal();
		
		_powerTimeBar.Restart();
		
	}

	void EndGame(){
		
		Main.MANAGER_SOUND.PlayTapBad();
		
		_hero.SetEmotion(HeroEmotion.StarvingCryingEndOfTheWorld);
		
		Go.to(_powerTimeBar, 0.1f, new TweenConfig().
		      setDelay(0.2f).
		      floatProp("alpha", 0f));
		
		Go.to(_coinsBar, 0.1f, new TweenConfig().
		      setDelay(0.2f).
		      floatProp("alpha", 0f));
		
		Go.to(_flyingIC, 0.1f, new TweenConfig().
		      setDelay(0.2f).
		      floatProp("alpha", 0f));
		
		Go.to(_pointsBar, 0.1f, new TweenConfig().
		      setDelay(0.2f).
		      floatProp("alpha", 0f));
		
		Go.to(_foodCloud, 0.1f, new TweenConfig().
		      setDelay(0.2f).
		      floatProp("alpha", 0f));
		
		// Set at once, before the fades finish, so later frames skip EndGame and the emotion
		// updates, and taps are ignored.
		Main._PAUSE = true;
		
		// A tween to the current x changes nothing; it works only as a 0.3s delay before the end
		// page.
		Go.to(_backgroundManager, 0.3f, new TweenConfig().
		      floatProp("x",_backgroundManager.x).
		      onComplete(delegate (AbstractTween at) {
			
			Main.Shared().GoToPage(PageType.End);
			
		}));
		
	}
	
	public void HandleMultiTouch(FTouch[] touches){
		
		foreach(FTouch touch in touches){
			
			if(touch.phase == TouchPhase.Began){
				
				// Pauses the timer first, then opens the pause box after a 0.1s tween that does
				// nothing but wait.
				if(_powerTimeBar._powerBg.textureRect.Contains(_powerTimeBar._powerBg.GetLocalTouchPosition(touch))){
					
					Main.MANAGER_SOUND.PlayTap();
					
					_powerTimeBar.PauseTap();
					Go.to(_powerTimeBar, 0.1f, new TweenConfig().
					      floatProp("x", _powerTimeBar.x).
					      onComplete(delegate (AbstractTween at) {
						
						_pauseBox.Open(this);
						
					}));
					
				}

				// Walks the list from the end and stops at the first hit, so only one ice cream
				// per touch is judged. Where several overlap, the one latest in the list wins.
				for(int i=_flyingIC._icecreams.Count-1;i>=0;i--){
					
					IceCream _ic = _flyingIC._icecreams[i];
					
					Vector2 posT = _ic.GlobalToLocal(touch.position);
					
					if(_ic._selection.textureRect.Contains(posT)){
						
						DidMatched(_ic);

						break;
						
					}
					
				}
				
			}
			
		}
		
	}
	private void eventPauseBoxClickedBack(){
		
		_pauseBox.Close(false);
		
	}
	/// <summary>
	/// Ends the game's point tracking after leaving for the menu, without going through EndGame.
	/// </summary>
	private void eventPauseBoxClickedMenu(){
		
		_pauseBox.Close(false);
		
		Main.Shared().GoToPage(PageType.Menu);
		
		Main.MANAGER_POINTS.ThisGameEnd();
		
	}
	/// <summary>
	/// Restart needs a spare life. If none is left, the box stays open and nothing happens.
	/// </summary>
	private void eventPauseBoxClickedRestart(){
		
		if(Main.MANAGER_LIFES.AreLifesAvailable()){
			
			Main.MANAGER_POINTS.ThisGameEnd();
			
			Main.MANAGER_LIFES.UseOneLife();
			
			Main.Shared().GoToPage(PageType.Game);
			
			_pauseBox.Close(true);
			
		}
		
	}
	/// <summary>
	/// Turns this page's touch handling off while the box is open, so ice creams behind it cannot
	/// be tapped. OnClose turns it back on.
	/// </summary>
	private void eventPauseBoxOnOpen(){

		DisableMultiTouch();
		
	}
	private void eventPauseBoxOnClose(){
		
		EnableMultiTouch();
		
	}
	
}
