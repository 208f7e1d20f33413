/*
 * Shows a modal pop-up that offers extra lives through a reward video or a store purchase, or
 * shows a connection notice when the store is unreachable. The constructor builds all nodes once.
 * Open attaches the buttons that apply, disables the chosen touch modes on the parent container,
 * adds the box and animates it in. Taps and Escape lead to Close, which animates out, detaches the
 * box, restores the parent's touch modes and raises OnClose, so Open must run first.
 */
using UnityEngine;
using System;

public class LifeBox : FContainer, FSingleTouchableInterface
{
	public delegate void               LifeBoxOpenCloseEvent();
	/// <summary>
	/// Both events are static, so listeners hear every LifeBox; OnOpen fires at the end of Open and
	/// OnClose after the close animation finishes.
	/// </summary>
	public static event LifeBoxOpenCloseEvent OnOpen;
	public static event LifeBoxOpenCloseEvent OnClose;
	
	private FRepeatSprite _tileBg;
	private FContainer _cont;
	
	private PopUpBg _bg;
	private PopUpBg _in;
	private ButtonPopUp _btnCancel;
	private ButtonRound _btnWatchAd;
	private ButtonRound _btnBuyLives;


	private FLabel _text;
	private FContainer _parentContainer;
	
	/// <summary>
	/// These flags record which touch modes Open disabled on the parent, so Close re-enables
	/// exactly those.
	/// </summary>
	private bool _sTouch = false;
	private bool _mTouch = false;
	
	public LifeBox() : base()
	{
		OnInit(); 
		EnableSingleTouch(); 
	}
	
	private void OnInit()
	{
		this.shouldSortByZ = true;
		
		// This screen-sized black layer starts transparent, and Open fades it to 0.8 alpha to dim
		// the page behind.
		this._tileBg = new FRepeatSprite("Images/square", Futile.screen.width, Futile.screen.height);
		this._tileBg.SetAnchor(0.5f, 0.5f);
		this._tileBg.SetPosition(0, 0);
		this._tileBg.color = Color.black;
		this._tileBg.alpha = 0f;
		this._tileBg.sortZ = 1;
		AddChild(this._tileBg);
		
		this._cont = new FContainer();
		this._cont.SetPosition(0, 0);
		this._cont.sortZ = 2;
		AddChild(this._cont);
		
		//Colors
		this._bg = new PopUpBg(ManagerColor.Get(MyColor.ButtonInside));
		this._bg.SetPosition(0, -30);
		this._bg.sortZ = 1;
		this._cont.AddChild(this._bg);
		
		this._in = new PopUpBg(ManagerColor.Get(MyColor.ButtonBackground));
		this._in.SetPosition(0, this._bg.y);
		this._in.sortZ = 2;
		this._in.scale = 0.85f;
		this._cont.AddChild(this._in);
		
		this._btnCancel = new ButtonPopUp(ButtonPopUpType.Cancel, false);
		// Centres the cancel button on the inner panel's bottom edge, half the panel's height
		// below its centre.
		this._btnCancel.SetPosition(_in.x, this._in.y - this._in.GetHeight() / 2);
		this._btnCancel.sortZ = 10;
		this._cont.AddChild(this._btnCancel);
		
		this._btnWatchAd = new ButtonRound(ButtonRoundType.WatchAd, string.Empty);
		this._btnWatchAd.SetPosition(_in.x - 65, this._in.y + 15);
		this._btnWatchAd.sortZ = 11;
		
		this._btnBuyLives = new ButtonRound(ButtonRoundType.BuyLives, Main.MANAGER_STORE.GetPrice(StoreProductIDs.LIVES));
		this._btnBuyLives.SetPosition(_in.x + 65, this._in.y + 15);
		this._btnBuyLives.sortZ = 11;
		
		this._text = new FLabel("Small", "Can't connect to the store.\n\n Please check device settings\nor internet connection.");
		this._text.SetPosition(_in.x, _in.y);
		this._text.color = ManagerColor.Get(MyColor.DescriptionText); 
		this._text.sortZ = 9;
	}
	
	public void Close()
	{
		// Tweening x to its current value moves nothing; it acts as a 0.2 s pause before the
		// fade-out starts.
		Go.to(this._cont, 0.2f, new TweenConfig().floatProp("x", this._cont.x).onComplete(delegate(AbstractTween at) {
			Go.to(this._tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0f));
			
			Go.to(this._cont, 0.1f, new TweenConfig()
			      .floatProp("scale", 0.85f)
			      .floatProp("alpha", 0.8f)
			      .floatProp("y", 0f)
			      .onComplete(delegate(AbstractTween at2) {
				RemoveFromContainer();
				
				if (this._mTouch)
				{
					this._parentContainer.EnableMultiTouch();
				}
				
				if (this._sTouch)
				{
					this._parentContainer.EnableSingleTouch();
				}
				
				if (OnClose != null) {OnClose();}
			}));
		}));
	}

	public void Open (FContainer container, bool transparentBG, bool multiTouch = false, bool singleTouch = false)
	{
		this._sTouch = singleTouch;
		this._mTouch = multiTouch;
		
		if (transparentBG)
		{
			this._tileBg.isVisible = false;
		}

		// Buttons appear only with no store connection error and billing supported. With a life
		// video available, both sit 65 units either side of centre; otherwise the buy button sits
		// alone in the centre. In every other case only the notice label shows.
		if (!Main.MANAGER_STORE.IsConnectionError() && Main.MANAGER_STORE.IsBillingSupported())
		{
			if (Main.MANAGER_WATCHAD.IsAvailable(WatchAdForRewardType.Life))
			{
				this._btnWatchAd.SetPosition(_in.x - 65, this._in.y + 30);
				this._btnBuyLives.SetPosition(_in.x + 65, this._in.y + 30);
				this._cont.AddChild(this._btnWatchAd);
				this._cont.AddChild(this._btnBuyLives);
			}
			else
			{
				this._btnBuyLives.SetPosition(_in.x, this._in.y + 30);
				this._cont.AddChild(this._btnBuyLives);
			}
		}
		else
		{
			this._cont.AddChild(this._text);
		}
		
		this._parentContainer = container;
		
		if (this._mTouch)
		{
			this._parentContainer.DisableMultiTouch();
		}
		
		if (this._sTouch)
		{
			this._parentContainer.DisableSingleTouch();
		}

		SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
		this.sortZ = 1000;
		
		this._parentContainer.AddChild(this);
		
		ListenForUpdate(Update);
		
		// The panel starts shrunk and faded, then grows while sliding to y -30; Close tweens it
		// back to y 0.
		this._cont.alpha = 0.8f;
		this._cont.scale = 0.85f;
		Go.to(this._cont, 0.1f, new TweenConfig().floatProp("scale", 1f).floatProp("alpha", 1f).floatProp("y", -30f));
		
		this._tileBg.alpha = 0f;
		
		Go.to(this._tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0.8f));
		
		if (OnOpen != null) {OnOpen();}
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape, which is also Android's back key in Unity, closes at once without the tap
			// delay.
			this._btnCancel.Tap();
			Close();
		}
	}
	
	// 
	// Touches
	//
	
	public bool HandleSingleTouchBegan(FTouch touch)
	{
		// Buttons are tested in the order cancel, watch ad, buy. A hit waits 0.2 s through a no-op
		// tween so the tap feedback shows before the action and Close run.
		if (this._btnCancel.MyGetTextureRect().Contains(this._btnCancel.MyGetLocalTouchPosition(touch)))
		{
			this._btnCancel.Tap();
			Go.to(this._btnCancel, 0.2f, new TweenConfig().floatProp("x", this._btnCancel.x).onComplete(delegate(AbstractTween at) {
				Close();
			}));
			
			return true;
		}
		
		// Unlike cancel, the round buttons also need CanTouch to pass.
		if (this._btnWatchAd.MyGetTextureRect().Contains(this._btnWatchAd.MyGetLocalTouchPosition(touch)) && this._btnWatchAd.CanTouch())
		{
			this._btnWatchAd.Tap();
			Go.to(this._btnWatchAd, 0.2f, new TweenConfig().floatProp("x", this._btnWatchAd.x).onComplete(delegate(AbstractTween at) {
				Main.MANAGER_WATCHAD.WatchVideoForReward(WatchAdForRewardType.Life);
				Close();
			}));
			return true;
		}
		
		if (this._btnBuyLives.MyGetTextureRect().Contains(this._btnBuyLives.MyGetLocalTouchPosition(touch)) && this._btnBuyLives.CanTouch())
		{
			this._btnBuyLives.Tap();
			Go.to(this._btnBuyLives, 0.2f, new TweenConfig().floatProp("x", this._btnBuyLives.x).onComplete(delegate(AbstractTween at) {
				Main.MANAGER_STORE.Buy(StoreProductIDs.LIVES);
				Close();
			}));
			return true;
		}
		
		
		// Returning true on a miss keeps the touch, so it does not reach the page below.
		return true;
	}
	
	public void HandleSingleTouchMoved(FTouch touch){}
	public void HandleSingleTouchEnded(FTouch touch){}
	public void HandleSingleTouchCanceled(FTouch touch){}
}
