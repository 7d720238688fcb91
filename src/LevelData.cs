/*
 * Enumerations naming item effects, level kinds, block movement, death causes, platforms, flight
 * patterns and collision node kinds.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public enum EItemType
{
	SuckDistanceIncrease,
	God,
	BigStar,
	StarIncrease,
	Door,
	StarDecrease,
	BackJump,
	SkipLevel,
	ChangeNormalStarToBigStar,
	Die,
	DecreaseBackJump,
	SuckDistanceDecrease,
	CharacterRevive,
	UpgradeItem,
	/// <summary>
	/// Set far beyond the sequential values 0 to 13 of the other members, so it never coincides
	/// with any of them.
	/// </summary>
	NoSuchItem = 9999999
}

internal enum kLevelType
{
	Normal,
	Combine,
	SmallMonster,
	BigMonster,
	MovingMonster,
	Trigger,
	Trap,
	BigBlock,
	BonusLevel = 400
}

public enum EblockType
{
	eStaticBlock,
	eMovingBlock_NonReturn,
	eMovingBlock_Return,
	eRotateInCircle,
	eRotateInFullCircle,
	eBoneAnimationTrigger,
	eBalloonStar,
	eRotateBy_NoneReturn
}

public enum EDeadType
{
	block,
	back,
	badBoss
}

public enum EPlatform
{
	IOS,
	Google,
	MainlandChina,
	Pad
}

public enum EFlyPattern
{
	Circle,
	Wave,
	Straight
}

public enum EColiNodeType
{
	star,
	block,
	eColiNodeSkill
}
