/*
 * Declares Win32 DCB flag masks and a handle sentinel for the serial-port calls in Windows, a
 * Register method that puts TAlroTec on a designer palette page, and the TBaudRate enum of
 * selectable rates.
 */
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using QuaviTec.Units;

namespace AlroTec.Units
{
    public sealed class AlroTec
    {
        #region Constants
        /// <summary>
        /// Handle value compared against the int returned by CreateFile: a failed open gives all
        /// bits set.
        /// </summary>
        public const int
            INVALID_HANDLE_VALUE = -1;

        /// <summary>
        /// Bit masks for the packed flags word of the Win32 DCB structure; each constant uses the
        /// narrowest type that holds its value, so values up to 0xFF are byte and larger ones
        /// ushort or uint.
        /// </summary>
        public const byte
            dcb_Binary              = 0x00000001,
            dcb_ParityCheck         = 0x00000002,
            dcb_OutxCtsFlow         = 0x00000004,
            dcb_OutxDsrFlow         = 0x00000008,
            dcb_DtrControlMask      = 0x00000030,
            dcb_DtrControlDisable   = 0x00000000,
            dcb_DtrControlEnable    = 0x00000010,
            dcb_DtrControlHandshake = 0x00000020,
            dcb_DsrSensivity        = 0x00000040,
            dcb_TXContinueOnXoff    = 0x00000080;

        public const ushort
            dcb_OutX                = 0x00000100,
            dcb_InX                 = 0x00000200,
            dcb_ErrorChar           = 0x00000400,
            dcb_NullStrip           = 0x00000800,
            dcb_RtsControlMask      = 0x00003000;

        public const byte
            dcb_RtsControlDisable   = 0x00000000;

        public const ushort
            dcb_RtsControlEnable    = 0x00001000,
            dcb_RtsControlHandshake = 0x00002000,
            dcb_RtsControlToggle    = 0x00003000,
            dcb_AbortOnError        = 0x00004000;

        public const uint
            dcb_Reserveds           = 0xFFFFC000;
        #endregion

        /// <summary>
        /// Places TAlroTec on the named designer palette page.
        /// </summary>
        public static void Register()
        {
            Classes.RegisterComponents("Pelnotix Soft", new __na21253d601aa31a4612b438b[] { TAlroTec.__type_reference });
        }
    }
}

namespace AlroTec
{
    #region Types
    /// <summary>
    /// Ordinals run from 0 for br000110 to 14 for br256000 in declaration order, so inserting or
    /// reordering members shifts the stored byte value of every later rate.
    /// </summary>
    public enum TBaudRate : byte
    {
        br000110,
        br000300,
        br000600,
        br001200,
        br002400,
        br004800,
        br009600,
        br014400,
        br019200,
        br038400,
        br056000,
        br057600,
        br115200,
        br128000,
        br256000
    }
    #endregion
}
