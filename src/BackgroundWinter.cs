/*
 * Builds a flat-colored fill, a winter image centered along the bottom, and a snow particle system
 * placed above the top of the screen. Every frame, Update calls Snow to add a few new flakes,
 * unless a custom height was given. Each flake falls and drifts sideways with random speed,
 * rotation and shrinking scale.
 */
using System;
using UnityEngine;

public class BackgroundWinter : Background
{
	FRepeatSprite _bg;
	FSprite _img;

	bool _diffHeight;
	float _newHeight;

	FParticleSystem _part_snow;

	public BackgroundWinter(bool diffHeight = false, float newHeight = 0):base()
	{
		_diffHeight = diffHeight;
		_newHeight = newHeight;
		
		this.ListenForUpdate(Update); 
		OnInit();
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		_bg = new FRepeatSprite("Images/square", Futile.screen.width, _diffHeight ? _newHeight : Futile.screen.height);
		_bg.SetAnchor(0, 0);
		_bg.SetPosition(0, 0);
		_bg.color = Helper.RGB(221, 242, 241);
		_bg.sortZ = 1;
		AddChild(_bg);
		
		_img = new FSprite("bg_winter");
		_img.SetAnchor(0.5f, 0);
		_img.SetPosition(Futile.screen.halfWidth, 0);
		_img.sortZ = 2;
		AddChild(_img);

		// Sized for 2000 particles.
		_part_snow = new FParticleSystem(2000);
		// Placing the emitter at 1.3 times the screen height makes flakes appear off-screen and
		// fall into view.
		_part_snow.SetPosition(Futile.screen.halfWidth, Futile.screen.height * 1.3f);
		_part_snow.sortZ = 3;
		AddChild(_part_snow);
	}
	
	private void Snow()
	{
		for(int i = RXRandom.Range(1, 5); i > 0; i--)
		{
			FParticleDefinition particle = new FParticleDefinition("bg_winter_particle");
			particle.startColor = new Color(1, 1, 1, 0.8f);
			particle.endColor = new Color(1, 1, 1, 0.3f);
			particle.speedX = RXRandom.Range(-100f, 100f);
			// Negative speedY makes the flakes fall.
			particle.speedY = RXRandom.Range(-50f, -100f);
			// At 50 to 100 units per second, a flake travels 1275 to 2550 units down in 25.5
			// seconds.
			particle.lifetime = 25.5f;
			particle.startRotation = RXRandom.Float(360) * Mathf.Deg2Rad;
			particle.endRotation = RXRandom.Float(360) * Mathf.Deg2Rad;
			particle.startScale = RXRandom.Float(1);
			particle.endScale = RXRandom.Float(0.1f);
			// A small random offset of 0 to 2 units from the system's position.
			particle.x = RXRandom.Float(2);
			particle.y = RXRandom.Float(2);
			_part_snow.AddParticle(particle);
		}
	}

	private void Update()
	{
		if(!_diffHeight)
		{
			Snow();
		}
	}
}
