/*
 * Shared enums, interfaces and plain data structs that the game's screens, store, ads and
 * rendering code refer to by name, with no logic or state of their own. Several enums reserve -1
 * as an explicit "none" value so their first real member is zero, while the achievement and
 * leaderboard enums start at one.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public enum ADCVideoZoneType
{
    None,
    Interstitial,
    V4VC
}

public enum ButtonPopUpType
{
    Menu,
    Restart,
    ShareOrTwitter,
    Back,
    OK,
    Cancel,
    StoreCoins,
    StoreIceCreamSets,
    StoreHeros,
    StoreBackgrounds
}

public enum ButtonRoundType
{
    WatchAd,
    BuyLives
}

public enum ButtonType
{
    Play,
    Store,
    More
}

public enum CoinsBarSpeed
{
    Turtle,
    Slow,
    Medium,
    Fast
}

/// <summary>
/// NONE is -1 so that Standard is 0 and the themes run 0 to 5 in declaration order.
/// </summary>
public enum ColorTheme
{
    NONE = -1,
    Standard = 0,
    Pinky = 1,
    Halloween = 2,
    XMas = 3,
    Paws = 4,
    GreenHills = 5
}

public interface FRenderableLayerInterface
{
    void Update(int depth);
}

public enum FLabelAlignment
{
    Center,
    Left,
    Right,
    Custom
}

/// <summary>
/// One laid-out line of label text: its bounding rectangle, how many letters it holds, and the
/// quads that draw them.
/// </summary>
public struct FLetterQuadLine
{
    public Rect bounds;
    public int letterCount;
    public FLetterQuad[] quads;
}

public interface FMultiTouchableInterface
{
    void HandleMultiTouch(FTouch[] touches);
}

/// <summary>
/// TutorialBox implements this and returns true from HandleSingleTouchBegan to claim each touch,
/// leaving the other three callbacks empty.
/// </summary>
public interface FSingleTouchableInterface
{
    bool HandleSingleTouchBegan(FTouch touch);
    void HandleSingleTouchMoved(FTouch touch);
    void HandleSingleTouchEnded(FTouch touch);
    void HandleSingleTouchCanceled(FTouch touch);
    int touchPriority { get; }
}

public struct FStageTransform
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 localScale;
}

/// <summary>
/// Carries the same fields as Unity's Touch, with phase using UnityEngine's TouchPhase.
/// </summary>
public struct FTouch
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public int tapCount;
    public TouchPhase phase;
}

/// <summary>
/// Values are fixed explicitly from 1 to 21, so each achievement keeps its number even if members
/// are reordered.
/// </summary>
public enum GameAchievementName
{
    PocketMoney = 1,
    FirstSalary = 2,
    CheckFromGrandma = 3,
    PuppyLove = 4,
    BaaBaaBlackSheep = 5,
    OinkLord = 6,
    BatMan = 7,
    RedNose = 8,
    LetItScoops = 9,
    MaestroItaliano = 10,
    HealthyFood = 11,
    SeeingPink = 12,
    PawsPawsEverywhere = 13,
    GreenHills = 14,
    SpookyTime = 15,
    HoHoHo = 16,
    GoodStart = 17,
    ProPlayer = 18,
    HighscoreChaser = 19,
    IceCreamFollower = 20,
    IceCreamFriend = 21
}

public enum GameAchievementType
{
    Normal,
    Cumulative
}

public enum GameLeaderboardName
{
    Leaderboard = 1
}

public enum HeroEmotion
{
    SuperAwesomeFullTummyHappienoza,
    Happy,
    ItsOk,
    Sad,
    StarvingCryingEndOfTheWorld,
    Munchking
}

/// <summary>
/// With NONE at -1, Cat is 0 and Rudolf is 5.
/// </summary>
public enum HeroType
{
    NONE = -1,
    Cat,
    Dog,
    Pig,
    Sheep,
    Batty,
    Rudolf
}

public enum IceCreamDirection
{
    ToTheLeft,
    ToTheRight
}

/// <summary>
/// NONE is -1, so Stick is 0 through Froyo at 3.
/// </summary>
public enum IceCreamSet
{
    NONE = -1,
    Stick,
    Scoops,
    Italian,
    Froyo
}

public enum InfoBoxType
{
    OK,
    CancelOK,
    Cancel
}

public enum MyAdTypes
{
    ADMOB,
    CHARTBOOST,
    IAD,
    AMAZON,
    EMPTY
}

/// <summary>
/// TutorialBox passes ButtonInside, ButtonBackground and DescriptionText to ManagerColor.Get to
/// colour its panels and text.
/// </summary>
public enum MyColor
{
    ButtonBackground,
    ButtonInside,
    IceCreamSelectedRight,
    IceCreamSelectedWrong,
    HeartInactive,
    HeartActive,
    DescriptionText,
    MoneyReal,
    MoneyCoins
}

public enum PageStoreTab
{
    Coins,
    IceCreamSets,
    Heros,
    Backgrounds
}

public enum PageType
{
    None,
    Menu,
    Game,
    End,
    Store,
    Intro
}

public enum StoreButtonType
{
    Buy,
    Select,
    Watch,
    Visit,
    Like,
    Follow,
    Selected,
    Restore,
    Purchased
}

public enum StoreProductType
{
    ConsumableInApp,
    PermanentInApp,
    InGameGoods,
    LikeForReward,
    FollowForReward,
    WatchForReward,
    RestorePurchases,
    Default
}

public enum WatchAdForRewardType
{
    NONE = -1,
    Coins,
    Life
}

/// <summary>
/// NOTHING is -1, so COINS1 is 0 and UNLIMITED is 5.
/// </summary>
public enum StoreProductIDs
{
    NOTHING = -1,
    COINS1,
    COINS2,
    COINS3,
    LIVES,
    DOUBLER,
    UNLIMITED
}
