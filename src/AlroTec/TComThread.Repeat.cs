/*
 * Runs a background reader for a serial port on behalf of a TAlroTec owner. The constructor opens
 * and configures the port named in Owner.FPort and raises the owner's connect event. Execute then
 * polls the input queue and copies each batch of bytes into Owner.FBuffer for
 * Owner.FeedGPSReceiver. Destroy raises the disconnect event, then purges and closes the port.
 * When Owner.FNeedSynchronization is set, events and data go through Synchronize; otherwise they
 * run on this thread.
 */
using System;
using Borland.Vcl.Classes;

namespace AlroTec
{
	public partial class TComThread : Borland.Vcl.Classes.TThread
	{
		private const UInt32 GENERIC_READ = 0x80000000;
		private const UInt32 GENERIC_WRITE = 0x40000000;
		private const UInt32 OPEN_EXISTING = 3;
		private const UInt32 INVALID_HANDLE_VALUE = 0xFFFFFFFF;
		private const UInt32 PURGE_TXABORT = 0x0001;
		private const UInt32 PURGE_RXABORT = 0x0002;
		private const UInt32 PURGE_TXCLEAR = 0x0004;
		private const UInt32 PURGE_RXCLEAR = 0x0008;

		protected internal void DoExecuteReceive()
		{
			Owner.FeedGPSReceiver(Owner.FBuffer);
		}
		
		protected internal void DoExecuteConnect()
		{
			// Both events fire only when a handler is set and ConnectedTo is not spNone, so a port
			// that never finished opening raises neither.
			if (Owner.FOnConnect != null && Owner.ConnectedTo != TCommPort.spNone)
				Owner.FOnConnect(Owner, Owner.ConnectedTo);
		}
		
		protected internal void DoExecuteDisconnect()
		{
			if (Owner.FOnDisconnect != null && Owner.ConnectedTo != TCommPort.spNone)
				Owner.FOnDisconnect(Owner, Owner.ConnectedTo);
		}
		
		public TComThread(TAlroTec AOwner) :
			base(false)
		{
			Owner = AOwner;
			Owner.ConnectedTo = TCommPort.spNone;
			FreeOnTerminate = true;
			Priority = Owner.FPriority;
			try {
				// The \\.\ prefix forms a Win32 device path, and share mode 0 opens the port
				// exclusively.
				ComDevice = (UInt32)Borland.Vcl.Windows.Unit.CreateFile("\\\\.\\" + Owner.FPort, (GENERIC_READ | GENERIC_WRITE), 0, IntPtr.Zero, OPEN_EXISTING, 0, 0);
			} catch (Exception) {
				Owner.Close();
				return;
			}
			// An invalid handle is folded into 0, so the rest of the class only tests ComDevice !=
			// 0.
			if (ComDevice == INVALID_HANDLE_VALUE)
				ComDevice = 0;
			if (ComDevice == 0)
				Owner.Close();
			else {
				try {
					Owner.SetDCBState(ComDevice);
					
					Borland.Vcl.Windows.Unit.SetupComm(
						(int)ComDevice,
						4096, 4096);
					
					// With all read timeouts zero, ReadFile waits until the requested count
					// arrives. Write timeout is 100 ms per byte plus 1000 ms, so 10 bytes allow
					// 2000 ms.
					Borland.Vcl.Windows._COMMTIMEOUTS TimeoutData = new Borland.Vcl.Windows._COMMTIMEOUTS();
						TimeoutData.ReadIntervalTimeout = 0;
						TimeoutData.ReadTotalTimeoutMultiplier = 0;
						TimeoutData.ReadTotalTimeoutConstant = 0;
						TimeoutData.WriteTotalTimeoutMultiplier = 100;
						TimeoutData.WriteTotalTimeoutConstant = 1000;
					Borland.Vcl.Windows.Unit.SetCommTimeouts((int)ComDevice, ref TimeoutData);
				} catch (Exception) {
					Owner.Close();
					return;
				}
				// ConnectedTo is set only after configuration succeeds, which enables the connect
				// and disconnect events.
				Owner.ConnectedTo = Owner.StringToCommPort(Owner.FPort);
				if (Owner.FNeedSynchronization)
					Synchronize(new TThreadMethod(DoExecuteConnect));
				else
					DoExecuteConnect();
			}
		}
		
		public UInt32 GetPortHandle()
		{
			return ComDevice;
		}
		
		public override void Execute()
		{
			UInt32 NumberOfBytesRead;
			UInt32 BytesAvailable;
			UInt32 ErrorCode;
			Borland.Vcl.Windows._COMSTAT ComStat = new Borland.Vcl.Windows._COMSTAT();
			ComStat.__Initialize__();
			
			Byte[] RecBuffer = null;
			
			while (!Terminated && ComDevice != 0)
			{
				try
				{
					Borland.Vcl.Windows.Unit.ClearCommError((int)ComDevice, out ErrorCode, out ComStat);
					BytesAvailable = ComStat.cbInQue;
					if (!Terminated && ComDevice != 0 && BytesAvailable > 0)
					{
						// Requesting exactly the cbInQue count keeps ReadFile from blocking under
						// the zero read timeouts.
						Array.Resize(ref RecBuffer, (int)BytesAvailable + 1);
						
						Borland.Vcl.Windows.Unit.ReadFile((int)ComDevice, RecBuffer, BytesAvailable, out NumberOfBytesRead, IntPtr.Zero);
						
						if (NumberOfBytesRead > 0)
						{
							Array.Resize(ref RecBuffer, (int)NumberOfBytesRead);
							
							// The owner gets a separate copy, since RecBuffer is resized on the
							// next pass.
							Owner.FBuffer = (Byte[]) RecBuffer.Clone();
							
							if (Owner.FNeedSynchronization)
								Synchronize(new TThreadMethod(DoExecuteReceive));
							else
								DoExecuteReceive();
						}
					}
				}
				finally
				{}
				
				// Owner.FDelay is the pause between polls in milliseconds.
				if (!Terminated && ComDevice != 0)
					Borland.Vcl.Windows.Unit.Sleep((UInt32)Owner.FDelay);
			}
		}
		
		public override void Destroy()
		{
			// Disposed_ makes teardown run only once.
			if (!Disposed_)
			{
				// Disconnect is raised before ConnectedTo is reset, because the event is skipped
				// once it is spNone.
				if (Owner.FNeedSynchronization)
					Synchronize(new TThreadMethod(DoExecuteDisconnect));
				else
					DoExecuteDisconnect();
				
				try
				{
					Borland.Vcl.Windows.Unit.PurgeComm((int)ComDevice, (PURGE_RXABORT | PURGE_RXCLEAR | PURGE_TXABORT | PURGE_TXCLEAR));
				}
				catch (Exception)
				{
				}
				
				try
				{
					if (ComDevice != 0)
					{
						Borland.Vcl.Windows.Unit.CloseHandle((int)ComDevice);
						ComDevice = 0;
					}
				}
				catch (Exception)
				{
				}
				
				Owner.ConnectedTo = TCommPort.spNone;
				base.Destroy();
				Disposed_ = true;
			}
		}
	}
}
