/*
 * Draws a rounded panel in one colour: a 240 by 200 stretched square in the middle with the
 * 'window' cap sprite on each side, the right one mirrored. The caps overlap the middle by one
 * unit to avoid a seam. GetWidth and GetHeight report the combined size, which the popups use to
 * position their buttons.
 */
using UnityEngine;

public class PopUpBg : FContainer
{
    private FSprite _bgSideL;
    private FSprite _bgSideR;
    private FRepeatSprite _bg;

    private Color _color;

    public PopUpBg(Color color)
    {
        _color = color;

        OnInit();
    }

    private void OnInit()
    {
        // Background init
        shouldSortByZ = true;

        _bg = new FRepeatSprite("Images/square", 240, 200);
        _bg.SetPosition(0, 0);
        _bg.sortZ = 1;
        _bg.color = _color;

        AddChild(_bg);

        _bgSideL = new FSprite("window");
        // The cap is anchored at its right edge, so the left cap extends leftward from x = -120 +
        // 1 = -119.
        _bgSideL.SetAnchor(1, 0.5f);
        _bgSideL.SetPosition(_bg.x - _bg.width / 2 + 1, _bg.y);
        _bgSideL.scale = 1;
        _bgSideL.sortZ = 2;
        _bgSideL.color = _color;

        AddChild(_bgSideL);

        _bgSideR = new FSprite("window");
        _bgSideR.SetAnchor(1, 0.5f);
        _bgSideR.SetPosition(_bg.x + _bg.width / 2 - 1, _bg.y);
        // Scale -1 mirrors the cap horizontally, so the same right-edge anchor makes it extend
        // rightward from x = 119.
        _bgSideR.scale = -1;
        _bgSideR.sortZ = 2;
        _bgSideR.color = _color;

        AddChild(_bgSideR);
    }

    public float GetWidth()
    {
        // Abs covers the negative width that the mirrored cap reports, and the 2 removes the two
        // one-unit overlaps.
        return _bg.width + _bgSideL.width + System.Math.Abs(_bgSideR.width) - 2;
    }

    public float GetHeight()
    {
        // The height is the middle strip's 200 units, unaffected by this container's own scale.
        return _bg.height;
    }

    public void SetColor(Color color)
    {
        _color = color;
        _bg.color = _bgSideL.color = _bgSideR.color = color;
    }
}
