// Stand-in for the types of Borland.Vcl for .NET (the VCL), which no registry serves: only the
// ones that the library calls, doing their work in plain .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Borland.Vcl
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TComponentNameAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class VariantAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HWNDAttribute : Attribute { }

    public delegate void TNotifyEvent(object Sender);

    public class EConvertError : Exception
    {
        public EConvertError(string Msg) : base(Msg) { }
    }

    public class EComponentError : Exception
    {
        public EComponentError(string Msg) : base(Msg) { }
    }

    public class TList
    {
        private readonly List<object> FItems = new List<object>();

        public int Count => FItems.Count;

        public object this[int Index] => FItems[Index];

        public int Add(object Item)
        {
            FItems.Add(Item);
            return FItems.Count - 1;
        }

        public void Clear() => FItems.Clear();

        public void Free() => Delphi.TObjectHelper.Free(this);
    }

    /// <summary>A TList that holds strings.</summary>
    public class TStringList : TList
    {
        public new string this[int Index] => (string) base[Index];

        public int Add(string S) => base.Add(S);
    }

    public enum TMsgDlgType { mtInformation }

    [Flags]
    public enum TMsgDlgButtons { mbOK = 4 }

    public class TApplication
    {
        /// <summary>The program's file: its name in the folder that holds it.</summary>
        public string ExeName => Path.Combine(AppContext.BaseDirectory, AppDomain.CurrentDomain.FriendlyName);

        public bool Terminated { get; private set; }

        /// <summary>Asks the program to end; there is no message loop here to end it, so it is a request only.</summary>
        public void Terminate() => Terminated = true;
    }

    public delegate void TThreadMethod();

    public enum TThreadPriority { tpIdle, tpLowest, tpLower, tpNormal, tpHigher, tpHighest, tpTimeCritical }

    /// <summary>
    /// A thread that runs Execute. Created not suspended, it starts in AfterConstruction, which its
    /// creator calls once the constructor, the derived one included, has finished, as Delphi does.
    /// </summary>
    public abstract class TThread
    {
        private static readonly object SynchronizeLock = new object();
        private readonly Thread FThread;
        private readonly bool FCreateSuspended;
        private volatile bool FTerminated;

        public bool FreeOnTerminate;
        public TThreadPriority Priority = TThreadPriority.tpNormal;

        protected TThread(bool CreateSuspended)
        {
            FCreateSuspended = CreateSuspended;
            FThread = new Thread(Run) { IsBackground = true };
        }

        public void AfterConstruction()
        {
            if (!FCreateSuspended)
            {
                FThread.Priority = (ThreadPriority) Math.Clamp((int) Priority - 1, 0, 4);
                FThread.Start();
            }
        }

        public abstract void Execute();

        public virtual void Destroy() { }

        public void Terminate() => FTerminated = true;

        protected bool Terminated => FTerminated;

        /// <summary>Runs Method while no other thread runs a synchronized method; there is no main message loop here.</summary>
        protected void Synchronize(TThreadMethod Method)
        {
            lock (SynchronizeLock)
                Method();
        }

        private void Run()
        {
            try
            {
                Execute();
            }
            catch (Exception)
            {
                // As in Delphi, an exception ends the thread, not the program.
            }
            if (FreeOnTerminate)
                Destroy();
        }
    }

    // The Windows structures of the serial and time zone calls, laid out as kernel32 (and the C
    // stand-in in stubs/windows) reads and writes them.

    [StructLayout(LayoutKind.Sequential)]
    public struct _DCB
    {
        public uint DCBlength;
        public uint BaudRate;
        public uint Flags;
        public ushort wReserved;
        public ushort XonLim;
        public ushort XoffLim;
        public byte ByteSize;
        public byte Parity;
        public byte StopBits;
        public byte XonChar;
        public byte XoffChar;
        public byte ErrorChar;
        public byte EofChar;
        public byte EvtChar;
        public ushort wReserved1;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _COMSTAT
    {
        public uint Flags;
        public uint cbInQue;
        public uint cbOutQue;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _COMMTIMEOUTS
    {
        public uint ReadIntervalTimeout;
        public uint ReadTotalTimeoutMultiplier;
        public uint ReadTotalTimeoutConstant;
        public uint WriteTotalTimeoutMultiplier;
        public uint WriteTotalTimeoutConstant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct _SYSTEMTIME
    {
        public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct _TIME_ZONE_INFORMATION
    {
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public _SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public _SYSTEMTIME DaylightDate;
        public int DaylightBias;
    }
}
