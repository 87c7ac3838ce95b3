// Stand-in for the Borland.Delphi runtime of Delphi for .NET, which no registry serves: only the
// types and members that the library calls, doing their work in plain .NET.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Borland.Delphi
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TUnitNameAttribute : Attribute
    {
        public TUnitNameAttribute(string UnitName) { this.UnitName = UnitName; }
        public string UnitName { get; }
    }

    /// <summary>Marks a Double that Delphi declared as the 80-bit Extended.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExtendedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class IInterfaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TSetElementTypeAttribute : Attribute
    {
        public TSetElementTypeAttribute(Type ElementType) { this.ElementType = ElementType; }
        public Type ElementType { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TAliasTypeAttribute : Attribute
    {
        public TAliasTypeAttribute(Type AliasType) { this.AliasType = AliasType; }
        public Type AliasType { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TMethodAttribute : Attribute
    {
        public TMethodAttribute(uint Kind) { this.Kind = Kind; }
        public uint Kind { get; }
    }

    /// <summary>The Windows BOOL: four bytes, any value but 0 is true.</summary>
    public struct LongBool
    {
        public int Value;

        public static implicit operator bool(LongBool B) => B.Value != 0;
    }

    /// <summary>Days since 30 December 1899, the fraction being the time of day.</summary>
    public struct TDateTime
    {
        public double Value;

        public static implicit operator TDateTime(double Value) => new TDateTime { Value = Value };
        public static implicit operator double(TDateTime D) => D.Value;
    }

    /// <summary>A class reference ("class of"): the type it stands for, and Create through it.</summary>
    public class MetaClass
    {
        protected internal RuntimeTypeHandle FInstanceTypeHandle;

        public MetaClass() { }

        public MetaClass(Type InstanceType) { FInstanceTypeHandle = InstanceType.TypeHandle; }

        public Type InstanceType => Type.GetTypeFromHandle(FInstanceTypeHandle);

        /// <summary>Creates an instance through the class's constructor that takes the owner.</summary>
        public virtual object Create(Component AOwner)
        {
            return Activator.CreateInstance(InstanceType, new object[] { AOwner });
        }
    }

    /// <summary>A component class reference as RegisterComponents takes it.</summary>
    public struct __na21253d601aa31a4612b438b
    {
        public MetaClass ClassRef;

        public static implicit operator __na21253d601aa31a4612b438b(MetaClass ClassRef) =>
            new __na21253d601aa31a4612b438b { ClassRef = ClassRef };
    }

    /// <summary>What Delphi's TObject adds to every .NET object.</summary>
    public static class TObjectHelper
    {
        public static void Free(object Self)
        {
            (Self as IDisposable)?.Dispose();
        }

        public static MetaClass ClassType(object Self) => new MetaClass(Self.GetType());

        public static string ClassName(MetaClass Self) => Self.InstanceType.Name;

        public static bool ClassNameIs(MetaClass Self, string Name) =>
            string.Equals(ClassName(Self), Name, StringComparison.OrdinalIgnoreCase);

        public static MetaClass ClassParent(MetaClass Self) =>
            Self.InstanceType.BaseType == null ? null : new MetaClass(Self.InstanceType.BaseType);

        public static Type ClassInfo(MetaClass Self) => Self.InstanceType;

        public static bool InheritsFrom(MetaClass Self, MetaClass AClass) =>
            AClass != null && AClass.InstanceType.IsAssignableFrom(Self.InstanceType);

        /// <summary>The public method of that name, the case ignored as Delphi ignores it; null if none.</summary>
        public static MemberInfo MethodAddress(MetaClass Self, string AName) =>
            Self.InstanceType.GetMethods().FirstOrDefault(M => string.Equals(M.Name, AName, StringComparison.OrdinalIgnoreCase));

        public static string MethodName(MetaClass Self, MemberInfo ACode) => ACode?.Name ?? "";

        /// <summary>The field of that name, public or not; null if none.</summary>
        public static object FieldAddress(object Self, string AName) =>
            Self.GetType().GetField(AName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase);

        /// <summary>No class here declares message methods, so every message goes unhandled.</summary>
        public static void Dispatch(object Self, ref object Message) { }
    }
}

namespace Borland.Delphi.Units
{
    /// <summary>The System unit.</summary>
    public static class System
    {
        /// <summary>The 1-based position of SubStr in S, 0 when it is absent.</summary>
        public static int Pos(string SubStr, string S) => (S ?? "").IndexOf(SubStr, global::System.StringComparison.Ordinal) + 1;

        public static double Sin(double X) => global::System.Math.Sin(X);

        public static double Cos(double X) => global::System.Math.Cos(X);

        /// <summary>The integer part, rounded toward zero.</summary>
        public static double Int(double X) => global::System.Math.Truncate(X);

        /// <summary>Bytes to a string, one character per byte.</summary>
        public static string __n16eb5097114ff07bbe98cdfa(byte[] Bytes)
        {
            char[] Chars = new char[Bytes.Length];
            for (int i = 0; i < Bytes.Length; i++)
                Chars[i] = (char) Bytes[i];
            return new string(Chars);
        }
    }
}
