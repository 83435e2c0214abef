/*
 * Tile flip and rotation flags; each nonzero member is one distinct bit, so members combine with
 * bitwise OR.
 */
using System;

[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 16777216,
    FlipY = 33554432,
    Rot90 = 67108864
}
