/*
 * Shows a centred score label that either displays the stored best score or, in game mode, counts
 * up toward the current game's score one point per frame. In game mode, Update pulls pending
 * points from Main.MANAGER_POINTS one at a time, so a large gain animates as a running count. An
 * invisible sprite supplies the touch area exposed to callers.
 */
using UnityEngine;

public class PointsBar : FContainer
{
    private int _points;

    private FLabel _label;
    private FLabel _best;

    private bool _justShowBestScore;

    private FSprite _touchThis;

    public PointsBar(bool justShowBestScore = false)
    {
        _justShowBestScore = justShowBestScore;

        OnInit();

        // The best-score variant is static, so it never registers for updates.
        if (!_justShowBestScore)
            ListenForUpdate(Update);
    }

    private void OnInit()
    {
        shouldSortByZ = true;

        _points = _justShowBestScore ? Main.MANAGER_POINTS.GetBestPoints() : Main.MANAGER_POINTS.GetThisGamePoints();

        _label = new FLabel("Points", _points.ToString());
        _label.alignment = FLabelAlignment.Center;
        _label.SetPosition(0, 0);
        _label.sortZ = 1;
        _label.color = ManagerColor.Get(MyColor.ButtonInside);

        AddChild(_label);

        _best = new FLabel("EndGame", "Best");
        _best.alignment = FLabelAlignment.Center;
        _best.SetPosition(0, 15);
        _best.color = ManagerColor.Get(MyColor.ButtonInside);
        _best.sortZ = 2;

        _touchThis = new FSprite("btn_bg");   // invisible sprite used as the touch area
        _touchThis.SetAnchor(.5f, 0);
        _touchThis.SetPosition(0, 0);
        _touchThis.alpha = 0.0f;
        _touchThis.scale = 0.5f;

        AddChild(_touchThis);

        // The 'Best' caption is shown only in best-score mode, where the number is shrunk to half
        // size beneath it.
        if (_justShowBestScore)
        {
        	AddChild(_best);

        	_best.scale = 0.8f;
        	_label.scale = 0.5f;
        }
    }

    private void Update()
    {
        // The label is written before the increment, so it shows the previous frame's value. With
        // 5 pending points, it reaches the final total 6 frames later.
        _label.text = _points.ToString();

        if (Main.MANAGER_POINTS.GetThisGamePoinsToAdd() != 0)
            VisualiseAddingPoints();
    }

    private void VisualiseAddingPoints()
    {
        // Each call moves exactly one point from the manager's pending count into the displayed
        // total.
        _points++;

        Main.MANAGER_POINTS.UseOneThisGamePointsToAdd();
    }

    // TOUCH
    public Rect MyGetTextureRect()
    {
        return _touchThis.textureRect;
    }

    public Vector2 MyGetLocalTouchPosition(FTouch t)
    {
        return _touchThis.GetLocalTouchPosition(t);
    }
}
