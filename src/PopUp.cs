/*
 * Builds the game-over panel: the layered background, Menu, Restart and Share buttons along its
 * lower edge, a live PointsBar and a 'Game Over' title. For a new record it also adds a pulsing
 * 'New Best' label and plays a sound. Constructing the panel calls ThisGameEnd, so each
 * construction counts as the end of a game in the points manager. The buttons are public, and
 * touch handling is left to whoever holds them.
 */
using UnityEngine;

public class PopUp : FContainer
{
    private PopUpBg _bg;
    private PopUpBg _in;

    public ButtonPopUp _btnMenu;
    public ButtonPopUp _btnRestart;
    public ButtonPopUp _btnShare;

    private PointsBar _pointBar;

    private FLabel _lblGameOver;
    private FLabel _lblNewBest;

    public PopUp()
    {
        OnInit();
    }

    private void OnInit()
    {
        // Background init
        shouldSortByZ = true;

        _bg = new PopUpBg(ManagerColor.Get(MyColor.ButtonInside));
        _bg.SetPosition(0, -60);
        _bg.sortZ = 1;

        AddChild(_bg);

        _in = new PopUpBg(ManagerColor.Get(MyColor.ButtonBackground));
        _in.SetPosition(0, _bg.y);
        _in.sortZ = 2;
        _in.scale = 0.85f;

        AddChild(_in);

        _btnMenu = new ButtonPopUp(ButtonPopUpType.Menu, false);
        _btnMenu.SetPosition(_in.x - 75, _in.y - _in.GetHeight() / 2);
        _btnMenu.sortZ = 10;

        AddChild(_btnMenu);

        _btnRestart = new ButtonPopUp(ButtonPopUpType.Restart, false);
        _btnRestart.SetPosition(_in.x, _in.y - _in.GetHeight() / 2);
        _btnRestart.sortZ = 10;

        AddChild(_btnRestart);

        _btnShare = new ButtonPopUp(ButtonPopUpType.ShareOrTwitter, false);
        _btnShare.SetPosition(_in.x + 75, _in.y - _in.GetHeight() / 2);
        _btnShare.sortZ = 10;

        AddChild(_btnShare);

        // The PointsBar is built in game mode before ThisGameEnd is called, so it reads this
        // game's points and keeps counting in any pending ones.
        _pointBar = new PointsBar();
        _pointBar.SetPosition(_bg.x, _bg.y + 20);
        _pointBar.sortZ = 15;

        AddChild(_pointBar);

        // ThisGameEnd runs before IsNewBest is checked below, so the best-score question is asked
        // after the game has been ended.
        Main.MANAGER_POINTS.ThisGameEnd();

        _lblGameOver = new FLabel("EndGame", "Game Over");
        _lblGameOver.alignment = FLabelAlignment.Center;
        _lblGameOver.SetPosition(_bg.x, _bg.y + 70);
        _lblGameOver.sortZ = 15;
        _lblGameOver.color = ManagerColor.Get(MyColor.ButtonInside);

        AddChild(_lblGameOver);

        _lblNewBest = new FLabel("EndGame", "New Best");
        _lblNewBest.alignment = FLabelAlignment.Center;
        _lblNewBest.SetPosition(_bg.x, _bg.y - 5);
        _lblNewBest.sortZ = 15;
        _lblNewBest.color = ManagerColor.Get(MyColor.ButtonInside);

        if (Main.MANAGER_POINTS.IsNewBest())
        {
            AddChild(_lblNewBest);
            AnimNewBest();

            Main.MANAGER_SOUND.PlayNewBest();
        }

        // Unlike in the pause box, Restart stays a child here and is only hidden when no lives
        // remain.
        if (!Main.MANAGER_LIFES.AreLifesAvailable())
        {
            _btnRestart.isVisible = false;
        }
    }

    /// <summary>
    /// The pulse between 1.1 and 0.85 restarts itself every 1 s while the popup is on the stage.
    /// </summary>
    private void AnimNewBest()
    {
        Go.to(_lblNewBest, 0.5f, new TweenConfig().floatProp("scale", 1.1f).onComplete(at =>
        {
            Go.to(_lblNewBest, 0.5f, new TweenConfig().floatProp("scale", 0.85f).onComplete(at2 =>
            {
                // The stage check runs after the shrink, so a popup removed mid-pulse finishes its
                // current 1 s cycle and then stops.
                if (IsOnStage())
                {
                    AnimNewBest();
                }
            }));
        }));
    }
}
