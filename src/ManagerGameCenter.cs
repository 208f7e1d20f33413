/*
 * Wraps the Play Games plugin (PlayGameServices and GPGManager). On start it puts achievement and
 * welcome-back toasts at the top of the screen, begins sign-in and builds a fixed table of
 * achievements, each pairing a GameAchievementName with two identifier strings and a Normal or
 * Cumulative type. Sign-in results arrive as static plugin events that set or clear a ready flag.
 * Score and achievement posts are dropped silently while that flag is false, with nothing queued
 * for later. Other managers reach this one through Main.MANAGER_GAMECENTER, as the points code
 * does after a new best.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerGameCenter : MonoBehaviour
{
    /// <summary>
    /// Set and cleared only by the authentication events, and false at start, so nothing is posted
    /// before sign-in reports success.
    /// </summary>
    private bool					_isReady = false;
    /// <summary>
    /// Filled once in InitAchievements. PostAchievement walks the whole list, so every entry that
    /// carries a given name is updated.
    /// </summary>
    private List<GameAchievement>	_lAchievements = new List<GameAchievement>();

    #region Main
    /// <summary>
    /// The value returned by isSignedIn is not kept. Readiness is tracked only through the
    /// authentication events wired in OnEnable.
    /// </summary>
    private void Start()
    {
        PlayGameServices.setAchievementToastSettings( GPGToastPlacement.Top, 1 );
        PlayGameServices.setWelcomeBackToastSettings( GPGToastPlacement.Top, 1 );

        PlayGameServices.authenticate();
        PlayGameServices.isSignedIn();

        InitAchievements();
    }
    /// <summary>
    /// The three score achievements that ManagerPoints posts with partial percentages (GoodStart,
    /// ProPlayer, HighscoreChaser) are all typed Cumulative here.
    /// </summary>
    private void InitAchievements()
    {
        _lAchievements.Add( new GameAchievement( GameAchievementName.PocketMoney, 		new string[] { "_ACH_POCKETMONEY", "ACHIEVEMENT_ID_POCKETMONEY" }, 		GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.FirstSalary, 		new string[] { "_ACH_FIRSTSALARY", "ACHIEVEMENT_ID_FIRSTSALARY" }, 		GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.CheckFromGrandma, 	new string[] { "_ACH_CHECKFROMGRANDMA", "ACHIEVEMENT_ID_CHECKFROMGRANDMA" }, 	GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.PuppyLove, 		new string[] { "_ACH_PUPPYLOVE", "ACHIEVEMENT_ID_PUPPYLOVE" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.BaaBaaBlackSheep, 	new string[] { "_ACH_BAABAABLACKSHEEP", "ACHIEVEMENT_ID_BAABAABLACKSHEEP" }, 	GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.OinkLord, 			new string[] { "_ACH_OINKLORD", "ACHIEVEMENT_ID_OINKLORD" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.BatMan, 			new string[] { "_ACH_BATMAN", "ACHIEVEMENT_ID_BATMAN" }, 				GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.RedNose, 			new string[] { "_ACH_REDNOSE", "ACHIEVEMENT_ID_REDNOSE" }, 				GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.LetItScoops, 		new string[] { "_ACH_LETITSCOOPS", "ACHIEVEMENT_ID_LETITSCOOPS" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.MaestroItaliano, 	new string[] { "_ACH_MAESTROITALIANO", "ACHIEVEMENT_ID_MAESTROITALIANO" }, 		GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.HealthyFood, 		new string[] { "_ACH_HEALTHYFOOD", "ACHIEVEMENT_ID_HEALTHYFOOD" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.SeeingPink, 		new string[] { "_ACH_SEEINGPINK", "ACHIEVEMENT_ID_SEEINGPINK" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.PawsPawsEverywhere,new string[] { "_ACH_PAWSPAWSEVERYWHERE", "ACHIEVEMENT_ID_PAWSPAWSEVERYWHERE" }, 	GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.GreenHills, 		new string[] { "_ACH_GREENHILLS", "ACHIEVEMENT_ID_GREENHILLS" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.SpookyTime, 		new string[] { "_ACH_SPOOKYTIME", "ACHIEVEMENT_ID_SPOOKYTIME" }, 			GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.HoHoHo, 			new string[] { "_ACH_HOHOHO", "ACHIEVEMENT_ID_HOHOHO" }, 				GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.GoodStart, 		new string[] { "ICECREAMTAP_ACH_GOODSTART", "ACHIEVEMENT_ID_GOODSTART" }, 	GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.ProPlayer, 		new string[] { "ICECREAMTAP_ACH_PROPLAYER", "ACHIEVEMENT_ID_PROPLAYER" }, GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.HighscoreChaser, 	new string[] { "ICECREAMTAP_ACH_HIGHSCORECHASER", "ACHIEVEMENT_ID_HIGHSCORECHASER" }, 	GameAchievementType.Cumulative ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.IceCreamFollower, 	new string[] { "ICECREAMTAP_ACH_ICECREAMFOLLOWER", "ACHIEVEMENT_ID_ICECREAMFOLLOWER" }, 	GameAchievementType.Normal ) );
        _lAchievements.Add( new GameAchievement( GameAchievementName.IceCreamFriend, 	new string[] { "ICECREAMTAP_ACH_ICECREAMFRIEND", "ACHIEVEMENT_ID_ICECREAMFRIEND" }, 	GameAchievementType.Normal ) );
    }

    #endregion Main Methods

    #region Methods

    /// <summary>
    /// Submits to a single leaderboard identifier. A call made before sign-in succeeds is
    /// discarded, not retried.
    /// </summary>
    public void PostToLeaderboard( int newRecord )
    {
        if ( _isReady )
        {
            PlayGameServices.submitScore( "LEADERBOARD_ID", newRecord );
        }
    }
    /// <summary>
    /// Percent defaults to 100 for one-shot unlocks. Entries already reported as achieved are
    /// skipped, so repeating a post after an unlock does nothing. How the percentage is applied is
    /// left to GameAchievement.UpdateInfo.
    /// </summary>
    public void PostAchievement( GameAchievementName name, int percent = 100 )
    {
        if ( _isReady )
        {
            foreach( GameAchievement item in _lAchievements )
            {
                if ( item.GetName() == name && !item.IsAchieved() )
                {
                    item.UpdateInfo( percent );
                }
            }
        }
    }

    #endregion Methods

    #region Plugin Methods

    /// <summary>
    /// The handlers are attached here and removed in OnDisable, so a disabled or destroyed manager
    /// stops receiving the static plugin events.
    /// </summary>
    private void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
    }
    private void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
    }
    private void authenticationSucceededEvent( string info )
    {
        _isReady = true;
    }
    /// <summary>
    /// A failed sign-in clears readiness again, so later posts are ignored until a success event
    /// arrives.
    /// </summary>
    private void authenticationFailedEvent( string info )
    {
        _isReady = false;
    }

    /// <summary>
    /// Opens the plugin's achievement screen directly; unlike the post methods, it does not check
    /// _isReady.
    /// </summary>
    public void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }
    public void ShowLeaderboard()
    {
        PlayGameServices.showLeaderboards();
    }
    #endregion Plugin Methods
}
