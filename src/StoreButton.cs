/*
 * Draws a store action button as a pill sprite with a text label, choosing the caption from its
 * StoreButtonType. Selected and Purchased buttons use inverted colours and skip the press bounce,
 * while Select and Selected buttons can be toggled through SetSelection. Touch testing goes
 * through MyGetTextureRect and MyGetLocalTouchPosition on the background sprite. UpdateType
 * changes the caption without touching colours.
 */
using UnityEngine;

public class StoreButton : FContainer
{
    private FSprite _bg;
    private FLabel _txt;

    private StoreButtonType _type;
    /// <summary>
    /// These flags come from the type: _isSelected tracks Selected, while _isPurchased is set for
    /// Purchased only in OnInit.
    /// </summary>
    private bool _isSelected;
    private bool _isPurchased;

    public StoreButton(StoreButtonType type)
    {
        _type = type;

        OnInit();
    }

    private void OnInit()
    {
        string txt = "";

        switch (_type)
        {
            case StoreButtonType.Buy: txt = "Buy"; break;
            case StoreButtonType.Watch: txt = "Watch"; break;
            case StoreButtonType.Visit: txt = "Visit"; break;
            case StoreButtonType.Like: txt = "Like"; break;
            case StoreButtonType.Selected: txt = "Selected"; _isSelected = true; break;
            case StoreButtonType.Restore: txt = "Restore"; break;
            case StoreButtonType.Purchased: txt = "Purchased"; _isPurchased = true; break;
            case StoreButtonType.Follow: txt = "Follow"; break;
            default: txt = "Select"; break;
        }

        _bg = new FSprite("btn_bg");
        _bg.SetPosition(0, 0);
        _bg.scale = 0.6f;
        _bg.sortZ = 5;
        // Selected and Purchased swap the fill and text colours.
        _bg.color = (_type == StoreButtonType.Selected || _isPurchased) ? ManagerColor.Get(MyColor.ButtonBackground) : ManagerColor.Get(MyColor.ButtonInside);

        AddChild(_bg);

        _txt = new FLabel("Small", txt);
        _txt.SetPosition(_bg.x, _bg.y);
        _txt.color = (_type == StoreButtonType.Selected || _isPurchased) ? ManagerColor.Get(MyColor.ButtonInside) : ManagerColor.Get(MyColor.ButtonBackground);
        _txt.sortZ = 10;

        AddChild(_txt);
    }

    public void SetSelection(bool sel)
    {
        // Only selectable buttons toggle; Buy, Watch and the other types ignore the call.
        if (_type == StoreButtonType.Select || _type == StoreButtonType.Selected)
        {
            if (sel)
            {
                _type = StoreButtonType.Selected;
                _isSelected = true;
                _txt.text = "Selected";
            }
            else
            {
                _type = StoreButtonType.Select;
                _isSelected = false;
                _txt.text = "Select";
            }

            UpdateColors();
        }
    }

    public bool GetSelection()
    {
        return _isSelected;
    }   

    public void Tap()
    {
        Main.MANAGER_SOUND.PlayTap();

        // The tap sound always plays. The bounce (background 0.6 to 0.5 to 0.6, text 1 to 0.85 to
        // 1, over 0.2 s) runs only for buttons that are neither selected nor purchased.
        if (!_isSelected && !_isPurchased)
        {
            Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 0.5f).onComplete(at1 =>
            {
                Go.to(_bg, 0.1f, new TweenConfig().floatProp("scale", 0.6f));
            }));

            Go.to(_txt, 0.1f, new TweenConfig().floatProp("scale", 0.85f).onComplete(at1 =>
            {
                Go.to(_txt, 0.1f, new TweenConfig().floatProp("scale", 1f));
            }));
        }            
    }

    public float GetWidth()
    {
        return _bg.width;
    }

    public float GetHeight()
    {
        return _bg.height;
    }

    // TOUCH
    public Rect MyGetTextureRect()
    {
        // The rect comes from the background sprite and is compared against a touch converted into
        // that sprite's local space.
        return _bg.textureRect;
    }

    public Vector2 MyGetLocalTouchPosition(FTouch t)
    {
        return _bg.GetLocalTouchPosition(t);
    }

    public void UpdateColors()
    {
        // Selected and Purchased keep their inverted colours, as in OnInit.
        _txt.color = (_type == StoreButtonType.Selected || _isPurchased) ? ManagerColor.Get(MyColor.ButtonInside) : ManagerColor.Get(MyColor.ButtonBackground);
        _bg.color = (_type == StoreButtonType.Selected || _isPurchased) ? ManagerColor.Get(MyColor.ButtonBackground) : ManagerColor.Get(MyColor.ButtonInside);
    }

    public void UpdateType(StoreButtonType type)
    {
        // Only the caption and _isSelected change here; colours wait for a later UpdateColors
        // call, as StoreBlock.UpdateAfterOwnage makes.
        _type = type;

        string txt = "";
        switch (_type)
        {
            case StoreButtonType.Buy: txt = "Buy"; break;
            case StoreButtonType.Watch: txt = "Watch"; break;
            case StoreButtonType.Visit: txt = "Visit"; break;
            case StoreButtonType.Like: txt = "Like"; break;
            case StoreButtonType.Selected: txt = "Selected"; _isSelected = true; break;
            case StoreButtonType.Restore: txt = "Restore"; break;
            case StoreButtonType.Purchased: txt = "Purchased"; break;
            case StoreButtonType.Follow: txt = "Follow"; break;
            default: txt = "Select"; break;
        }

        _txt.text = txt;

    }
}
