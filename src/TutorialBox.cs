/*
 * Two-step tutorial overlay shown over a game container. Open pauses the game, turns off the
 * container's multi-touch and fades in a dimmed backdrop and panel, and each single touch the
 * overlay receives calls Next. The first tap swaps the hint and stacks the sample ice creams; the
 * second saves the first-run flag and calls Close. Close animates out and then reverses Open's
 * changes, so Open must run first.
 */
using UnityEngine;

public class TutorialBox : FContainer , FSingleTouchableInterface {

    // declare
    private FRepeatSprite _tileBg;
    private FContainer _cont;
    private PopUpBg _bg;
    private PopUpBg _in;
    private FContainer _parentContainer;
    private int _step;
    private FLabel txt;
    private FSprite img1, img2, img3;

    public TutorialBox() {
        OnInit();
        EnableSingleTouch();
    }

    /**
        @desc method called when instance is created for the first time
    **/
    private void OnInit() {
        // Children are ordered by sortZ, so the dimming tile (1) sits under the panel container
        // (2), and inside it the text and images (10 to 13) draw above both backgrounds.
        shouldSortByZ = true;
		_tileBg = new FRepeatSprite("Images/square", Futile.screen.width , Futile.screen.height);
		_tileBg.SetAnchor(0.5f,0.5f);
        _tileBg.SetPosition(0f, 0f);
        _tileBg.color = Color.black;
        _tileBg.alpha = 0f;
        _tileBg.sortZ = 1f;
        AddChild(_tileBg);

        _cont = new FContainer();
        _cont.SetPosition(0f,0f);
        _cont.sortZ = 2f;
        AddChild(_cont);

        _bg = new PopUpBg(ManagerColor.Get(MyColor.ButtonInside));
        _bg.SetPosition(0f,-30f);
        _bg.sortZ = 1f;
        _cont.AddChild(_bg);

        _in = new PopUpBg(ManagerColor.Get(MyColor.ButtonBackground));
        _in.SetPosition(0f,_bg.y);
        _in.sortZ = 2f;
        _in.scale = 0.85f;
        _cont.AddChild(_in);

         txt = new FLabel("Small", "Ice creams are flying by.\n\nTap the ice cream your pet wants to eat\nbefore time runs out!");
         txt.SetPosition(_in.x,_in.y + 30f);
         txt.alignment = FLabelAlignment.Center;
         txt.color = ManagerColor.Get(MyColor.DescriptionText);
         txt.sortZ = 10f;
         _cont.AddChild(txt);

         img1 = new FSprite("ic_0_1");
         img1.SetPosition(_in.x - 75f, _in.y - 40f);
         img1.rotation = RXRandom.Int(360);
         img1.sortZ = 11f;
         _cont.AddChild(img1);

         img2 = new FSprite("ic_0_6");
         img2.SetPosition(_in.x, img1.y);
         img2.rotation = RXRandom.Int(360);
         img2.sortZ = 12f;
         _cont.AddChild(img2);

         img3 = new FSprite("ic_0_5");
         img3.SetPosition(_in.x + 75f, img1.y);
         img3.rotation = RXRandom.Int(360);
         img3.sortZ = 13f;
         _cont.AddChild(img3);
}

    private void Next() {
        Main.MANAGER_SOUND.PlayTap();
        _step++;

        // Moving the outer images onto img2's x stacks all three in one spot for the second hint.
        if (_step == 1) {
            txt.text = "Avoid to tap on several ice creams!";
            img1.x = img2.x;
            img3.x = img2.x;
        }

        if (_step == 2) {
            // Stores FirstRun for later launches and clears Main.FIRSTTIME for the current
            // session.
            PlayerPrefs.SetInt("FirstRun",1);
            Main.FIRSTTIME = false;
            Close();
        }
    }

    public void Close() {
        // Tweening x to its current value changes nothing visible and only delays the fade-out by
        // 0.2 seconds.
        Go.to(_cont, 0.2f, new TweenConfig().floatProp("x", _cont.x, false).onComplete(delegate(AbstractTween at) {
            Go.to(_tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0f, false));
            Go.to(_cont, 0.1f, new TweenConfig().floatProp("scale", 0.85f, false).floatProp("alpha", 0.8f, false).floatProp("y", 0f, false).onComplete(delegate(AbstractTween at2)
            {
                // Runs only after the shrink finishes: detaches the overlay, gives multi-touch
                // back to the parent and unpauses, reversing Open.
                RemoveFromContainer();
                _parentContainer.EnableMultiTouch();
                Main._PAUSE = false;
            }));
        }));
	}

	public void Open(FContainer container) {
        Main._PAUSE = true;
        _parentContainer = container;
        _parentContainer.DisableMultiTouch();
        SetPosition(Futile.screen.halfWidth, Futile.screen.halfHeight);
        sortZ = 1000f;
        _parentContainer.AddChild(this);

        _cont.alpha = 0.8f;
        _cont.scale = 0.85f;
        Go.to(_cont, 0.1f, new TweenConfig().floatProp("scale", 1f, false).floatProp("alpha", 1f, false).floatProp("y", -30f, false));

        _tileBg.alpha = 0f;
        Go.to(_tileBg, 0.1f, new TweenConfig().floatProp("alpha", 0.8f, false));
    }

    public virtual bool HandleSingleTouchBegan(FTouch touch)
	{
		// Returning true claims the touch; Moved, Ended and Canceled need no handling because each
		// tap acts on touch-begin.
		Next();
		return true;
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
