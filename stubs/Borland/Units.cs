// Stand-in for the VCL units of Borland.Vcl for .NET (SysUtils, Math, DateUtils, Dialogs, Forms,
// Classes), which no registry serves: only the routines that the library calls, doing their work
// in plain .NET.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Borland.Delphi;

namespace Borland.Vcl.Units
{
    public static class SysUtils
    {
        /// <summary>The locale's decimal separator, which StrToFloat expects.</summary>
        public static char DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

        /// <summary>Upper case for the ASCII letters only, as Delphi's UpperCase.</summary>
        public static string UpperCase(string S) =>
            new string((S ?? "").Select(C => C >= 'a' && C <= 'z' ? (char) (C - 32) : C).ToArray());

        /// <summary>Decimal, or hexadecimal after "$"; a sign may lead. Anything else throws EConvertError.</summary>
        public static int StrToInt(string S)
        {
            string Digits = S.StartsWith("-") || S.StartsWith("+") ? S.Substring(1) : S;
            bool Hex = Digits.StartsWith("$");
            long Value;
            if (!long.TryParse(Hex ? Digits.Substring(1) : Digits, Hex ? NumberStyles.AllowHexSpecifier : NumberStyles.None,
                    CultureInfo.InvariantCulture, out Value) || (!Hex && Value > int.MaxValue) || (Hex && Value > uint.MaxValue))
                throw new EConvertError("'" + S + "' is not a valid integer value");
            int Result = Hex ? unchecked((int) (uint) Value) : (int) Value;
            return S.StartsWith("-") ? -Result : Result;
        }

        /// <summary>A number with DecimalSeparator as its separator; anything else throws EConvertError.</summary>
        public static double StrToFloat(string S)
        {
            NumberFormatInfo Format = new NumberFormatInfo { NumberDecimalSeparator = DecimalSeparator.ToString() };
            double Value;
            if (!double.TryParse(S, NumberStyles.Float, Format, out Value))
                throw new EConvertError("'" + S + "' is not a valid floating point value");
            return Value;
        }

        public static string ExtractFileDir(string FileName) => Path.GetDirectoryName(FileName) ?? "";

        public static bool FileExists(string FileName) => File.Exists(FileName);

        public static TDateTime Date() => DateTime.Today.ToOADate();

        public static TDateTime Time() => DateTime.Now.TimeOfDay.TotalDays;

        public static string DateToStr(TDateTime D) => DateTime.FromOADate(D).ToString("d", CultureInfo.CurrentCulture);

        public static string TimeToStr(TDateTime T) => DateTime.FromOADate(T).ToString("T", CultureInfo.CurrentCulture);

        public static void Beep() => Console.Beep();
    }

    public static class Math
    {
        public static double Power(double Base, double Exponent) => global::System.Math.Pow(Base, Exponent);

        public static double ArcCos(double X) => global::System.Math.Acos(X);

        public static double ArcTan2(double Y, double X) => global::System.Math.Atan2(Y, X);
    }

    public static class DateUtils
    {
        /// <summary>Throws EConvertError when the parts do not make a valid date and time.</summary>
        public static TDateTime EncodeDateTime(ushort Year, ushort Month, ushort Day, ushort Hour, ushort Minute,
            ushort Second, ushort MilliSecond)
        {
            try
            {
                return new DateTime(Year, Month, Day, Hour, Minute, Second, MilliSecond).ToOADate();
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new EConvertError("Invalid argument to date encode");
            }
        }
    }

    public static class Dialogs
    {
        /// <summary>There is no window here: the message goes to the console, and OK is the answer at once.</summary>
        public static int MessageDlg(string Msg, TMsgDlgType DlgType, TMsgDlgButtons Buttons, int HelpCtx)
        {
            Console.WriteLine(Msg);
            return 1;
        }
    }

    public static class Forms
    {
        public static readonly TApplication Application = new TApplication();
    }

    public static class Classes
    {
        /// <summary>The component palette: each page with the classes registered on it, in order.</summary>
        public static readonly Dictionary<string, List<MetaClass>> RegisteredComponents = new Dictionary<string, List<MetaClass>>();

        public static void RegisterComponents(string Page, __na21253d601aa31a4612b438b[] ComponentClasses)
        {
            lock (RegisteredComponents)
            {
                if (!RegisteredComponents.ContainsKey(Page))
                    RegisteredComponents[Page] = new List<MetaClass>();
                foreach (__na21253d601aa31a4612b438b ComponentClass in ComponentClasses)
                    if (!RegisteredComponents[Page].Any(C => C.InstanceType == ComponentClass.ClassRef.InstanceType))
                        RegisteredComponents[Page].Add(ComponentClass.ClassRef);
            }
        }
    }
}
