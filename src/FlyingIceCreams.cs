/*
 * Runs a background of ice creams flying across the screen in horizontal rows. Each row keeps its
 * own countdown and its own shuffled run of the twenty ice cream numbers. Update counts every row
 * down, spawns the next number when a countdown drops below zero, then re-arms it with a random
 * frame count. Spawned ice creams are added both as children and to the public list, and leave
 * both once far enough off either side or when RemoveIceCream is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyingIceCreams : FContainer
{
	public List<IceCream> _icecreams = new List<IceCream>();
	/// <summary>
	/// Frames left per row before its next spawn. The array is sized for _maxRows, but only the
	/// first _rows entries are set up and read by Update.
	/// </summary>
	private int[] _frameToSpawn;
	private int _spawnFrameMin = 30;
	private int _spawnFrameMax = 60;
	private int _rows = 4;
	private int _maxRows = 6;
	private int[][] _icecreamShuffledArrays;
	private int[] _icecreamShuffledIndexes;
	private float _spaceBetweenRows = 10f;
	private float _firstRowY = Futile.screen.halfHeight;
	
	public FlyingIceCreams()
	{
		OnInit();
		SetPosition(0f, 0f);
		ListenForUpdate(Update);
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_frameToSpawn = new int[_maxRows];
		_icecreamShuffledIndexes = new int[_maxRows];
		_icecreamShuffledArrays = new int[_maxRows][];
		for(int i = 0; i < _rows; i++)
		{
			_frameToSpawn[i] = 0;
			_icecreamShuffledIndexes[i] = 0;
			_icecreamShuffledArrays[i] = GetShuffledIceCreamNumbersArray();
		}
	}
	
	
	private void Update()
	{
		//--spawn icecreams---
		for(int row = 0; row < _rows; row++)
		{
			// Countdowns start at 0, so every row spawns on the very first frame (0 becomes -1).
			_frameToSpawn[row]--;
			if(_frameToSpawn[row] < 0)
			{
				int n = _icecreamShuffledArrays[row][_icecreamShuffledIndexes[row]];
				_icecreamShuffledIndexes[row]++;
				if(_icecreamShuffledIndexes[row] == _icecreamShuffledArrays[row].Length)
				{
					_icecreamShuffledIndexes[row] = 0;
					_icecreamShuffledArrays[row] = GetShuffledIceCreamNumbersArray();
				}
				SpawnIceCream(row, n);
				_frameToSpawn[row] = RXRandom.Range(_spawnFrameMin, _spawnFrameMax);
			}
		}
		//--remove offscreen icecreams---
		for(int i = _icecreams.Count - 1; i >= 0; i--)
		{
			IceCream ic = _icecreams[i];
			// Removal waits until the ice cream is three widths past an edge: with width 50, x
			// below -150 or above screen width + 150.
			if(ic.x < -3*ic.GetWidth() || (ic.x > Futile.screen.width + 3*ic.GetWidth()))
			{
				_icecreams.Remove(ic);
				RemoveChild(ic);
			}
		}
	}
	
	private int[] GetShuffledIceCreamNumbersArray()
	{
		int[] arr = new int[]{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19};
		for(int i = 0; i < arr.Length; i++)
		{
			int tmp = arr[i];
			int randomI = RXRandom.Range(0, arr.Length);
			arr[i] = arr[randomI];
			arr[randomI] = tmp;
		}
		return arr;
	}
	
	private void SpawnIceCream(int row, int num)
	{
		if(!Main._PAUSE)
		{
			IceCreamSet set = Main.MANAGER_GAME.GetIceCreamSet();
			IceCreamDirection dir = IceCreamDirection.ToTheRight;
			if(row % 2 == 0)
			{
				dir = IceCreamDirection.ToTheLeft;
			}
			
			IceCream ic = new IceCream(set, dir, num);
			if(dir == IceCreamDirection.ToTheLeft)
			{
				ic.x = (Futile.screen.width + ic.GetWidth());
			}
			else
			{
				ic.x = -ic.GetWidth();
			}
			
			ic.y = _firstRowY - row*(ic.GetHeight() + _spaceBetweenRows);
			AddChild(ic);
			_icecreams.Add(ic);
		}
	}
	
	public void RemoveIceCream(IceCream ic)
	{
		_icecreams.Remove(ic);
		RemoveChild(ic);
	}
	
}
