/*
 * Serial-port settings as byte-sized enums, a 64-bit flag set of ports, and an event handler type
 * that carries a port. A port's number in TCommPort is also its bit position in TCommPortSet, so
 * one converts to the other by shifting.
 */
using System;

namespace AlroTec
{
  /// <summary>
  /// Ordinals run from 0 for spNone to 50 for spCOM50, so each port's value equals its COM number.
  /// </summary>
  public enum TCommPort : byte
  {
    spNone,
    spCOM1,
    spCOM2,
    spCOM3,
    spCOM4,
    spCOM5,
    spCOM6,
    spCOM7,
    spCOM8,
    spCOM9,
    spCOM10,
    spCOM11,
    spCOM12,
    spCOM13,
    spCOM14,
    spCOM15,
    spCOM16,
    spCOM17,
    spCOM18,
    spCOM19,
    spCOM20,
    spCOM21,
    spCOM22,
    spCOM23,
    spCOM24,
    spCOM25,
    spCOM26,
    spCOM27,
    spCOM28,
    spCOM29,
    spCOM30,
    spCOM31,
    spCOM32,
    spCOM33,
    spCOM34,
    spCOM35,
    spCOM36,
    spCOM37,
    spCOM38,
    spCOM39,
    spCOM40,
    spCOM41,
    spCOM42,
    spCOM43,
    spCOM44,
    spCOM45,
    spCOM46,
    spCOM47,
    spCOM48,
    spCOM49,
    spCOM50,
  }
  /// <summary>
  /// Each member is 1 shifted left by its TCommPort ordinal: for example, spCOM3 is 3, so 1
  /// &lt;&lt; 3 = 0x8. Because spNone takes bit 0 and is not zero, an empty set is 0, which has no
  /// named member.
  /// </summary>
  [Flags]
  public enum TCommPortSet : ulong
  {
    spNone = 0x1,
    spCOM1 = 0x2,
    spCOM2 = 0x4,
    spCOM3 = 0x8,
    spCOM4 = 0x10,
    spCOM5 = 0x20,
    spCOM6 = 0x40,
    spCOM7 = 0x80,
    spCOM8 = 0x100,
    spCOM9 = 0x200,
    spCOM10 = 0x400,
    spCOM11 = 0x800,
    spCOM12 = 0x1000,
    spCOM13 = 0x2000,
    spCOM14 = 0x4000,
    spCOM15 = 0x8000,
    spCOM16 = 0x10000,
    spCOM17 = 0x20000,
    spCOM18 = 0x40000,
    spCOM19 = 0x80000,
    spCOM20 = 0x100000,
    spCOM21 = 0x200000,
    spCOM22 = 0x400000,
    spCOM23 = 0x800000,
    spCOM24 = 0x1000000,
    spCOM25 = 0x2000000,
    spCOM26 = 0x4000000,
    spCOM27 = 0x8000000,
    spCOM28 = 0x10000000,
    spCOM29 = 0x20000000,
    spCOM30 = 0x40000000,
    spCOM31 = 0x80000000,
    spCOM32 = 0x100000000,
    spCOM33 = 0x200000000,
    spCOM34 = 0x400000000,
    spCOM35 = 0x800000000,
    spCOM36 = 0x1000000000,
    spCOM37 = 0x2000000000,
    spCOM38 = 0x4000000000,
    spCOM39 = 0x8000000000,
    spCOM40 = 0x10000000000,
    spCOM41 = 0x20000000000,
    spCOM42 = 0x40000000000,
    spCOM43 = 0x80000000000,
    spCOM44 = 0x100000000000,
    spCOM45 = 0x200000000000,
    spCOM46 = 0x400000000000,
    spCOM47 = 0x800000000000,
    spCOM48 = 0x1000000000000,
    spCOM49 = 0x2000000000000,
    spCOM50 = 0x4000000000000,
  }
  /// <summary>
  /// The stored value is the bit count minus five, so dw8Bits is 3.
  /// </summary>
  public enum TDataWidth : byte
  {
    dw5Bits = 0,
    dw6Bits = 1,
    dw7Bits = 2,
    dw8Bits = 3,
  }
  public enum TParityBits : byte
  {
    pbNone = 0,
    pbOdd = 1,
    pbEven = 2,
    pbMark = 3,
    pbSpace = 4,
  }
  public enum TStopBits : byte
  {
    sb1Bit = 0,
    /// <summary>
    /// This value stands for one and a half stop bits.
    /// </summary>
    sb1_5Bits = 1,
    sb2Bits = 2,
  }
  public delegate void TConnectEvent(Object Sender, TCommPort Port);
}
