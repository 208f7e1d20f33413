/*
 * Tracks up to five lives and the time the next free life is due, both saved in PlayerPrefs
 * together with an unlimited-mode flag. A life comes every two minutes. Start and resume credit
 * time spent away by stepping the due time forward from its previous value. Update credits a due
 * life by restarting the countdown from now. UseOneLife starts a countdown only when none is
 * running. Unlimited mode keeps the count full and stops UseOneLife from spending.
 */
using UnityEngine;
using System;

public class ManagerLifes : MonoBehaviour
{
    private const int TIME_TO_DELIVER_ONE_LIFE = 2;//minutes
    private const int MAX_LIFES = 5;

    private int		_lifesAvailable;
    private DateTime _lifeNextTime;
    private bool _unlimited;
    
    #region Main
    private void Start()
    {
        if ( !PlayerPrefs.HasKey( "LifesAvailable" ) )
        {
            PlayerPrefs.SetInt( "LifesAvailable", MAX_LIFES );
        }
        if ( !PlayerPrefs.HasKey( "LifeNextTime" ) )
        {
            PlayerPrefs.SetString( "LifeNextTime", DateTime.Now.ToString() );
        }

        _lifeNextTime = DateTime.Parse( PlayerPrefs.GetString( "LifeNextTime" ) );

        if ( !PlayerPrefs.HasKey( "UnlimitedMode" ) )
        {
            PlayerPrefs.SetInt( "UnlimitedMode", 0 );
        }

        if ( PlayerPrefs.GetInt( "UnlimitedMode" ) == 0 )
        {
            _unlimited = false;
            _lifesAvailable = PlayerPrefs.GetInt( "LifesAvailable" );
        }
        else
        {
            _unlimited = true;
            _lifesAvailable = MAX_LIFES;
            Give5Lives();
        }

        // A due time more than one interval ahead cannot come from SetLifeNextTime, for example
        // after the device clock was set back, so it is forced to now plus two minutes.
        if ( GetTimeToNextLifeInSeconds() > TIME_TO_DELIVER_ONE_LIFE * 60 )
            SetLifeNextTime( true );

        // Worked example with 2 lives and the due time 5 minutes past: pass one gives 3 lives with
        // the due time 3 minutes past, pass two gives 4 lives and 1 minute past, pass three gives
        // 5 lives and leaves the time alone. Stepping from the old due time rather than from now
        // is what credits every interval spent away.
        for( int i = _lifesAvailable; i < MAX_LIFES; i++ )
        {
            if ( GetTimeToNextLifeInSeconds() == 0 )
            {
                SetLifesAvailable( _lifesAvailable + 1 );

                if ( _lifesAvailable != MAX_LIFES )
                    SetLifeNextTimeFromLastNextTime();
            }
            else
                break;
        }
    }
    private void OnApplicationPause( bool pauseStatus )
    {
        // Runs only on resume (pauseStatus false), repeating Start's catch-up for time spent in
        // the background.
        if ( pauseStatus == false )
        {
            for ( int i = _lifesAvailable; i < MAX_LIFES; i++ )
            {
                if ( GetTimeToNextLifeInSeconds() == 0 )
                {
                    SetLifesAvailable( _lifesAvailable + 1 );

                    if ( _lifesAvailable != MAX_LIFES )
                        SetLifeNextTimeFromLastNextTime();
                }
                else
                    break;
            }
        }
    }

    private void Update()
    {
        UpdateLifesInformation();
    }
    #endregion Main

    #region Methods

    public void SetUnlimitedMode()
    {
        _unlimited = true;
        _lifesAvailable = MAX_LIFES;
        Give5Lives();
        PlayerPrefs.SetInt( "UnlimitedMode", 1 );
    }

    /// <summary>
    /// A granted life restarts the countdown from now. Because that new due time is in the future,
    /// the next pass breaks, so at most one life is added per frame.
    /// </summary>
    private void UpdateLifesInformation()
    {
        for( int i = _lifesAvailable; i < MAX_LIFES; i++ )
        {
            if ( GetTimeToNextLifeInSeconds() == 0 )
            {
                SetLifesAvailable( _lifesAvailable + 1 );

                if ( _lifesAvailable != MAX_LIFES )
                    SetLifeNextTime();
            }
            else
                break;
        }
    }

    public void UseOneLife()
    {
        if ( _lifesAvailable > 0 && !_unlimited )
        {
            SetLifesAvailable( _lifesAvailable - 1 );
            // A zero timer means no countdown was running, as when lives were full, so one starts
            // now. A running countdown is left alone.
            if ( GetTimeToNextLifeInSeconds() == 0 )
                SetLifeNextTime();
        }
    }
    public bool AreLifesAvailable()
    {
        if ( _lifesAvailable == 0 )
            return false;
        else
            return true;
    }

    public void Give5Lives()
    {
        SetLifesAvailable( MAX_LIFES );
    }
    public void Give1Life()
    {
        SetLifesAvailable( _lifesAvailable + 1 );
    }
    /// <summary>
    /// Values outside 0 to 5 are ignored without error, so Give1Life at five lives has no effect.
    /// </summary>
    private void SetLifesAvailable( int lifes )
    {
        if ( lifes <= MAX_LIFES && lifes >= 0 )
        {
            _lifesAvailable = lifes;
            PlayerPrefs.SetInt( "LifesAvailable", _lifesAvailable );
        }
    }
    /// <summary>
    /// Without force, the due time moves only once it has passed, so a running countdown is never
    /// extended.
    /// </summary>
    private void SetLifeNextTime( bool force = false )
    {
        if ( GetTimeToNextLifeInSeconds() == 0 || force )
        {
            _lifeNextTime = DateTime.Now.AddMinutes( TIME_TO_DELIVER_ONE_LIFE );
            PlayerPrefs.SetString( "LifeNextTime", _lifeNextTime.ToString() );
        }
    }
    private void SetLifeNextTimeFromLastNextTime()
    {
        _lifeNextTime = _lifeNextTime.AddMinutes( TIME_TO_DELIVER_ONE_LIFE );
        PlayerPrefs.SetString( "LifeNextTime", _lifeNextTime.ToString() );
    }
    private float GetTimeToNextLifeInSeconds()
    {
        TimeSpan ts = _lifeNextTime - DateTime.Now;

        if ( ts.TotalSeconds <= 0 )
            return 0;

        return (float)ts.TotalSeconds;
    }
    /// <summary>
    /// Adds one interval for each life after the next. With 2 lives and the next due in 60 s, two
    /// steps are added: 60 + 240 = 300 s. At full lives no step is added and the result is the time
    /// to the stored due time, zero or below once it has passed.
    /// </summary>
    public int GetTimeToFullLivesInSeconds()
    {
        DateTime tempTime = _lifeNextTime;

        for ( int i = _lifesAvailable + 1; i < MAX_LIFES; i++ )
        {
            tempTime = tempTime.AddMinutes( TIME_TO_DELIVER_ONE_LIFE );
        }

        return Convert.ToInt32( ( tempTime - DateTime.Now ).TotalSeconds );
    }
    /// <summary>
    /// Hours appear only when non-zero, and each part is padded to two digits: 1 min 5 s gives
    /// 01:05, and 1 h 2 min 3 s gives 01:02:03. A past due time has no positive parts and gives
    /// 00:00.
    /// </summary>
    public string GetTimeToNextLifeFormated()
    {
        TimeSpan ts = _lifeNextTime - DateTime.Now;

        string result1 = string.Empty;
        string result2 = string.Empty;
        string result3 = string.Empty;

        if ( ts.Hours > 0 )
        {
            if ( ts.Hours < 10 )
                result1 = "0";

            result1 += ts.Hours.ToString();
        }

        if ( ts.Minutes > 0 )
        {
            if ( ts.Minutes < 10 )
                result2 = "0";

            result2 += ts.Minutes.ToString();
        }
        else
            result2 = "00";

        if ( ts.Seconds > 0 )
        {
            if ( ts.Seconds < 10 )
                result3 = "0";

            result3 += ts.Seconds.ToString();
        }
        else
            result3 = "00";

        return ( ( result1 != string.Empty ) ? result1 + ":" : string.Empty ) + result2 + ":" + result3;
    }

    /// <summary>
    /// 120 s is one two-minute interval. With 30 s left this returns 1 - 30/120 = 0.75, and it
    /// returns 1 once the life is due.
    /// </summary>
    public float GetPerctensOfNextLife()
    {
        //How match in seconds for one life.
        float forOneLifeInSeconds = 120;

        float perctens = 1 - ( GetTimeToNextLifeInSeconds() / forOneLifeInSeconds );

        return perctens;
    }

    public int GetLifesAvailable()
    {
        return _lifesAvailable;
    }

    #endregion Methods
}
