/*
 * Opens a serial port for an owner, polls it on a background thread and passes received bytes to
 * the owner's receiver, with connect and disconnect events around the session. The constructor
 * opens and configures the port, Execute polls it, and Destroy reports the disconnect and then
 * closes it. Owner callbacks go through Synchronize when the owner's FNeedSynchronization is set.
 */
using Borland.Delphi;
using Borland.Vcl;

namespace AlroTec
{
	[TUnitNameAttribute("AlroTec")]
	public partial class TComThread : TThread
	{
		internal TAlroTec Owner;
		internal uint ComDevice;
		protected internal bool Disposed_;

		protected internal void DoExecuteReceive()
		{
			Owner.FeedGPSReceiver(Owner.FBuffer);
		}

		protected internal void DoExecuteConnect()
		{
			if (Owner.FOnConnect != null && Owner.ConnectedTo != TCommPort.spNone)
			{
				Owner.FOnConnect(Owner, Owner.ConnectedTo);
			}
		}

		protected internal void DoExecuteDisconnect()
		{
			// Destroy clears ConnectedTo only after this runs, and a failed open leaves it at
			// spNone, so only a real session reports a disconnect.
			if (Owner.FOnDisconnect != null && Owner.ConnectedTo != TCommPort.spNone)
			{
				Owner.FOnDisconnect(Owner, Owner.ConnectedTo);
			}
		}

		public TComThread(TAlroTec AOwner) : base(false)
		{
			Owner = AOwner;
			// Reset first, so any early return below leaves the owner marked unconnected and
			// Destroy raises no disconnect.
			Owner.ConnectedTo = TCommPort.spNone;
			FreeOnTerminate = true;
			Priority = Owner.FPriority;
	try
	{
// Opens the port for read and write, unshared, and only if the device already exists, naming it
// through the device namespace prefix.
ComDevice = (uint) Borland.Vcl.Units.Windows.CreateFile("\\\\.\\" + Owner.FPort, 0xC0000000, 0, System.IntPtr.Zero, 3, 0, 0);
}
	catch (System.Exception)
	{
		Owner.Close();
		return;
	}
	// CreateFile reports failure as INVALID_HANDLE_VALUE; zero is treated as no port too, and a
	// failed open leaves 0, which Execute and Destroy take as no port.
	if (ComDevice == 0 || (int) ComDevice == Units.AlroTec.INVALID_HANDLE_VALUE)
	{
		ComDevice = 0;
		Owner.Close();
		return;
	}
		try
		{
		Owner.SetDCBState(ComDevice);
		Borland.Vcl.Units.Windows.SetupComm((int) ComDevice, 4096, 4096);
		_COMMTIMEOUTS Timeouts;
		Timeouts.ReadIntervalTimeout = 0;
		Timeouts.ReadTotalTimeoutMultiplier = 0;
		Timeouts.ReadTotalTimeoutConstant = 0;
		Timeouts.WriteTotalTimeoutMultiplier = 100;
		Timeouts.WriteTotalTimeoutConstant = 1000;
		Borland.Vcl.Units.Windows.SetCommTimeouts((int) ComDevice, ref Timeouts);
		}
		catch (System.Exception)
		{
			Owner.Close();
			return;
		}
		// Set only once opening and setup have succeeded, which is what lets the connect event
		// fire.
		Owner.ConnectedTo = Owner.StringToCommPort(Owner.FPort);
		if (Owner.FNeedSynchronization)
		{
			Synchronize(DoExecuteConnect);
		}
		else
		{
			DoExecuteConnect();
		}
	}

		public uint GetPortHandle()
		{
			return ComDevice;
		}

		public override void Execute()
		{
			uint Count = 0;
			uint Total = 0;
			uint Errors = 0;
			_COMSTAT ComState;
			byte[] Buffer = null;
	while (!Terminated && ComDevice != 0)
	{
		{
			Borland.Vcl.Units.Windows.ClearCommError((int) ComDevice, out Errors, out ComState);
		Count = ComState.cbInQue;
		if (!Terminated && ComDevice != 0 && Count > 0)
		{
			// Sized to the count queued at this moment, so ReadFile asks only for bytes already
			// waiting; the buffer is then trimmed to what was actually read.
			System.Array.Resize(ref Buffer, (int) Count + 1);
			Borland.Vcl.Units.Windows.ReadFile((int) ComDevice, Buffer, Count, out Total, System.IntPtr.Zero);
			if (Total > 0)
			{
				System.Array.Resize(ref Buffer, (int) Total);
				Owner.FBuffer = Borland.Delphi.Units.System.__n16eb5097114ff07bbe98cdfa(Buffer);
				if (Owner.FNeedSynchronization)
				{
					Synchronize(DoExecuteReceive);
				}
				else
				{
					DoExecuteReceive();
				}
			}
		}
		}
		if (!Terminated && ComDevice != 0)
		{
			// Pause between polls, taken from the owner's FDelay.
			Borland.Vcl.Units.Windows.Sleep((uint) Owner.FDelay);
		}
	}
		}

		public override void Destroy()
		{
			if (!Disposed_)
			{
				if (Owner.FNeedSynchronization)
				{
					Synchronize(DoExecuteDisconnect);
				}
				else
				{
					DoExecuteDisconnect();
				}
		try
		{
			// Aborts and clears pending reads and writes in both queues before the handle is
			// closed.
			Borland.Vcl.Units.Windows.PurgeComm((int) ComDevice, 1 | 2 | 4 | 8);
		}
		catch (System.Exception)
		{
		}
		try
		{
			if (ComDevice != 0)
			{
				Borland.Vcl.Units.Windows.CloseHandle((int) ComDevice);
				ComDevice = 0;
			}
		}
		catch (System.Exception)
		{
		}
		Owner.ConnectedTo = TCommPort.spNone;
		base.Destroy();
		Disposed_ = true;
			}
		}
	}
}
