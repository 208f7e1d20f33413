/*
 * Builds a hero face from layered sprites and changes its expression on request. SetEmotion
 * records the emotion and swaps the eye and mouth atlas elements. The munching emotion also starts
 * a short chewing animation that keeps _immaMunching set until it ends. Each frame, Update may
 * emit tear particles from both eye positions, but only while the hero is in the starving emotion.
 */
using System;
using UnityEngine;

public class Hero : FContainer
{
	private HeroType _heroType;
	private FSprite _face;
	private FSprite _eyeL;
	private FSprite _eyeR;
	private FSprite _mouth;
	private FSprite _munchk;
	/// <summary>
	/// True from the start of the chewing animation until its last tween completes.
	/// </summary>
	public bool _immaMunching;
	private HeroEmotion _emotion;
	private FParticleSystem _cry_psL;
	private FParticleSystem _cry_psR;
	
	
	public Hero(HeroType ht)
	{
		_heroType = ht;
		OnInit();
		ListenForUpdate(Update);
	}
	
	private void OnInit()
	{
		shouldSortByZ = true;
		
		// The face element name comes from the hero type's integer value, for example hero_2.
		_face = new FSprite("hero_" + ((int)_heroType).ToString());
		_face.SetPosition(0f, 0f);
		_face.sortZ = 1f;
		AddChild(_face);
		
		_eyeL = new FSprite("eye_0");
		_eyeL.SetPosition(0f, 0f);
		_eyeL.sortZ = 3f;
		AddChild(_eyeL);
		
		_eyeR = new FSprite("eye_0");
		_eyeR.SetPosition(0f, 0f);
		_eyeR.sortZ = 3f;
		// The right eye reuses the left eye's art, mirrored horizontally.
		_eyeR.scaleX = -1f;
		AddChild(_eyeR);
		
		_mouth = new FSprite("mouth_0");
		_mouth.SetPosition(0f, 0f);
		_mouth.sortZ = 2f;
		AddChild(_mouth);
		
		// Created here but only added as a child while munching.
		_munchk = new FSprite("mouth_5_munch");
		_munchk.sortZ = 3f;
		
		// Runs before the particle systems exist, which works because only Update and Cry use
		// them.
		SetEmotion(HeroEmotion.SuperAwesomeFullTummyHappienoza);
		
		// Tear emitters sit 33 points either side of the face center and 13 below it.
		_cry_psL = new FParticleSystem(5);
    	_cry_psL.SetPosition(_face.x - 33f, _face.y - 13f);
    	_cry_psL.sortZ = 5f;
    	AddChild(_cry_psL);
		
		_cry_psR = new FParticleSystem(5);
    	_cry_psR.SetPosition(_face.x + 33f, _face.y - 13f);
    	_cry_psR.sortZ = 5f;
    	AddChild(_cry_psR);
	}
	
	public void SetEmotion(HeroEmotion emotion)
	{
		_emotion = emotion;
		switch(emotion)
		{
			case HeroEmotion.StarvingCryingEndOfTheWorld:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_0");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_0");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_0");
				break;
			case HeroEmotion.Sad:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_1");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_0");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_1");
				break;
			case HeroEmotion.ItsOk:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_1");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_1");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_2");
				break;
			case HeroEmotion.Happy:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_2");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_2");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_3");
				break;
			case HeroEmotion.SuperAwesomeFullTummyHappienoza:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_3");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_3");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_4");
				break;
			case HeroEmotion.Munchking:
				_eyeL.element = Futile.atlasManager.GetElementWithName("eye_3");
				_eyeR.element = Futile.atlasManager.GetElementWithName("eye_3");
				_mouth.element = Futile.atlasManager.GetElementWithName("mouth_5");
				Munchking();
				break;
		}
	}
	
	public HeroEmotion GetEmotion()
	{
		return _emotion;
	}
	
	private void Munchking()
	{
		_immaMunching = true;
		_munchk.SetPosition(-9f, -27f);
		AddChild(_munchk);
		
		// Targets are absolute positions captured now from the start point (-9, -27): t1 moves to
		// (-8, -24), and t2 and t3 move to (-10, -30).
		Tween t1 = new Tween(_munchk,
				  0.1f,
				  new TweenConfig()
				  .floatProp("y", _munchk.y + 3, false)
				  .floatProp("x", _munchk.x + 1)
				  );
		Tween t2 = new Tween(_munchk,
				  0.1f,
				  new TweenConfig()
				  .floatProp("y", _munchk.y - 3, false)
				  .floatProp("x", _munchk.x - 1)
				  );
		Tween t3 = new Tween(_munchk,
				  0.1f,
				  new TweenConfig()
				  .floatProp("y", _munchk.y - 3, false)
				  .floatProp("x", _munchk.x - 1)
				  .onComplete((AbstractTween at) => {
				  		RemoveChild(_munchk);
						_immaMunching = false;
				  })
				  );
		TweenChain tc = new TweenChain();
		// Six 0.1 second steps alternate up and down for about 0.6 seconds. Only t3 ends the
		// munch, by removing the sprite and clearing _immaMunching.
		tc.append(t1).append(t2).append(t1).append(t2).append(t1).append(t3);
		tc.play();
		
	}
	
	public float GetHeight()
	{
		return _face.height;
	}
	
	public float GetWidth()
	{
		return _face.width;
	}
	
	private void Update()
	{
		Cry(false);
		Cry(true);
	}
	
	private void Cry(bool leftEye)
	{
		if(_emotion == HeroEmotion.StarvingCryingEndOfTheWorld && Helper.randomTrueFalse())
		{
			// The loop starts at 1 or 0, so each call adds at most one tear, and only after both
			// random checks pass.
			for(int i = (Helper.randomTrueFalse() ? 1 : 0); i > 0; i--)
			{
				FParticleDefinition def = new FParticleDefinition("eye_tears");
            	def.startColor = new Color(1f,1f,1f,1f);
                def.endColor = new Color(1f,1f,1f,0.5f);
                // Left-eye tears drift left and right-eye tears drift right, and both fall
                // downward.
                def.speedX = leftEye ? RXRandom.Range(-40f, -10f) : RXRandom.Range(10f, 40f);
                def.speedY = RXRandom.Range(-50f, -100f);
                def.lifetime = 0.5f; 
                def.startRotation = RXRandom.Float(360f) * Mathf.Deg2Rad;
                def.endRotation = RXRandom.Float(360f) * Mathf.Deg2Rad;
                def.startScale = RXRandom.Float(1f);
                def.endScale = RXRandom.Float(0.1f);
                // Each tear starts within 2 points of its emitter.
                def.x = RXRandom.Float(2f);
                def.y = RXRandom.Float(2f);
				if(leftEye)
				{
					_cry_psL.AddParticle(def);
				}
				else
				{
					_cry_psR.AddParticle(def);
				}
			}
        }
	}
}
