/*
 * One ice cream sprite with a hidden selection halo behind it. It only accepts numbers 0 to 19,
 * matching the shuffled ranges its spawners draw from. While the game is not paused and moving is
 * enabled, Update slides it left or right at a speed that grows every frame. Unless rotation is
 * disabled or the hero is a sheep, it also spins in the direction of travel.
 */
using System;
using UnityEngine;

public class IceCream : FContainer
{
	public FSprite _icecream;
	public FSprite _selection;
	public IceCreamSet _set;
	private IceCreamDirection _direction;
	public int _iceCreamNum;
	private float _speed;
	private float _accel;
	private float _rotationSpeed;
	private float _rotationAccel;
	bool _isRotating;
	bool _isMoving;
	
	public IceCream(IceCreamSet icSet, IceCreamDirection icd, int num, bool rotating = true, bool moving = true)
	{
		_set = icSet;
		_direction = icd;
		_isRotating = rotating;
		_isMoving = moving;
		if(num >= 0 && num < 20)
		{
			_iceCreamNum = num;
		}
		else
		{
			throw new Exception("Out of IceCream range (0-19). You want num = " + num);
		}
		OnInit();
		ListenForUpdate(Update);
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_speed = RXRandom.Range(0.1f, 0.3f);
		_accel = RXRandom.Float(0.05f);
		_rotationSpeed = RXRandom.Range(0.2f, 0.5f);
		// Faster starters get a larger random rotation acceleration: up to 0.01 below 0.25,
		// otherwise up to 0.03.
		if(_speed < 0.25f)
		{
			_rotationAccel = RXRandom.Float(0.01f);
		}
		else
		{
			_rotationAccel = RXRandom.Float(0.03f);
		}
		
		_selection = new FSprite("bar_circle");
		_selection.SetPosition(0f, 0f);
		_selection.color = ManagerColor.Get(MyColor.IceCreamSelectedRight);
		_selection.alpha = 0f;
		_selection.sortZ = 1f;
		AddChild(_selection);
		_selection.alpha = 0f;
		
		// The sprite name joins the set's integer value and the number, for example ic_1_7 for set
		// 1, number 7.
		_icecream = new FSprite("ic_" + ((int)_set).ToString() + "_" + _iceCreamNum.ToString());
		_icecream.SetPosition(0f, 0f);
		_icecream.sortZ = 2f;
		AddChild(_icecream);
	}
	
	public void Touched(bool matched)
	{
		_selection.color = ManagerColor.Get(matched ? MyColor.IceCreamSelectedRight : MyColor.IceCreamSelectedWrong);
		_selection.alpha = 0.5f;
		_selection.scale = 2f;
	}
	
	private void Update()
	{
		if(!Main._PAUSE && _isMoving)
		{
			// A dog hero halves acceleration: speed 0.2 with accel 0.04 becomes 0.22 after one
			// frame instead of 0.24.
			_speed = _speed + _accel * (Main.MANAGER_GAME.GetHeroType() == HeroType.Dog ? 0.5f : 1f);
			if(_direction == IceCreamDirection.ToTheLeft)
			{
				x = x - _speed;
			}
			else
			{
				x = x + _speed;
			}
			
			if(_isRotating && Main.MANAGER_GAME.GetHeroType() != HeroType.Sheep)
			{
				_rotationSpeed = _rotationSpeed + _rotationAccel;
				if(_direction == IceCreamDirection.ToTheLeft)
				{
					_icecream.rotation = _icecream.rotation - _rotationSpeed;
				}
				else
				{
					_icecream.rotation = _icecream.rotation + _rotationSpeed;
				}
			}
		}
	}
	
	public float GetHeight()
	{
		return _icecream.height;
	}
	
	public float GetWidth()
	{
		return _icecream.width;
	}
	
	public bool IsTheSameSetAndType(IceCream theOtherIceCream)
	{
		if(theOtherIceCream._set == _set && theOtherIceCream._iceCreamNum == _iceCreamNum)
		{
			return true;
		}
		return false;
	}
	
}
