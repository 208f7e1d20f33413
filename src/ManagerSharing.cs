/*
 * Opens the game's social pages in the browser and posts a score message through the Twitter
 * plugin. When no session exists it asks the user to log in instead.
 */
using UnityEngine;

public class ManagerSharing : MonoBehaviour
{
    private string _appLink;

    #region Main

    private void Start()
    {
        _appLink = "https://play.google.com/store/apps/details?id=com.zenririo.IceCreamTap";

        TwitterCombo.init( "YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET" );
    }

    #endregion Main

    #region Methods

    public void Facebook()
    {
        Application.OpenURL( "https://facebook.com/zenririo" );
    }

    public void Twitter()
    {
        Application.OpenURL( "https://twitter.com/zenririo" );
    }

    /// <summary>
    /// Phrases picked at random to open a shared score message.
    /// </summary>
    string[] _funnyShare = { "I'm so beautiful and my score so high!", "I can play every night except full moon.",
        "Do you even feed your pets with an ice cream?", "My score is so hight! Can you see it?",
        "I'm the best in Pony village!", "Boom baby!", "It's first time in my life I see such a big number!",
        "Anybody seen my sheepy?","Stil trying to beat my mom's score..."};

    public void SharePoints( int points )
    {
        // The message is a random phrase, the score, a fixed tag and the store link, for example
        // "Boom baby! 1200 pts playing ..." followed by the link.
        string message = _funnyShare[ RXRandom.Int( _funnyShare.Length ) ] + " " + points.ToString() + " pts playing #IceCreamTap! " + _appLink;

        PostToTwitter( message );
    }
    public void ShareIOS( string txt )
    {

    }

    public void LoginTwitter()
    {
        TwitterCombo.showLoginDialog();
    }
    /// <summary>
    /// When not logged in, only the login dialog is shown; the text is neither kept nor posted
    /// afterwards.
    /// </summary>
    public void PostToTwitter( string txt )
    {
        if ( TwitterCombo.isLoggedIn() )
        {
            TwitterCombo.postStatusUpdate( txt );
        }
        else
        {
            TwitterCombo.showLoginDialog();
        }
    }

    #endregion Methods


}
