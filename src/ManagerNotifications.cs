/*
 * Cancels all pending Android notifications when the component starts, and schedules a full-lives
 * reminder on request.
 */
using UnityEngine;

public class ManagerNotifications : MonoBehaviour
{
    #region Main

    private void Start()
    {
        ClearAllNotifications();
    }

    #endregion Main

    #region Methods

    public void ClearAllNotifications()
    {
        EtceteraAndroid.cancelAllNotifications();
    }

    public void SetNotification( int seconds )
    {
        // A delay under ten seconds is ignored and nothing is scheduled.
        if ( seconds < 10 )
            return;

        string message = "All lives available!";

        EtceteraAndroid.scheduleNotification( seconds, message, "Ice Cream Tap", "Let's play!", "1", -1 );
    }

    #endregion Methods
}
