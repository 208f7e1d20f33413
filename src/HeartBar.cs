/*
 * Draws a full-width bar of five hearts that mirrors the life manager each frame. Update reads the
 * number of lives: that many hearts from the left are full, the next one shows progress toward the
 * next life, and the rest are empty. The label shows the countdown text unless all five are
 * available.
 */
using UnityEngine;

public class HeartBar : FContainer
{
	FRepeatSprite _bg;
	Life _life1;
	Life _life2;
	Life _life3;
	Life _life4;
	Life _life5;
	FLabel _label;
	float _width = Futile.screen.width;
	float _height = 70;
	
	public HeartBar()
	{
		OnInit();
		ListenForUpdate(Update);
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		_bg = new FRepeatSprite("Images/square", _width, _height);
		_bg.SetPosition(0f, 0f);
		// Anchored at its top center, the bar hangs 70 points down from the container origin;
		// hearts sit at y -25 and the label 10 points above the bar's bottom.
		_bg.SetAnchor(0.5f, 1f);
		_bg.sortZ = 1f;
		_bg.color = ManagerColor.Get(MyColor.ButtonBackground);
		AddChild(_bg);
		
		_life3 = new Life();
		_life3.SetPosition(_bg.x, -25);
		_life3.sortZ = 10f;
		AddChild(_life3);
		// Spacing between heart centers: with a 640 wide bar and 60 wide hearts, (320 - 65) / 2 =
		// 127.5, so the outer hearts land at ±255 around the middle one.
		float dist = ((_bg.width/2) - (_life3.GetWidth()+5f))/2;
		
		_life2 = new Life();
		_life2.SetPosition(_bg.x-dist, -25);
		_life2.sortZ = 10f;
		AddChild(_life2);
		
		_life1 = new Life();
		_life1.SetPosition(_bg.x-dist*2, -25);
		_life1.sortZ = 10f;
		AddChild(_life1);
		
		_life4 = new Life();
		_life4.SetPosition(_bg.x+dist, -25);
		_life4.sortZ = 10f;
		AddChild(_life4);
		
		_life5 = new Life();
		_life5.SetPosition(_bg.x+dist*2, -25);
		_life5.sortZ = 10f;
		AddChild(_life5);
		
		_label = new FLabel("Small", "ALL LIVES AVAILABLE");
		_label.SetPosition(_bg.x, _bg.y - _bg.height+10f);
		_label.color = ManagerColor.Get(MyColor.DescriptionText);
		_label.sortZ = 11f;
		AddChild(_label);
	}
	
	private void Update()
	{
		int lifes = Main.MANAGER_LIFES.GetLifesAvailable();
		_label.text = Main.MANAGER_LIFES.GetTimeToNextLifeFormated() + " UNTIL NEXT LIFE";
		// Counts outside 0 to 5 match no branch and leave the hearts as last drawn.
		if(lifes == 0)
		{
			_life1.SetInfo(Main.MANAGER_LIFES.GetPerctensOfNextLife());
			_life2.SetInfo(0f);
			_life3.SetInfo(0f);
			_life4.SetInfo(0f);
			_life5.SetInfo(0f);
		}
		if(lifes == 1)
		{
			_life1.SetInfo(1f);
			_life2.SetInfo(Main.MANAGER_LIFES.GetPerctensOfNextLife());
			_life3.SetInfo(0f);
			_life4.SetInfo(0f);
			_life5.SetInfo(0f);
		}
		if(lifes == 2)
		{
			_life1.SetInfo(1f);
			_life2.SetInfo(1f);
			_life3.SetInfo(Main.MANAGER_LIFES.GetPerctensOfNextLife());
			_life4.SetInfo(0f);
			_life5.SetInfo(0f);
		}
		if(lifes == 3)
		{
			_life1.SetInfo(1f);
			_life2.SetInfo(1f);
			_life3.SetInfo(1f);
			_life4.SetInfo(Main.MANAGER_LIFES.GetPerctensOfNextLife());
			_life5.SetInfo(0f);
		}
		if(lifes == 4)
		{
			_life1.SetInfo(1f);
			_life2.SetInfo(1f);
			_life3.SetInfo(1f);
			_life4.SetInfo(1f);
			_life5.SetInfo(Main.MANAGER_LIFES.GetPerctensOfNextLife());
		}
		if(lifes == 5)
		{
			_life1.SetInfo(1f);
			_life2.SetInfo(1f);
			_life3.SetInfo(1f);
			_life4.SetInfo(1f);
			_life5.SetInfo(1f);
			_label.text = "ALL LIVES AVAILABLE";
		}
	}
	
	public float GetHeight()
	{
		return _height;
	}
}
