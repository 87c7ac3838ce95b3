/*
 * Holds two static unit classes: one carries an Earth radius constant, and the other carries Win32
 * serial-port DCB flag masks, an invalid-handle value and a component registration routine. Each
 * class's static constructor makes the class constructors of the units it depends on run in a
 * fixed order before its own body finishes. The AlroTec unit runs the QuaviTec unit's constructor
 * among these. Calling either empty method named after its namespace is enough to start that
 * chain.
 */
using System;
using QuaviTec;
namespace QuaviTec
{
	public class Unit
	{
		/// <summary>
		/// Earth's equatorial radius in kilometres, so distances computed with it come out in
		/// kilometres.
		/// </summary>
		public const  Double RADIUS_EARTH = 6378.14;
	#region //Static Constructor
		#pragma warning disable 436
		static Unit()
		{
			// RunClassConstructor runs each listed type's static constructor at most once, so this
			// sequence fixes which dependent units initialize first, and a unit that is already
			// initialized is skipped.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Math.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Variants.Unit).TypeHandle);
			Unit.QuaviTec();
		}
		#pragma warning restore 436
	#endregion
		/// <summary>
		/// Has no body, so a call does nothing except ensure the static constructor above has run.
		/// </summary>
		public static void QuaviTec() {}
	}
}
namespace AlroTec
{
	public class Unit
	{
		/// <summary>
		/// This is the value the Win32 API returns as a handle when opening a device fails.
		/// </summary>
		public const  Int32 INVALID_HANDLE_VALUE = -1;
		/// <summary>
		/// These are bit masks for the packed flags field of the Win32 DCB serial-port structure,
		/// and each single-bit flag is tested with a bitwise AND.
		/// </summary>
		public const  Byte dcb_Binary = 1;
		public const  Byte dcb_ParityCheck = 2;
		public const  Byte dcb_OutxCtsFlow = 4;
		public const  Byte dcb_OutxDsrFlow = 8;
		/// <summary>
		/// DTR control is a two-bit field at bits 4 and 5, so to select handshake, clear the field
		/// with ~0x30 and then OR in 0x20.
		/// </summary>
		public const  Byte dcb_DtrControlMask = 0x30;
		public const  Byte dcb_DtrControlDisable = 0x00;
		public const  Byte dcb_DtrControlEnable = 0x10;
		public const  Byte dcb_DtrControlHandshake = 0x20;
		public const  Byte dcb_DsrSensivity = 0x40;
		public const  Byte dcb_TXContinueOnXoff = 0x80;
		public const  UInt16 dcb_OutX = 0x0100;
		public const  UInt16 dcb_InX = 0x0200;
		public const  UInt16 dcb_ErrorChar = 0x0400;
		public const  UInt16 dcb_NullStrip = 0x0800;
		/// <summary>
		/// RTS control is a two-bit field at bits 12 and 13; for example, flags 0x1001 AND 0x3000
		/// gives 0x1000, which means RTS is enabled.
		/// </summary>
		public const  UInt16 dcb_RtsControlMask = 0x3000;
		public const  Byte dcb_RtsControlDisable = 0x0000;
		public const  UInt16 dcb_RtsControlEnable = 0x1000;
		public const  UInt16 dcb_RtsControlHandshake = 0x2000;
		public const  UInt16 dcb_RtsControlToggle = 0x3000;
		public const  UInt16 dcb_AbortOnError = 0x4000;
		public const  Byte dcb_Reserveds = 0;
	#region //Static Constructor
		#pragma warning disable 436
		static Unit()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
			// The QuaviTec unit is initialized here, after the system unit and before the VCL
			// units that follow.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(QuaviTec.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Math.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Registry.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Dialogs.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Forms.Unit).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Controls.Unit).TypeHandle);
			Unit.AlroTec();
		}
		#pragma warning restore 436
	#endregion
		public static void Register()
		{
			// Adds the TAlroTec component class to the component palette page named by this
			// string.
			Borland.Vcl.Classes.Unit.RegisterComponents("Pelnotix Soft", new Borland.Delphi.System._Di_TClass[] {TAlroTec.__ClassRef});
		}
		/// <summary>
		/// Calling this only triggers the static constructor chain above.
		/// </summary>
		public static void AlroTec() {}
	}
}
