/*
 * Provides a reusable modal message box: a dimming backdrop covering the screen, plus a container
 * holding a two-layer panel, a label and OK and Cancel buttons. Open fills in the message, picks
 * the visible buttons from the type, attaches the box centered in the given container, plays a
 * grow-and-fade-in tween and raises OnOpen. Button taps and the Escape key raise the static
 * ClickedOK or ClickedCancel events with the box's ID. Close plays the reverse tween, detaches the
 * box and raises OnClose.
 */
using System;
using UnityEngine;

public class InfoBox : FContainer, FSingleTouchableInterface
{
	public delegate void InfoBoxCLickedEvent(string s);
 	public delegate void InfoBoxOpenCloseEvent();
	/// <summary>
	/// Static events shared by every InfoBox; handlers receive the ID passed to Open to tell boxes
	/// apart.
	/// </summary>
	public static event InfoBox.InfoBoxCLickedEvent ClickedOK;
	public static event InfoBox.InfoBoxCLickedEvent ClickedCancel;
	public static event InfoBox.InfoBoxOpenCloseEvent OnOpen;
	public static event InfoBox.InfoBoxOpenCloseEvent OnClose;
	FRepeatSprite _tileBg;
	FContainer _cont;
	PopUpBg _bg;
	PopUpBg _in;
	ButtonPopUp _btnOK;
	ButtonPopUp _btnCancel;
	FLabel _text;
	InfoBoxType _type;
	string _ID;
	public bool _isOpened;
	
	public InfoBox()
	{
		OnInit();
		
		EnableSingleTouch();
	}
	
	private void OnInit()
	{	
		shouldSortByZ = true;
		
		_tileBg = new FRepeatSprite("Images/square", Futile.screen.width, Futile.screen.height);
		_tileBg.SetAnchor(0.5f, 0.5f);
		_tileBg.SetPosition(0f, 0f);
		_tileBg.color = Color.black;
		_tileBg.alpha = 0.8f;
		_tileBg.sortZ = 1f;
		AddChild(_tileBg);
		
		_cont = new FContainer();
		_cont.SetPosition(0f, 0f);
		_cont.sortZ = 2f;
		AddChild(_cont);
		
		_bg = new PopUpBg(ManagerColor.Get(MyColor.ButtonInside));
		_bg.SetPosition(0f, -30f);
		_bg.sortZ = 1f;
		_cont.AddChild(_bg);
		
		_in = new PopUpBg(ManagerColor.Get(MyColor.ButtonBackground));
		_in.SetPosition(0f, _bg.y);
		_in.sortZ = 2f;
		_in.scale = 0.85f;
		_cont.AddChild(_in);
		
		_btnCancel = new ButtonPopUp(ButtonPopUpType.Cancel, false);
		// With CancelOK the buttons sit 75 points either side of center; with a single button it
		// is centered. Both sit on the bottom edge of the inner panel.
		_btnCancel.SetPosition(_in.x - (_type == InfoBoxType.CancelOK ? 75f : 0f), _in.y - _in.GetHeight()/2f);
		_btnCancel.sortZ = 10f;
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.Cancel)
		{
			_cont.AddChild(_btnCancel);
		}
		
		_btnOK = new ButtonPopUp(ButtonPopUpType.OK, false);
		_btnOK.SetPosition(_in.x + (_type == InfoBoxType.CancelOK ? 75f : 0f), _in.y - _in.GetHeight()/2f);
		_btnOK.sortZ = 10f;
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.OK)
		{
			_cont.AddChild(_btnOK);
		}
		
		_text = new FLabel("Small", string.Empty);
		_text.SetPosition(_in.x, _in.y);
		_text.color = ManagerColor.Get(MyColor.DescriptionText);
		_text.sortZ = 9f;
		_cont.AddChild(_text);
		
		//open effect
		_cont.alpha = 0.8f;
		_cont.scale = 0.85f;
		Go.to(_cont, 0.1f,
		      new TweenConfig()
		      .floatProp("scale", 1.0f)
		      .floatProp("alpha", 1.0f)
		      .floatProp("y", -30)
		      );
		
	}
	
	public void Close()
	{
		// The first tween targets the current x, so it only waits 0.2 seconds before the
		// shrink-and-fade that mirrors the open effect.
		Go.to(_cont, 0.2f,
		      new TweenConfig()
		      .floatProp("x", _cont.x)
		      .onComplete((AbstractTween at) => {
				Go.to(_cont, 0.1f,
			      new TweenConfig()
			      .floatProp("scale", 0.85f)
			      .floatProp("alpha", 0.8f)
			      .floatProp("y", 0)
			      .onComplete((AbstractTween at2) => {
			      		// Detaching, clearing the text and resetting _isOpened happen only after
			      		// the closing tween finishes, and OnClose fires last.
			      		RemoveFromContainer();
						_cont.RemoveChild(_btnCancel);
						_text.text=string.Empty;
						_isOpened = false;
						if (OnClose != null) {OnClose();}
			      })
			      );
		      })
		      );
		
	}
	
	public void Open(string message, FContainer container, string ID = "InfoBox", InfoBoxType type = InfoBoxType.CancelOK)
	{
		_isOpened = true;
		_ID = ID;
		_text.text = message;
		_type = type;
		_btnCancel.SetPosition(_in.x - (_type == InfoBoxType.CancelOK ? 75f : 0f), _in.y - _in.GetHeight()/2f);
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.Cancel)
		{
			_cont.AddChild(_btnCancel);
		}
		_btnOK.SetPosition(_in.x + (_type == InfoBoxType.CancelOK ? 75f : 0f), _in.y - _in.GetHeight()/2f);
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.OK)
		{
			_cont.AddChild(_btnOK);
		}
		
		// Centered on screen in the given container's coordinates, with sortZ 1000 so it draws
		// above siblings when that container sorts by z.
		SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
		sortZ = 1000f;
		container.AddChild(this);
		
		//open effect
		_cont.alpha = 0.8f;
		_cont.scale = 0.85f;
		Go.to(_cont, 0.1f,
		      new TweenConfig()
		      .floatProp("scale", 1.0f)
		      .floatProp("alpha", 1.0f)
		      .floatProp("y", -30)
		      );
		
		ListenForUpdate(Update);
		if (OnOpen != null) {OnOpen();}
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			// Escape counts as OK only for an OK-only box; for the other types it counts as
			// Cancel.
			if (_type == InfoBoxType.OK)
			{
				if (ClickedOK != null) {ClickedOK(_ID);}
			}
			else
			{
				if (ClickedCancel != null) {ClickedCancel(_ID);}
			}
			
        }
	}
	
	public void UpdateColors()
	{
		_bg.SetColor(ManagerColor.Get(MyColor.ButtonInside));
		_in.SetColor(ManagerColor.Get(MyColor.ButtonBackground));
		_btnCancel.UpdateColors();
		_btnOK.UpdateColors();
		_text.color = ManagerColor.Get(MyColor.ButtonInside);
	}
	
	#region FSingleTouchableInterface implementation
	
	public virtual bool HandleSingleTouchBegan(FTouch touch) 
	{
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.Cancel)
		{
			if (_btnCancel.MyGetTextureRect().Contains(_btnCancel.MyGetLocalTouchPosition(touch)))
	        {
				_btnCancel.Tap();
				if (ClickedCancel != null) {ClickedCancel(_ID);}
				return true;
	        }
		}
		if(_type == InfoBoxType.CancelOK || _type == InfoBoxType.OK)
		{
			if (_btnOK.MyGetTextureRect().Contains(_btnOK.MyGetLocalTouchPosition(touch)))
	        {
				_btnOK.Tap();
				if (ClickedOK != null) {ClickedOK(_ID);}
				return true;
	        }
		}
		// Returning true even when no button was hit claims every touch that begins while the box
		// is enabled for touch.
		return true;
	}
	
	public virtual void HandleSingleTouchMoved(FTouch touch) {}
	public virtual void HandleSingleTouchEnded(FTouch touch) {}
	public virtual void HandleSingleTouchCanceled(FTouch touch) {}
	#endregion
}
