/*
 * Draws the in-game circle with a pause icon and, to its right, a time bar that drains while the
 * game is not paused. Update lowers _percentage by _disSpeed on each unpaused frame and mirrors it
 * into the bar's wipe, and NoMoreTime reports when it reaches zero. Restart refills the bar with a
 * new random drain rate. _time separately accumulates unpaused seconds and is not reset by
 * Restart.
 */
using UnityEngine;

public class PowerTimeBar : FContainer
{
    public FSprite _powerBg;
    private FSprite _powerIn;

    private FSprite _timeBg;
    private FWipeSprite _timeIn;
    private FSprite _pause;

    private float _time;
    /// <summary>
    /// This is the fraction of time left, from 1 (full) down to 0, and Update clamps it at 0.
    /// </summary>
    private float _percentage = 1;
    /// <summary>
    /// This is the per-frame drain. At 0.001, a bar that is never restarted empties after 1000
    /// unpaused frames, so the real duration depends on frame rate.
    /// </summary>
    private float _disSpeed = 0.001f;

    public PowerTimeBar()
    {
        _time = 0;

        OnInit();

        ListenForUpdate(Update);      
    }

    private void OnInit()
    {
        shouldSortByZ = true;

        _powerBg = new FSprite("bar_circle");
        _powerBg.SetPosition(0, 0);
        _powerBg.color = ManagerColor.Get(MyColor.ButtonBackground);
        _powerBg.sortZ = 10;

        AddChild(_powerBg);

        _powerIn = new FSprite("bar_circle");
        _powerIn.SetPosition(0, 0);
        _powerIn.color = ManagerColor.Get(MyColor.ButtonInside);
        _powerIn.sortZ = 11;
        _powerIn.scale = 0.85f;

        AddChild(_powerIn);

        _pause = new FSprite("bar_pause");
        _pause.SetPosition(0, 0);
        _pause.color = ManagerColor.Get(MyColor.ButtonBackground);
        _pause.sortZ = 12;

        AddChild(_pause);

        _timeBg = new FSprite("bar_line");
        _timeBg.SetPosition(_powerBg.x + _timeBg.width / 2 + 7, _powerBg.y);
        _timeBg.color = ManagerColor.Get(MyColor.ButtonBackground);
        _timeBg.sortZ = 9;

        AddChild(_timeBg);

        _timeIn = new FWipeSprite("bar_line");
        _timeIn.scale = 0.85f;
        _timeIn.SetAnchor(0, 0.5f);
        // With a left anchor at x minus half its own 85% width, the fill spans the middle 85% of
        // the background, leaving 7.5% at each end.
        _timeIn.SetPosition(_timeBg.x - _timeIn.width / 2, _timeBg.y);
        _timeIn.color = ManagerColor.Get(MyColor.ButtonInside);
        _timeIn.sortZ = 10;

        AddChild(_timeIn);
    }

    public float GetHeight()
    {
        return _powerBg.height;
    }

    public float GetPercentage()
    {
        return _percentage;
    }

    private void Update()
    {
        if (!Main._PAUSE)
        {
            // Both counters advance only while Main._PAUSE is false, so pausing freezes the bar
            // and the play time together.
            _time += Time.deltaTime;

            _percentage -= _disSpeed;

            if (_percentage <= 0)
            {
                _percentage = 0;
            }

            // The wipe amount follows the remaining fraction, so the visible fill shrinks as time
            // drains.
            _timeIn.wipeLeftAmount = _percentage;            
        }
    }

    public float GetTimePlayed()
    {
        return _time;
    }

    public void Restart()
    {
        // The rate is drawn from 0.0008 to 0.0012 per frame and cut by a third for Batty. A 0.001
        // draw becomes 0.00067, which takes about 1493 frames to empty.
        _disSpeed = RXRandom.Range(0.0008f, 0.0012f) * (Main.MANAGER_GAME.GetHeroType() == HeroType.Batty ? 0.67f : 1f);
        _percentage = 1;
    }

    public bool NoMoreTime()
    {
        // Because Update clamps at 0, this becomes true on the frame the bar empties and stays
        // true until Restart.
        if (_percentage <= 0)
            return true;

        return false;
    }

    public void PauseTap()
    {
        // This is press feedback: the inner circle dips to 75% and the pause icon grows to 110%
        // for 0.1 s, then each tweens back to its rest scale.
        Go.to(_powerIn, 0.1f, new TweenConfig().floatProp("scale", 0.75f).onComplete(at =>
        {
            Go.to(_powerIn, 0.1f, new TweenConfig().floatProp("scale", 0.85f));
        }));

        Go.to(_pause, 0.1f, new TweenConfig().floatProp("scale", 1.1f).onComplete(at =>
        {
            Go.to(_pause, 0.1f, new TweenConfig().floatProp("scale", 1f));
        }));

    }
}
