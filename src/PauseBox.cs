/*
 * Builds a modal pause overlay: a dimmed full-screen tile behind a two-layer panel with a title
 * and Back, Menu and Restart buttons, all inside _cont so they scale and fade together. Open sets
 * Main._PAUSE, attaches the box to a given container and shows Restart only when lives remain.
 * Close plays the reverse tween, detaches the box and, unless told otherwise, clears the pause.
 * Button taps and the Escape key are reported through static events shared by every instance, so
 * listeners subscribe on the type rather than on a box. The box never acts on a choice itself;
 * subscribers decide what Back, Menu and Restart do.
 */
using System;
using UnityEngine;

public class PauseBox : FContainer, FSingleTouchableInterface
{
    public delegate void PauseBoxCLickedEvent();
    /// <summary>
    /// These static events fire after a button's press tween finishes; ClickedBack also fires on
    /// Escape. Nothing is raised when no handler is attached.
    /// </summary>
    public static event PauseBoxCLickedEvent ClickedBack;
    public static event PauseBoxCLickedEvent ClickedMenu;
    public static event PauseBoxCLickedEvent ClickedRestart;

    public delegate void PauseBoxOpenCloseEvent();
    /// <summary>
    /// These are raised at the end of Open and at the end of Close's final tween, after Main._PAUSE
    /// and _isOpened have been updated.
    /// </summary>
    public static event PauseBoxOpenCloseEvent OnOpen;
    public static event PauseBoxOpenCloseEvent OnClose;

    private FRepeatSprite _tileBg;
    private FContainer _cont;
    private PopUpBg _bg;
    private PopUpBg _in;

    private ButtonPopUp _btnBack;
    private ButtonPopUp _btnMenu;
    private ButtonPopUp _btnRestart;

    private FLabel _text;

    /// <summary>
    /// This is true from the start of Open until Close's last tween completes, so it stays true
    /// during the closing animation.
    /// </summary>
    public bool _isOpened;    

    public PauseBox()
    {
        OnInit();

        EnableSingleTouch();
    }

    private void OnInit()
    {
        // Background init
        shouldSortByZ = true;

        // The tile is sized to the whole screen and centred on the box's origin, which Open moves
        // to the screen centre, so it covers everything behind the panel.
        _tileBg = new FRepeatSprite("Images/square", Futile.screen.width, Futile.screen.height);
        _tileBg.SetAnchor(0.5f, 0.5f);
        _tileBg.SetPosition(0, 0);
        _tileBg.color = Color.black;
        _tileBg.alpha = 0.8f;
        _tileBg.sortZ = 1;

        AddChild(_tileBg);

        _cont = new FContainer();
        _cont.SetPosition(0, 0);
        _cont.sortZ = 2;

        AddChild(_cont);

        _bg = new PopUpBg(ManagerColor.Get(MyColor.ButtonInside));
        _bg.SetPosition(0, -30);
        _bg.sortZ = 1;

        _cont.AddChild(_bg);

        _in = new PopUpBg(ManagerColor.Get(MyColor.ButtonBackground));
        _in.SetPosition(0, _bg.y);
        _in.sortZ = 2;
        // The inner panel is the same shape scaled to 85%, which leaves a rim of the outer colour
        // around it.
        _in.scale = 0.85f;

        _cont.AddChild(_in);

        _btnBack = new ButtonPopUp(ButtonPopUpType.Back, false);
        // GetHeight reports the unscaled 200-unit background, so with _in at y -30 the buttons sit
        // at -30 - 100 = -130, straddling the panel's lower edge, with the outer buttons 75 units
        // either side of centre.
        _btnBack.SetPosition(_in.x - 75, _in.y - _in.GetHeight() / 2);
        _btnBack.sortZ = 10;

        _cont.AddChild(_btnBack);

        _btnMenu = new ButtonPopUp(ButtonPopUpType.Menu, false);
        _btnMenu.SetPosition(_in.x + 75, _in.y - _in.GetHeight() / 2);
        _btnMenu.sortZ = 10;

        _cont.AddChild(_btnMenu);

        // Restart is created but not added here; Open adds or removes it depending on remaining
        // lives.
        _btnRestart = new ButtonPopUp(ButtonPopUpType.Restart, false);
        _btnRestart.SetPosition(_in.x, _in.y - _in.GetHeight() / 2);
        _btnRestart.sortZ = 10;

        _text = new FLabel("EndGame", "Pause");
        _text.SetPosition(_in.x, _bg.y + 70);
        _text.color = ManagerColor.Get(MyColor.ButtonInside);
        _text.sortZ = 9;

        _cont.AddChild(_text);

        _cont.alpha = 0.8f;
        _cont.scale = 0.85f;
        // The entry tween runs from 85% scale and 0.8 alpha to full size and opacity while sliding
        // to y -30. Open replays the same tween each time the box is shown.
        Go.to(_cont, 0.1f, new TweenConfig().floatProp("scale", 1f).floatProp("alpha", 1f).floatProp("y", -30f));
    }

    public void Close(bool leavePauseAsIs = false)
    {
        // Close
        Go.to(_cont, 0.2f, new TweenConfig().floatProp("x", _cont.x).onComplete(at =>
        {
            Go.to(_tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0));
            Go.to(_cont, 0.1f, new TweenConfig().floatProp("scale", 0.85f).floatProp("alpha", 0.8f).floatProp("y", 0).onComplete(at2 =>
            {
                // Remove from scene
                RemoveFromContainer();

                // leavePauseAsIs keeps Main._PAUSE true after the box is gone, for callers that
                // still need the game halted.
                if (!leavePauseAsIs) Main._PAUSE = false;
                _isOpened = false;

                if (OnClose != null)
                    OnClose();

            }));
        }));
    }

    public void Open(FContainer container)
    {
        _isOpened = true;
        Main._PAUSE = true;

        // The box is placed at the screen centre within the target container. sortZ 1000 puts it
        // above its siblings when that container sorts by z.
        SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
        sortZ = 1000;

        // Restart is offered only while lives are available. RemoveChild here also covers a box
        // that is reopened after lives have run out.
        if (Main.MANAGER_LIFES.AreLifesAvailable())
        {
            _cont.AddChild(_btnRestart);
        }
        else
        {
            _cont.RemoveChild(_btnRestart);
        }

        container.AddChild(this);
        // While registered, Update polls for Escape every frame.
        ListenForUpdate(Update);

        _cont.alpha = 0.8f;
        _cont.scale = 0.85f;
        Go.to(_cont, 0.1f, new TweenConfig().floatProp("scale", 1f).floatProp("alpha", 1f).floatProp("y", -30));

        // The tile starts transparent each time and fades to 0.8 over 0.1 s, matching the panel's
        // entry.
        _tileBg.alpha = 0;
        Go.to(_tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0.8f));

        if (OnOpen != null)
            OnOpen();
    }

    private void Update()
    {
        // Back
        if (Input.GetKeyDown(KeyCode.Escape))
            if (ClickedBack != null)
                ClickedBack();
    }

    public virtual bool HandleSingleTouchBegan(FTouch touch)
    {
        // Back
        if (_btnBack.MyGetTextureRect().Contains(_btnBack.MyGetLocalTouchPosition(touch)))
        {
            _btnBack.Tap();
            // The x-to-itself tween is only a 0.2 s delay, so the Tap animation is seen before the
            // event fires.
            Go.to(_btnBack, 0.2f, new TweenConfig().floatProp("x", _btnBack.x).onComplete(at =>
            {
                if (PauseBox.ClickedBack != null)
                    PauseBox.ClickedBack();
            }));

            return true;
        }

        // Menu
        if (_btnMenu.MyGetTextureRect().Contains(_btnMenu.MyGetLocalTouchPosition(touch)))
        {
            _btnMenu.Tap();
            Go.to(_btnMenu, 0.2f, new TweenConfig().floatProp("x", _btnMenu.x).onComplete(at =>
            {
                if (PauseBox.ClickedMenu != null)
                    PauseBox.ClickedMenu();
            }));

            return true;
        }

        // Restart
        if (_btnRestart.MyGetTextureRect().Contains(_btnRestart.MyGetLocalTouchPosition(touch)))
        {
            _btnRestart.Tap();
            Go.to(_btnRestart, 0.2f, new TweenConfig().floatProp("x", _btnRestart.x).onComplete(at =>
            {
                if (PauseBox.ClickedRestart != null)
                    PauseBox.ClickedRestart();
            }));

            return true;
        }

        return true;         // prevent all touches from going thru while the window is up
    }

    public virtual void HandleSingleTouchMoved(FTouch touch)
    {
    }

    public virtual void HandleSingleTouchEnded(FTouch touch)
    {
    }

    public virtual void HandleSingleTouchCanceled(FTouch touch)
    {
    }
}
