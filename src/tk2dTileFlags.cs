/*
 * Flag bits 24 to 26 combine by OR; FlipX | Rot90 is 0x05000000, leaving the low 24 bits zero.
 */
using System;

[System.FlagsAttribute]
public enum tk2dTileFlags
{
    None  = 0x0,
    FlipX = 1 << 24,
    FlipY = 1 << 25,
    Rot90 = 1 << 26
}
