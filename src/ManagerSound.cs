/*
 * Plays short sound effects through FSoundManager and holds the sound and music on/off switches.
 * Both switches are on by default and are saved in PlayerPrefs as 1 or 0. Start loads both
 * switches and preloads the clips the play methods use. Each play method does nothing while sound
 * is off. The music switch is only stored and reported here.
 */
using UnityEngine;

public class ManagerSound : MonoBehaviour
{
    private bool _soundIsOn = true;
    private bool _musicIsOn = true;

    #region Main

    private void Start()
    {
        //If key doesent exist create them.
        if ( !PlayerPrefs.HasKey( "SoundIsOn" ) )
        {
            PlayerPrefs.SetInt( "SoundIsOn", 1 );
        }
        // Any stored value other than 1 reads as off.
        if ( PlayerPrefs.GetInt( "SoundIsOn" ) == 1 )
            _soundIsOn = true;
        else
            _soundIsOn = false;

        if ( !PlayerPrefs.HasKey( "MusicIsOn" ) )
        {
            PlayerPrefs.SetInt( "MusicIsOn", 1 );
        }
        if ( PlayerPrefs.GetInt( "MusicIsOn" ) == 1 )
            _musicIsOn = true;
        else
            _musicIsOn = false;

        // These nine names are the clips that the play methods below refer to.
        FSoundManager.PreloadSound( "tap1" );
        FSoundManager.PreloadSound( "tap2" );
        FSoundManager.PreloadSound( "kitty" );
        FSoundManager.PreloadSound( "puppy" );
        FSoundManager.PreloadSound( "sheepy" );
        FSoundManager.PreloadSound( "piggy" );
        FSoundManager.PreloadSound( "batty" );
        FSoundManager.PreloadSound( "rudolf" );
        FSoundManager.PreloadSound( "newbest" );
    }

    #endregion Main

    #region Methods

    /// <summary>
    /// The normal tap plays the "tap2" clip; "tap1" is used for the bad tap.
    /// </summary>
    public void PlayTap()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "tap2" );
    }

    public void PlayTapBad()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "tap1" );
    }
    public void PlayKitty()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "kitty" );
    }
    public void PlayPuppy()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "puppy" );
    }
    public void PlaySheepy()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "sheepy" );
    }
    public void PlayPiggy()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "piggy" );
    }
    public void PlayBatty()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "batty" );
    }
    public void PlayRudolf()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "rudolf" );
    }

    public void PlayNewBest()
    {
        if ( _soundIsOn )
            FSoundManager.PlaySound( "newbest" );
    }
    public bool SoundIsOn()
    {
        return _soundIsOn;
    }
    public bool MusicIsOn()
    {
        return _musicIsOn;
    }
    /// <summary>
    /// Updates both the field and PlayerPrefs, so the choice applies to the next play call and is
    /// kept across restarts.
    /// </summary>
    public void SetSound( bool val )
    {
        _soundIsOn = val;

        if ( _soundIsOn )
            PlayerPrefs.SetInt( "SoundIsOn", 1 );
        else
            PlayerPrefs.SetInt( "SoundIsOn", 0 );

    }
    public void SetMusic( bool val )
    {
        _musicIsOn = val;

        if ( _musicIsOn )
            PlayerPrefs.SetInt( "MusicIsOn", 1 );
        else
            PlayerPrefs.SetInt( "MusicIsOn", 0 );
    }

    #endregion Methods
}
