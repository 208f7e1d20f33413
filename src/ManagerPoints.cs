/*
 * Tracks the score of the current game and the best score, keeping the best in PlayerPrefs.
 * ThisGameStart resets the round. AddThisGamePoints adds to the round and records the latest
 * increment, which callers can count down one at a time. ThisGameEnd compares the round with the
 * best; on a new best it saves it, submits it to the leaderboard and updates the three score
 * achievements.
 */
using UnityEngine;

public class ManagerPoints : MonoBehaviour
{
    private const int POINTS_PER_ONE_ICE_CREAM = 25;
    private int _points;
    private bool _newBest;
    private int _thisGamePoints;
    private int _thisGamePointsToAdd;

    #region Main

    private void Start()
    {
        if ( !PlayerPrefs.HasKey( "Points" ) )
        {
            PlayerPrefs.SetInt( "Points", 0 );
        }

        _points = PlayerPrefs.GetInt( "Points" );

        _thisGamePoints = 0;
        _thisGamePointsToAdd = 0;


    }

    #endregion Main

    #region Methods

    public void ThisGameStart()
    {
        _thisGamePoints = 0;
        _thisGamePointsToAdd = 0;
        _newBest = false;
    }
    public int GetBestPoints()
    {
        return _points;
    }
    public int GetThisGamePoints()
    {
        return _thisGamePoints;
    }
    public void AddThisGamePoints( float percent )
    {
        // One ice cream is worth 25 points scaled by percent, then truncated: 0.6 gives 15, and
        // 0.03 gives 0.
        int addPoints = (int)( POINTS_PER_ONE_ICE_CREAM * percent );

        _thisGamePoints += addPoints;
        _thisGamePointsToAdd = addPoints;
    }

    public int GetThisGamePoinsToAdd()
    {
        return _thisGamePointsToAdd;
    }
    public void UseOneThisGamePointsToAdd()
    {
        _thisGamePointsToAdd--;
    }
    public void ThisGameEnd()
    {
        // Only a strictly higher score counts. A tie leaves both the best and the new-best flag
        // unchanged.
        if ( _thisGamePoints > _points )
        {
            _points = _thisGamePoints;
            _newBest = true;

            PlayerPrefs.SetInt( "Points", _points );

            Main.MANAGER_GAMECENTER.PostToLeaderboard( _points );
            CheckGameAchievements();
        }

        _thisGamePoints = 0;
    }
    public bool IsNewBest()
    {
        return _newBest;
    }

    /// <summary>
    /// Progress is points × 100 / target in integer division, capped at 100. A best of 1200 gives
    /// 240 capped to 100, then 24 and 4.
    /// </summary>
    private void CheckGameAchievements()
    {
        int goodStart = 500;
        int proPlayer = 5000;
        int highScoreChaser = 25000;

        int goodStartPercent = Mathf.FloorToInt( _points * 100 / goodStart );
        int proPlayerPercent = Mathf.FloorToInt( _points * 100 / proPlayer );
        int highScoreChaserPercent = Mathf.FloorToInt( _points * 100 / highScoreChaser );

        if ( goodStartPercent > 100 ) goodStartPercent = 100;
        if ( proPlayerPercent > 100 ) proPlayerPercent = 100;
        if ( highScoreChaserPercent > 100 ) highScoreChaserPercent = 100;

        Main.MANAGER_GAMECENTER.PostAchievement( GameAchievementName.GoodStart, goodStartPercent );
        Main.MANAGER_GAMECENTER.PostAchievement( GameAchievementName.ProPlayer, proPlayerPercent );
        Main.MANAGER_GAMECENTER.PostAchievement( GameAchievementName.HighscoreChaser, highScoreChaserPercent );
    }
    #endregion Methods
}
