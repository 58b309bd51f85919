/*
 * Lists tile attributes, and tile tags that each use their own bit so they can be combined.
 */
using System;

public enum TileAttribute {
	Minerals, Fertility, Wind, Sun
}

[Flags]
public enum TileTag {
	None = 0,
	Solid = 1 << 0,
	Liquid = 1 << 1,
	Destroyed = 1 << 2,
	Nature = 1 << 3,
	Desert = 1 << 4,
	Mineral = 1 << 5,
	METARESOURCE = 1 << 6,
	ExtremelyHot = 1 << 7,
	ExtremelyCold = 1 << 8,
	POI = 1 << 9
}
