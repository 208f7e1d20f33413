/*
 * A cloud sprite with random speed, size and opacity that moves left by its speed every frame
 * until its owner removes it.
 */
using System;
using UnityEngine;

public class BackgroundGreenHillsCloud : FSprite
{
	float _speed;

	public BackgroundGreenHillsCloud():base("bg_farm_cloud")
	{
		_speed = RXRandom.Range(0.1f, 0.8f);
		scale = RXRandom.Range(0.1f, 1f);
		alpha = RXRandom.Range(0.5f, 1f);
		scaleX *= Helper.randomPlusMinusOneFloat();

		this.ListenForUpdate(Update);
	}

	private void Update()
	{
		x -= _speed;
	}


}
