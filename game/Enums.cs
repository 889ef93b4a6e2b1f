/*
 * Declares enumerations for kart styles, characters, stages, item tiers, items, kart modes, ground
 * relations and wheel positions. KartStyle, Character, Stages and Item begin with NULL at 0.
 * WheelPosition is a bit-flag set.
 */
using System;

public enum KartStyle {
	NULL, 	// 0 = error / indeterminate	
	BlueOrange, 	// 1
	RedWhite, 	// 2
	LowTank,
	Buggy,
	BoxTank,
	BlueRed
}

public enum Character {
	NULL, 	// 0 = error / indeterminate	
	Kathy,	//1
	Koalatron, //2 
	PumpkinHead,
	Greg,
	Granny,
	Don
}

public enum Stages {
	NULL, 	// 0 = error / indeterminate	
	Skyscraper, 	// 1
	Graveyard, 	// 2
	Cave
}

public enum ItemTier {
	Tier1,
	Tier2,
	Tier3
}

public enum Item {
	NULL,
	Leaf,
	Rocket,
	RangARang,
	Caltrops,
	SpeedBoost,
	Mine,
	Shield,
	Hammer,
	Flamethrower,
	AcidRain,
	ItemPulse,
	ChainLightning,
	LeafScreen,
	Illusory,
	FreezeBlast
}

public enum KartMode
{
	Kart,
	Hovercraft,
	TransitioningToKart,
	TransitioningToHovercraft
}

public enum GroundRelation {
	Resting,
	PushedUp,
	NotGrounded
}

/// <summary>
/// Each wheel has its own bit, so a set such as FL | RR is 5 and None means no wheel.
/// </summary>
[Flags]
public enum WheelPosition
 {
	None = 0,
	FL = 1,
	FR = 2,
	RR = 4,
	RL = 8
}
