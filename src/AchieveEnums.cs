/*
 * Names the conditions that unlock achievements and the two achievement event kinds; unlock values
 * are numbered explicitly, so reordering members leaves each number unchanged.
 */
using UnityEngine;

public enum AchieveUnlockType
{
	/// <summary>
	/// Nil is -1, outside the 0 to 38 range used by every other member.
	/// </summary>
	Nil = -1,
	Default = 0,
	PassJigsaw = 1,
	GetHeroCard = 2,
	ArmyLevel = 3,
	MapRate = 4,
	PassJigsawAndBuy = 5,
	GetJigsawAndBuy = 6,
	MapBattleCount = 7,
	GetHeroTypeCount = 8,
	Resource = 9,
	MapStarCount = 10,
	MultiplePassJigsaw = 11,
	SpendResource = 12,
	WinCount = 13,
	PlunderCount = 14,
	OfficeSending = 15,
	CrossCount = 16,
	EnhanceCount = 17,
	GreatCount = 18,
	DrawCardCount = 19,
	HeroLevel = 20,
	HeroStar = 21,
	TechLevel = 22,
	GrantPoint = 23,
	SpendResourceTotal = 24,
	UnlockJigsawCount = 25,
	JigsawStar = 26,
	UnlockJigsaw = 27,
	TopTotalAbility = 28,
	OfficeLevel = 29,
	OfficePurchase = 30,
	OfficeProduce = 31,
	PlunderPoint = 32,
	BuyAltarCount = 33,
	UserLevel = 34,
	AddAlliance = 35,
	GetHeroMultipleCard = 36,
	SolveAchieve = 37,
	OpenURL = 38,
}

public enum AchieveEventType
{
	/// <summary>
	/// With no explicit values, COMPLETE is 0 and UPDATE is 1.
	/// </summary>
	COMPLETE,
	UPDATE
}
