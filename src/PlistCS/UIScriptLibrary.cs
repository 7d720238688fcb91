/*
 * Shared enumerations and callback interfaces. Implementers of the interfaces receive calls such
 * as dialog answers, ad results, purchase results, loading progress and touch input. The enums
 * select button actions, ad kinds, languages, easing curves and share targets. Several enums pin
 * explicit numbers, so an integer cast to one of them keeps mapping to the same member when
 * members are added.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PlistCS
{
	/// <summary>
	/// Auto is listed first, so it is the default value.
	/// </summary>
	public enum plistType
	{
		Auto,
		Binary,
		Xml
	}
}

namespace UnityEditor.XCodeEditor
{
	public enum TreeEnum
	{
		ABSOLUTE,
		GROUP,
		BUILT_PRODUCTS_DIR,
		DEVELOPER_DIR,
		SDKROOT,
		SOURCE_ROOT
	}
}

public interface ICollisionWithPlayer
{
	bool collision (GameObject go, EColiNodeType coliType);
}

public interface IShowTextWordByWordFinishDele
{
	void wordShowFinish ();
}

public enum Languge
{
    /// <summary>
    /// 简体中文 = 0
    /// </summary>
    Chinese = 0,
    /// <summary>
    /// 英文 = 1
    /// </summary>
    English = 1,
    /// <summary>
    /// 日文 = 2
    /// </summary>
    Japanese = 2,
    /// <summary>
    /// 西班牙文 = 3
    /// </summary>
    Spanish = 3,
    /// <summary>
    /// 法文 = 4
    /// </summary>
    French = 4,
    /// <summary>
    /// 繁体中文 = 5
    /// </summary>
    TraditionalChinese = 5,
    /// <summary>
    /// 韩文 = 6，扩展支持
    /// </summary>
    Korean = 6
}
public interface IUImessage
{
	void yesPressed ();
	void noPressed ();
}

public interface InitialSoundManagerFinishMessageDelegate
{
	void iniSoundManagerFinish (object sender);
}

internal interface InitialTablesFinishMessageDelegate
{
	void tableInitialFinish (object sender);

	void serverListIniFinish (object sender);
}

public interface ILoadingLayerDele
{
	void ILoadingProgressCompleted ();

	void IBeginToLoadAnimationFinished ();
}

public interface IProtocolOfAdsManger
{
	/// <summary>
	/// Reports whether the ad succeeded and which AdsType it was for.
	/// </summary>
	void adsFinished (bool isOk, AdsType type);
}

/// <summary>
/// Numbering starts at 1, so Gem is 2 and Revive is 8; default(AdsType), which is 0, matches no
/// member.
/// </summary>
public enum AdsType
{
    Energy = 1,
    Gem,
    DoubleGain,
    RandomGiftGem,
    RandomGiftEnergy,
    UnlockCharacer,
    Interstitial,
    Revive
    
}

public enum EbuyType
{
    Money, Ads, Gem

}

/// <summary>
/// Every member is pinned explicitly, and the _NoUse placeholders hold 4 and 6. For example,
/// (ButtonEventType)5 is HomePlayBtn, and the twelve UIChooseUpgrade members run from 22 to 33.
/// </summary>
public enum ButtonEventType
{
    HomeConfigBtn = 0,
    BackFromConfigBtn = 1,
    BackFromTheTeam = 2,
    OpenTheTeam = 3,
    _NoUse = 4,
    HomePlayBtn = 5,
    _NoUse2 = 6,
    ContinueQuickCountDown = 7,
    ContinueWatchAdsPressed = 8,
    ContinueCostStarPressed = 9,
    UIScoreQuickCountDown = 10,
    UIScoreWatchAds = 11,
    UIResultPlayBtn  = 12,
    BackFromCharacter = 13,
    UICharacterOpen = 14,
    Opencommunity = 15,
    Openrank = 16,


    UIUpgradeOpen = 17,
    UICharacter_UseCharacter = 18,
    UICharacter_BuyWithMoney = 19,
    UICharacter_BuyWithAds = 20,
    UIUpgradeClose = 21,

    UIChooseUpgrade1 = 22,
    UIChooseUpgrade2 = 23,
    UIChooseUpgrade3 = 24,
    UIChooseUpgrade4 = 25,
    UIChooseUpgrade5 = 26,
    UIChooseUpgrade6 = 27,
    UIChooseUpgrade7 = 28,
    UIChooseUpgrade8 = 29,
    UIChooseUpgrade9 = 30,
    UIChooseUpgrade10 = 31, 
    UIChooseUpgrade11 = 32,
    UIChooseUpgrade12 = 33,
    
    UIUpgradeBtn = 34,
    UICloseUpgradeInfoBtn = 35,

    BuyStarWithMoney = 36,
    UIBuyStarClose = 37,
    BtnBuyStar = 38,

    UIPause = 39,
    UIPauseClose = 40,

    BtnWatchAdsBuyStar = 41,
    UIStartRec = 42,
    UIStopRec = 43,
    UIShowRec = 44,

    UIResultBeginEndlessMode = 45,
    UIFirstSceneBeginEndlessMode = 46,
    GotoLastChapter = 47,
    GotoNextChatper = 48,
    NoPlayBtn = 49,

    CloseChooseChapterBtn = 50,
    PlayFromCCC = 51,
    
    OwlGuideAdsPressed = 52,

	ToItemsBtn = 53,
	ToSkillsBtn = 54,
    
	shareWeibo = 55,
	shareFacebook = 56,
	shareTwitter = 57,
	showReplayAtResultUI = 58
}

/// <summary>
/// User interaction.
/// </summary>
public interface IProtocolOfUserInteraction
{
	/// <summary>
	/// Four handlers return bool: pan, tap up, tap down and 3D touch. delegateTapCanceled returns
	/// nothing and delegateGetPriority returns an int.
	/// </summary>
	bool delegatePaned (Vector2 pos, Vector2 tran, Vector2 velocity, TouchPhase phase, RaycastHit[] o);

	bool delegateTappedUpWithHits (RaycastHit[] o);

	void delegateTapCanceled ();

	bool delegateTappedDownWithHits (RaycastHit[] o);

	bool delegate3dTouchTriggered ();

	int delegateGetPriority ();
}

/// <summary>
/// Slowly refresh data.
/// </summary>
public interface IRefreshData
{
	void refreshData ();
}

/// <summary>
/// Protocol of game kit.
/// </summary>
public interface IProtocolOfGameKit
{
	void enabelGameKit ();

	void disableGameKit ();
}

/// <summary>
/// Protocol of ZENNEMEX game model.
/// </summary>
public interface IProtocolOfZENNEMEXGameModel
{
	void scheduleDataRefresh ();
}

/// <summary>
/// Protocol of bubble sort.
/// </summary>
internal interface IProtocolOfBubbleSort
{
	int getSortValue ();
}

/// <summary>
/// Protocol of shop purchase.
/// </summary>
public interface IProtocolOfShopPurchase
{
	/// <summary>
	/// A purchase reports its product identifier; a restore reports success without one.
	/// </summary>
	void purchaseSucces (string productID);

	void restorePurchaseSuccess ();
}

public enum ESkillType
{
	Item_Door,
	Item_StarIncrease,
	Item_BackSpeedUp,
	Item_ChangeToBigStar,
	Item_SuckStar,
	Item_SkipLevel,
	GiftAtBegin,
	DoubleStarWhenFinishLevel,
	BigStarBaseIncrease,
	BigStarBaseShowChance,
	IncreaseItemChance,
	DecreaseBadItems
}

public enum EFontType
{
	Title,
	Normal
}

public enum EUIMessageWindowType
{
	nomal,
	guide,
	guide2,
	yesOrNo,
	quitGame
}

public enum eAnimationType
{
	MoveBy,
	MoveTo,
	RotateBy,
	RotateTo,
	ScaleBy,
	ScaleTo,
	BoneAnimation
}

public enum eButtonAniType
{
	BoxButton,
	BoradButton,
	ScaleAlittle,
	NOAni,
	MoveAlitte,
	PianPian
}

public enum eConfigButtonType
{
	RestorePurchase,
	NoMusic,
	NoSound,
	NoAds,
	SaveBattery
}

/// <summary>
/// Numbers are not in source order: None is 3 while EaseOutElastic is 4, so (eMoveType)3 is None.
/// </summary>
public enum eMoveType
{
	EaseIn = 0,
	EaseOut = 1,
	EaseInOut = 2,
	EaseOutElastic = 4,
	None = 3,
	EaseOutBack = 5,
	EaseOutBounce = 6
}

public enum eShareType
{
	fb,
	tw,
	native,
	rate
}

public enum eUIAttachType
{
	AttachToBorder,
	NoChange,
	ScaleWidth
}
