/*
 * Shows a speech cloud holding one ice cream that neither moves nor rotates, taken from a shuffled
 * pool of numbers. The pool holds each of the twenty numbers four times and is rebuilt and
 * reshuffled once all its entries are drawn. NextGoal hides the cloud, waits a second, then swaps
 * in the next ice cream from the pool and shows everything again.
 */
using System;
using UnityEngine;

public class FoodCloud : FContainer
{
	private FSprite _cloudBg;
	private FSprite _cloudIn;
	private FSprite _tailBg;
	public IceCream _icecream;
	
	private int _numOfSets = 4;
	private int _numOfIceCreams = 20;
	private int[] _pool;
	private int _poolIndex;
	
	public FoodCloud()
	{
		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		_pool = GetNewPool();
		
		_tailBg = new FSprite("cloud_tail");
		_tailBg.SetAnchor(0f, 0f);
		_tailBg.SetPosition(0f, 0f);
		_tailBg.color = ManagerColor.Get(MyColor.ButtonBackground);
		_tailBg.sortZ = 1f;
		AddChild(_tailBg);
		
		_cloudBg = new FSprite("cloud_body");
		// _cloudBg and _cloudIn share the same center, so _cloudIn at 0.85 scale and higher sortZ
		// leaves a rim of the background color around it.
		_cloudBg.SetPosition(_cloudBg.width/2, _cloudBg.height/2);
		_cloudBg.color = ManagerColor.Get(MyColor.ButtonBackground);
		_cloudBg.sortZ = 3f;
		AddChild(_cloudBg);
		
		_cloudIn = new FSprite("cloud_body");
		_cloudIn.SetPosition(_cloudBg.width/2, _cloudBg.height/2);
		_cloudIn.color = ManagerColor.Get(MyColor.ButtonInside);
		_cloudIn.sortZ = 4f;
		_cloudIn.scale = 0.85f;
		AddChild(_cloudIn);
		
		_icecream = new IceCream(Main.MANAGER_GAME.GetIceCreamSet(), IceCreamDirection.ToTheLeft, GetNextFromPool(), false, false);
		_icecream.SetPosition(_cloudIn.x, _cloudIn.y);
		_icecream.sortZ = 5f;
		_icecream.scale = 0.8f;
		AddChild(_icecream);
	}
	
	/// <summary>
	/// Fills 80 slots with numbers cycling 0 to 19 (slot 25 holds 5), then shuffles them by
	/// swapping each slot with a random one. It also resets _poolIndex so drawing restarts at the
	/// front.
	/// </summary>
	private int[] GetNewPool()
	{
		int[] arrSource = new int[_numOfIceCreams * _numOfSets];
		//setup
		int index = 0;
		for(int i = 0; i < _numOfIceCreams * _numOfSets; i++)
		{
			arrSource[i] = index;
			index++;
			if(index >= _numOfIceCreams) { index = 0;}
		}
		
		//shuffle
		for(int i = 0; i < arrSource.Length; i++)
		{
			int tmp = arrSource[i];
			int randomI = RXRandom.Range(0, arrSource.Length);
			arrSource[i] = arrSource[randomI];
			arrSource[randomI] = tmp;
		}
		_poolIndex = 0;
		return arrSource;
	}
	
	private int GetNextFromPool()
	{
		int a = _pool[_poolIndex];
		_poolIndex++;
		if(_poolIndex >= _numOfSets * _numOfIceCreams)
		{
			_pool = GetNewPool();	
		}
		return a;
	}
	
	public void NextGoal()
	{
		_cloudBg.isVisible = false;
		_cloudIn.isVisible = false;
		_tailBg.isVisible = false;
		_icecream.isVisible = false;
		
		RemoveChild(_icecream);
		// Tweening x to its own current value changes nothing and only gives the one-second wait
		// before onComplete rebuilds the ice cream.
		Go.to(_cloudBg,
			  1f,
			  new TweenConfig()
			  .floatProp("x", _cloudBg.x)
			  .onComplete((AbstractTween at) => {
					RemoveChild(_icecream);
					_icecream = new IceCream(Main.MANAGER_GAME.GetIceCreamSet(), IceCreamDirection.ToTheLeft, GetNextFromPool(), false, false);
					_icecream.SetPosition(_cloudIn.x, _cloudIn.y);
					_icecream.sortZ = 5f;
					_icecream.scale = 0.8f;
					AddChild(_icecream);
					_cloudBg.isVisible = true;
					_cloudIn.isVisible = true;
					_tailBg.isVisible = true;
					_icecream.isVisible = true;
			  })
			);
	}
	
}
