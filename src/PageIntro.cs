/*
 * Shows a splash screen on a white background. The logo fades in over 3s and its text over 2s
 * after a 1s delay, and the logo tween's completion opens the menu. Any new touch kills both
 * tweens and goes to the menu at once.
 */
using UnityEngine;

public class PageIntro : Page, FMultiTouchableInterface {
	
	private FSprite _logo;
	private FSprite _txt;
	
	public PageIntro():base(){
		
		Futile.instance.camera.backgroundColor = Color.white;

		EnableMultiTouch();
		
	}
	public override void Start(){
		
		this.shouldSortByZ = true;
		
		_logo = new FSprite("zenririo");
		_logo.SetPosition(Futile.screen.halfWidth,Futile.screen.halfHeight);
		_logo.sortZ = 1f;
		_logo.alpha = 0;
		AddChild(_logo);
		
		_txt = new FSprite("zenririo_txt");
		// Places the text below the logo: its centre sits half the logo's height plus one text
		// height under the logo's centre.
		_txt.SetPosition(_logo.x,_logo.y-_logo.height/2f-_txt.height);
		_txt.sortZ = 2f;
		_txt.alpha = 0;
		AddChild(_txt);
		
		Go.to(_logo, 3f, new TweenConfig().
		      floatProp("alpha", 1f).
		      onComplete(delegate (AbstractTween at) {
			
			Main.Shared().GoToPage(PageType.Menu);
			
		}));
		
		Go.to(_txt, 2f, new TweenConfig().
		      setDelay(1f).
		      floatProp("alpha", 1f));
		
	}
	
	public void HandleMultiTouch(FTouch[] touches){
		
		foreach(FTouch touch in touches){
			
			if(touch.phase == TouchPhase.Began){
				
				Go.killAllTweensWithTarget(_logo);
				Go.killAllTweensWithTarget(_txt);
				
				Main.Shared().GoToPage(PageType.Menu);
				
			}
			
		}
		
	}
	
}
