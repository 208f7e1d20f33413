/*
 * Initializes the Vungle video ad plugin and plays an ad on request. It tells the watch-ad manager
 * when no ad is ready or when a viewing earns a reward.
 */
using UnityEngine;

public class ManagerVungle : MonoBehaviour
{
    #region Main

    private void Start()
    {
        Vungle.init( "YOUR_VUNGLE_APP_ID", string.Empty );
    }
    public bool IsAvailable()
    {
        return Vungle.isAdvertAvailable();
    }
    /// <summary>
    /// When no ad is ready, the watch-ad manager's NoOffer is called instead.
    /// </summary>
    public void PlayVideoAd()
    {
        if ( Vungle.isAdvertAvailable() )
        {
            Vungle.displayAdvert( true );
        }
        else
            Main.MANAGER_WATCHAD.NoOffer();
    }
    #endregion Main

    #region Plugin Methods

    private void OnEnable()
    {
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdEndedEvent += onAdEndedEvent;
        Vungle.onAdViewedEvent += onAdViewedEvent;
    }
    private void OnDisable()
    {
        Vungle.onAdStartedEvent -= onAdStartedEvent;
        Vungle.onAdEndedEvent -= onAdEndedEvent;
        Vungle.onAdViewedEvent -= onAdViewedEvent;
    }
    private void onAdStartedEvent()
    {
        Debug.Log( "onAdStartedEvent" );
    }
    private void onAdEndedEvent()
    {
    }
    /// <summary>
    /// Watching 29.7 s of a 30 s ad leaves 0.3 s and pays the reward; stopping at 15 s leaves 15 s
    /// and pays nothing.
    /// </summary>
    private void onAdViewedEvent( double watched, double length )
    {
        Debug.Log( "onAdViewedEvent. watched: " + watched + ", length: " + length );        

        // A full view may report a watched time a little off the length.
        if ( length - watched < 0.5 )
        {
            Main.MANAGER_WATCHAD.GiveReward();
        }
    }
    #endregion Plugin Methods
}
