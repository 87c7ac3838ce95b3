/*
 * Wraps a serial GPS receiver as a component on top of TQuaviTec. The port name and line settings
 * are only stored in fields, and Open passes the component itself to a new TComThread. Open first
 * closes any running reader, so the component refers to at most one TComThread at a time. Close
 * only asks that thread to end and drops the reference to it. SetDCBState turns the stored
 * settings into a Win32 DCB for a device handle given by its caller, and StringToCommPort maps a
 * port name to a TCommPort. The rest republishes TQuaviTec's protected members and events
 * unchanged, and MetaTAlroTec lets class-reference code create the component with an owner.
 */
using System;
using System.Globalization;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using QuaviTec;

namespace AlroTec
{
[Borland.Delphi.TUnitNameAttribute("AlroTec")]
        public partial class TAlroTec : TQuaviTec
        {
            /// <summary>
            /// The port name, for example "COM3"; nothing here checks it when it is set, and
            /// StringToCommPort is what maps it to a TCommPort.
            /// </summary>
            internal string FPort;
            internal string FBuffer;
            internal TBaudRate FBaudRate;
            internal TDataWidth FDataWidth;
            internal TParityBits FParityBits;
            internal TStopBits FStopBits;
            internal TThreadPriority FPriority;
            internal bool FNeedSynchronization;
            internal int FDelay;
            internal TConnectEvent FOnConnect;
            internal TConnectEvent FOnDisconnect;
            /// <summary>
            /// The current reader thread; null before the first Open and after Close. It is never
            /// disposed here, because Close only calls Terminate.
            /// </summary>
            internal TComThread FComThread;

            /// <summary>
            /// Bits per second of each TBaudRate member, by its ordinal.
            /// </summary>
            internal static readonly uint[] BaudRates =
                { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 128000, 256000 };

            /// <summary>
            /// The class reference for TAlroTec, built once when the type is initialized.
            /// </summary>
            public static readonly MetaTAlroTec __type_reference = new MetaTAlroTec();

            /// <summary>
            /// The port this component is connected to; spNone while no port is open. The reader
            /// thread sets it.
            /// </summary>
            public TCommPort ConnectedTo { get; internal set; }

            /// <summary>
            /// Defaults are NMEA 0183's: 4800 baud, 8 data bits, no parity, 1 stop bit.
            /// </summary>
            public TAlroTec(System.ComponentModel.Component AOwner) : base(AOwner)
            {
                FPort = "COM1";
                FBuffer = "";
                FBaudRate = TBaudRate.br004800;
                FDataWidth = TDataWidth.dw8Bits;
                FParityBits = TParityBits.pbNone;
                FStopBits = TStopBits.sb1Bit;
                FPriority = TThreadPriority.tpNormal;
                FNeedSynchronization = true;
                FDelay = 50;
                // Starts as spNone, so a component that was never opened, or whose port failed to
                // open, reads as not connected.
                ConnectedTo = TCommPort.spNone;
            }

            /// <summary>
            /// Stops the reader before the base class disposes, so that a thread still using this
            /// component is told to end first.
            /// </summary>
            public override void Dispose()
            {
                Close();
                base.Dispose();
            }

            /// <summary>
            /// Starts the reader thread on FPort. OnConnect follows once the port is set up; a port
            /// that cannot be opened raises no event and leaves ConnectedTo spNone.
            /// </summary>
            public void Open()
            {
                // Terminates any reader from an earlier Open, so calling Open twice restarts the
                // reader rather than leaving two threads on the same port.
                Close();
                FComThread = new TComThread(this);
                // Delphi runs AfterConstruction after every constructor body, and here it is
                // called by hand. In Delphi's TThread, this is the step where a thread that was
                // not created suspended starts.
                FComThread.AfterConstruction();
            }

            /// <summary>
            /// Ends the reader thread, which frees itself: its Destroy raises OnDisconnect and
            /// closes the port.
            /// </summary>
            public void Close()
            {
                // A null test makes a second Close a no-op, including the calls from Open and
                // Dispose.
                if (FComThread != null)
                {
                    // Terminate only asks the thread to stop, so OnDisconnect can arrive after
                    // Close has returned; the example program waits for it for that reason.
                    FComThread.Terminate();
                    FComThread = null;
                }
            }

            /// <summary>
            /// Reads the port's state, sets the chosen rate, data bits, parity and stop bits in
            /// binary mode, and writes it back.
            /// </summary>
            internal void SetDCBState(uint ComDevice)
            {
                _DCB DCB;
                // Starting from the device's current DCB keeps every field that is not set below.
                Windows.GetCommState((int) ComDevice, out DCB);
                // The TBaudRate ordinal indexes the 15-entry table, so br004800 picks 4800, and an
                // ordinal of 15 or more throws IndexOutOfRangeException.
                DCB.BaudRate = BaudRates[(int) FBaudRate];
                // The first TDataWidth member stands for 5 bits, so dw8Bits must have ordinal 3 to
                // give a ByteSize of 8.
                DCB.ByteSize = (byte) (5 + (int) FDataWidth);
                // Parity and stop bits are cast directly, so their ordinals must equal the Win32
                // codes: NOPARITY 0 through SPACEPARITY 4, and ONESTOPBIT 0, ONE5STOPBITS 1,
                // TWOSTOPBITS 2.
                DCB.Parity = (byte) FParityBits;
                DCB.StopBits = (byte) FStopBits;
                // Flags is assigned rather than OR-ed, which clears every other flag the device
                // had. Any flow control or parity checking held in those bits ends up off unless
                // dcb_Binary includes it.
                DCB.Flags = Units.AlroTec.dcb_Binary;
                Windows.SetCommState((int) ComDevice, ref DCB);
            }

            /// <summary>
            /// "COM3" gives spCOM3, the number being the ordinal; anything else gives spNone.
            /// </summary>
            public TCommPort StringToCommPort(string Port)
            {
                int Number;
                // NumberStyles.None accepts digits only, with no sign or spaces, so "COM+3" and
                // "COM 3" give spNone. "com03" gives spCOM3, because the prefix is upper-cased and
                // the leading zero parses. A number outside spCOM1 to spCOM50, such as COM0 or
                // COM51, also gives spNone.
                if (string.CompareOrdinal(SysUtils.UpperCase(SafeCopy(Port, 1, 3)), "COM") == 0 &&
                    int.TryParse(SafeCopy(Port, 4, Port.Length - 3), NumberStyles.None, CultureInfo.InvariantCulture, out Number) &&
                    Number >= (int) TCommPort.spCOM1 && Number <= (int) TCommPort.spCOM50)
                {
                    return (TCommPort) Number;
                }

                return TCommPort.spNone;
            }

            public string Port
            {
                get { return FPort; }
                set { FPort = value; }
            }

            public TBaudRate BaudRate
            {
                get { return FBaudRate; }
                set { FBaudRate = value; }
            }

            public TDataWidth DataWidth
            {
                get { return FDataWidth; }
                set { FDataWidth = value; }
            }

            public TParityBits ParityBits
            {
                get { return FParityBits; }
                set { FParityBits = value; }
            }

            public TStopBits StopBits
            {
                get { return FStopBits; }
                set { FStopBits = value; }
            }

            public TThreadPriority Priority
            {
                get { return FPriority; }
                set { FPriority = value; }
            }

            /// <summary>
            /// When true, the events of the reader thread run through TThread.Synchronize.
            /// </summary>
            public bool NeedSynchronization
            {
                get { return FNeedSynchronization; }
                set { FNeedSynchronization = value; }
            }

            /// <summary>
            /// The reader thread's pause between polls of the port, in milliseconds.
            /// </summary>
            public int Delay
            {
                get { return FDelay; }
                set { FDelay = value; }
            }

            /// <summary>
            /// Like TQuaviTec's events, each of these holds one handler: add replaces it.
            /// </summary>
            public event TConnectEvent OnConnect
            {
                add { FOnConnect = value; }
                remove
                {
                    // Removing a handler clears it only when the same delegate is passed in;
                    // removing any other delegate leaves the stored handler in place.
                    if (FOnConnect == value)
                    {
                        FOnConnect = null;
                    }
                }
            }

            public event TConnectEvent OnDisconnect
            {
                add { FOnDisconnect = value; }
                remove
                {
                    if (FOnDisconnect == value)
                    {
                        FOnDisconnect = null;
                    }
                }
            }

            // The published section: what TQuaviTec keeps protected, made public here.

            public new bool ForceCheckSum
            {
                get { return base.ForceCheckSum; }
                set { base.ForceCheckSum = value; }
            }

            public new bool NMEALog
            {
                get { return base.NMEALog; }
                set { base.NMEALog = value; }
            }

            public new TNMEACommands Commands
            {
                get { return base.Commands; }
                set { base.Commands = value; }
            }

            public new event TNotifyEvent OnReceive
            {
                add { base.OnReceive += value; }
                remove { base.OnReceive -= value; }
            }

            public new event TPositionChangeEvent OnLatitudeChange
            {
                add { base.OnLatitudeChange += value; }
                remove { base.OnLatitudeChange -= value; }
            }

            public new event TPositionChangeEvent OnLongitudeChange
            {
                add { base.OnLongitudeChange += value; }
                remove { base.OnLongitudeChange -= value; }
            }

            public new event TParamChangeEvent OnAltitudeChange
            {
                add { base.OnAltitudeChange += value; }
                remove { base.OnAltitudeChange -= value; }
            }

            public new event TParamChangeEvent OnSpeedChange
            {
                add { base.OnSpeedChange += value; }
                remove { base.OnSpeedChange -= value; }
            }

            public new event TParamChangeEvent OnHeadingChange
            {
                add { base.OnHeadingChange += value; }
                remove { base.OnHeadingChange -= value; }
            }

            public new event TShortPositionChangeEvent OnPosition2DChange
            {
                add { base.OnPosition2DChange += value; }
                remove { base.OnPosition2DChange -= value; }
            }

            public new event TShortPosition3DChangeEvent OnPosition3DChange
            {
                add { base.OnPosition3DChange += value; }
                remove { base.OnPosition3DChange -= value; }
            }

            public new event TSatelliteReceiveEvent OnSatelliteReceive
            {
                add { base.OnSatelliteReceive += value; }
                remove { base.OnSatelliteReceive -= value; }
            }

            public new event TNotifyEvent OnSatellitesReceive
            {
                add { base.OnSatellitesReceive += value; }
                remove { base.OnSatellitesReceive -= value; }
            }

            public new event TArrivalEvent OnArrival
            {
                add { base.OnArrival += value; }
                remove { base.OnArrival -= value; }
            }

            /// <summary>
            /// InstanceType reports TAlroTec through the stored handle. Create calls the
            /// constructor directly instead of using MetaClass's Activator-based Create.
            /// </summary>
            [CLSCompliantAttribute(false)]
            [System.Runtime.InteropServices.ComVisibleAttribute(false)]
            public class MetaTAlroTec : MetaTQuaviTec
            {
                public MetaTAlroTec() : base()
                {
                    FInstanceTypeHandle = typeof(TAlroTec).TypeHandle;
                }

                public override object Create(System.ComponentModel.Component AOwner)
                {
                    return new TAlroTec(AOwner);
                }
            }
        }
}
