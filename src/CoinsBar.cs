/*
 * Shows a coin icon with a right-aligned count to its left, animated toward the balance held by
 * MANAGER_COINS. Each frame, Update first writes the displayed value to the label, then steps it
 * toward the real balance by an amount that grows with the gap. As a result, the label always
 * shows the value from before that frame's step.
 */
using UnityEngine;

public class CoinsBar : FContainer
{
	/// <summary>
	/// The displayed value, which trails the real balance until Update catches it up.
	/// </summary>
	int _coins;
	FLabel _label;
	FSprite _coin;

	public CoinsBar():base()
	{
		OnInit();
		this.ListenForUpdate(Update);
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;

		_coins = Main.MANAGER_COINS.GetCoins();

		_coin = new FSprite("coin");
		_coin.SetAnchor(1, 0.5f);
		_coin.SetPosition(0, 0);
		_coin.sortZ = 1;		
		AddChild(_coin);

		_label = new FLabel("Coins", _coins.ToString());
		_label.alignment = FLabelAlignment.Right;
		// The label's right edge sits 2 units left of the coin, because the coin is anchored at
		// its right edge.
		_label.SetPosition(_coin.x - _coin.width - 2, -2);
		_label.sortZ = 2;
		AddChild(_label);	
	}

	private void Update()
	{
		_label.text = _coins.ToString();
		
		if(_coins < Main.MANAGER_COINS.GetCoins())
		{
			CoinsBarSpeed tSpeed = CoinsBarSpeed.Turtle;

			// Gaps over 10 use Slow, over 100 Medium, over 5000 Fast. For example, a gap of 250
			// takes steps of 100, 100, then 10s down to 10, then 1s.
			if(Main.MANAGER_COINS.GetCoins() - _coins > 10) tSpeed = CoinsBarSpeed.Slow;
			if(Main.MANAGER_COINS.GetCoins() - _coins > 100) tSpeed = CoinsBarSpeed.Medium;
			if(Main.MANAGER_COINS.GetCoins() - _coins > 5000) tSpeed = CoinsBarSpeed.Fast;

			VisualiseAddingCoins(tSpeed);
		}

		if(_coins > Main.MANAGER_COINS.GetCoins())
		{
			CoinsBarSpeed tSpeed = CoinsBarSpeed.Turtle;
			
			if(_coins - Main.MANAGER_COINS.GetCoins() > 10) tSpeed = CoinsBarSpeed.Slow;
			if(_coins - Main.MANAGER_COINS.GetCoins() > 100) tSpeed = CoinsBarSpeed.Medium;
			// For decreases, Fast starts at a gap over 1000 rather than 5000.
			if(_coins - Main.MANAGER_COINS.GetCoins() > 1000) tSpeed = CoinsBarSpeed.Fast;
			
			VisualiseUsingCoins(tSpeed);
		}
	}

	private void VisualiseAddingCoins(CoinsBarSpeed speed)
	{
		if(speed == CoinsBarSpeed.Slow)
		{
			// Rechecking the balance on each step stops the value from overshooting; for example,
			// a gap of 7 under Slow ends exactly at the balance.
			for(int i = 0; i < 10; i++)
				if(_coins < Main.MANAGER_COINS.GetCoins()) _coins++;
		}
		else if(speed == CoinsBarSpeed.Medium)
		{
			for(int i = 0; i < 100; i++)
				if(_coins < Main.MANAGER_COINS.GetCoins()) _coins++;
		}
		else if(speed == CoinsBarSpeed.Fast)
		{
			for(int i = 0; i < 1000; i++)
				if(_coins < Main.MANAGER_COINS.GetCoins()) _coins++;
		}
		else
		{
			// Turtle steps once without a check, which is safe because Update calls this only when
			// the gap is at least 1.
			_coins++;
		}
	}

	private void VisualiseUsingCoins(CoinsBarSpeed speed)
	{
		if(speed == CoinsBarSpeed.Slow)
		{
			for(int i = 0; i < 10; i++)
				if(_coins > Main.MANAGER_COINS.GetCoins()) _coins--;
		}
		else if(speed == CoinsBarSpeed.Medium)
		{
			for(int i = 0; i < 100; i++)
				if(_coins > Main.MANAGER_COINS.GetCoins()) _coins--;
		}
		else if(speed == CoinsBarSpeed.Fast)
		{
			// The Fast decrease removes up to 500 per frame, compared with 1000 when adding.
			for(int i = 0; i < 500; i++)
				if(_coins > Main.MANAGER_COINS.GetCoins()) _coins--;
		}
		else
		{
			_coins--;
		}
	}
}
