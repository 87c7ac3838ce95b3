// Stand-in for the VCL component model of Borland.Vcl for .NET (TComponent and TPersistent laid over
// System.ComponentModel.Component), which no registry serves: the members that the library forwards
// to. A component's VCL state (owner, name, tag, owned components, free notifications, state) is kept
// beside it. Form streaming, actions and the IDE designer are hosts: see Hosts.cs.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Borland.Delphi;

namespace Borland.Vcl
{
    /// <summary>
    /// VCL's TComponentState also has csReading, csWriting, csFixups and csFreeNotification. This
    /// stub leaves them out, so no code here can set or test those states.
    /// </summary>
    [Flags]
    public enum TComponentState
    {
        csLoading = 0x1,
        csDestroying = 0x8,
        csDesigning = 0x10,
        csAncestor = 0x20,
        csUpdating = 0x40,
        csInline = 0x200,
        csDesignInstance = 0x400
    }

    public enum TOperation { opInsert, opRemove }

    public delegate void TGetChildProc(Component Child);

    public class TComponentEnumerator
    {
        private readonly Component[] FComponents;
        private int FIndex = -1;

        public TComponentEnumerator(IEnumerable<Component> Components) { FComponents = Components.ToArray(); }

        public Component Current => FComponents[FIndex];

        public bool MoveNext() => ++FIndex < FComponents.Length;
    }

    public static class TComponentHelper
    {
        /// <summary>The virtual methods of TComponent that a component class overrides.</summary>
        public interface __Interface
        {
            void SetName(string NewName);
            void GetChildren(TGetChildProc Proc, Component Root);
            Component GetChildOwner();
            Component GetChildParent();
            void Loaded();
            void Notification(Component AComponent, TOperation Operation);
            void PaletteCreated();
            void ReadState(TReader Reader);
            void SetChildOrder(Component Child, int Order);
            void Updating();
            void Updated();
            void ValidateRename(Component AComponent, string CurName, string NewName);
            void ValidateContainer(Component AComponent);
            void ValidateInsert(Component AComponent);
            void WriteState(TWriter Writer);
        }

        private sealed class TComponentData
        {
            public Component Owner;
            public string Name = "";
            public object Tag = 0;
            public TComponentState State;
            public readonly List<Component> Components = new List<Component>();
            public readonly List<Component> FreeNotifies = new List<Component>();
        }

        private static readonly ConditionalWeakTable<Component, TComponentData> Data = new ConditionalWeakTable<Component, TComponentData>();

        private static TComponentData Of(Component Self) => Data.GetValue(Self, _ => new TComponentData());

        /// <summary>The constructor's part: the owner takes the new component, which is freed with it.</summary>
        public static void Create(Component Self, Component AOwner)
        {
            Self.Disposed += (Sender, Args) => HandleDisposed(Self, Sender, Args);
            if (AOwner != null)
                InsertComponent(AOwner, Self);
        }

        public static TComponentState get_ComponentState(Component Self) => Of(Self).State;

        public static string GetName(Component Self) => Of(Self).Name;

        /// <summary>A name is empty or an identifier, and unique among its owner's components.</summary>
        public static void SetName(Component Self, string NewName)
        {
            if (NewName == Of(Self).Name)
                return;
            if (NewName != "" && !IsValidIdent(NewName))
                throw new EComponentError("'" + NewName + "' is not a valid component name");
            Component Owner = Of(Self).Owner;
            if (Owner != null)
                AsInterface(Owner, I => I.ValidateRename(Self, Of(Self).Name, NewName), () => ValidateRename(Owner, Self, Of(Self).Name, NewName));
            ChangeName(Self, NewName);
        }

        public static bool stored_Name(Component Self) => Of(Self).Name != "";

        public static void ChangeName(Component Self, string NewName) => Of(Self).Name = NewName;

        public static void ChangeComponentName(Component Instance, string NewName) =>
            AsInterface(Instance, I => I.SetName(NewName), () => SetName(Instance, NewName));

        public static object GetTag(Component Self) => Of(Self).Tag;

        public static void SetTag(Component Self, object Value) => Of(Self).Tag = Value;

        public static MarshalByRefObject GetOwner(Component Self) => Of(Self).Owner;

        public static string GetNamePath(Component Self) => Of(Self).Name;

        public static TComponentEnumerator GetEnumerator(Component Self) => new TComponentEnumerator(Of(Self).Components);

        /// <summary>The owned component of that name, the case ignored; null if none.</summary>
        public static Component FindComponent(Component Self, string AName)
        {
            if (string.IsNullOrEmpty(AName))
                return null;
            return Of(Self).Components.FirstOrDefault(C => string.Equals(Of(C).Name, AName, StringComparison.OrdinalIgnoreCase));
        }

        public static void InsertComponent(Component Self, Component AComponent)
        {
            AsInterface(AComponent, I => I.ValidateContainer(Self), () => ValidateContainer(AComponent, Self));
            AsInterface(Self, I => I.ValidateRename(AComponent, "", Of(AComponent).Name), () => ValidateRename(Self, AComponent, "", Of(AComponent).Name));
            if (Of(AComponent).Owner != null)
                RemoveComponent(Of(AComponent).Owner, AComponent);
            Of(Self).Components.Add(AComponent);
            Of(AComponent).Owner = Self;
            if ((Of(Self).State & TComponentState.csDesigning) != 0)
                SetDesigning(AComponent, true, true);
            Notify(Self, AComponent, TOperation.opInsert);
        }

        public static void RemoveComponent(Component Self, Component AComponent)
        {
            Notify(Self, AComponent, TOperation.opRemove);
            Of(Self).Components.Remove(AComponent);
            Of(AComponent).Owner = null;
        }

        /// <summary>Frees every owned component, the last first.</summary>
        public static void DestroyComponents(Component Self)
        {
            List<Component> Components = Of(Self).Components;
            while (Components.Count > 0)
            {
                Component Instance = Components[Components.Count - 1];
                RemoveComponent(Self, Instance);
                TObjectHelper.Free(Instance);
            }
        }

        public static void Destroying(Component Self)
        {
            if ((Of(Self).State & TComponentState.csDestroying) != 0)
                return;
            Of(Self).State |= TComponentState.csDestroying;
            foreach (Component C in Of(Self).Components.ToArray())
                Destroying(C);
        }

        /// <summary>The destructor's part, when the component is disposed.</summary>
        public static void HandleDisposed(Component Self, object Sender, EventArgs Args)
        {
            Destroying(Self);
            foreach (Component C in Of(Self).FreeNotifies.ToArray())
            {
                RemoveFreeNotification(Self, C);
                Notify(C, Self, TOperation.opRemove);
            }
            DestroyComponents(Self);
            if (Of(Self).Owner != null)
                RemoveComponent(Of(Self).Owner, Self);
        }

        /// <summary>AComponent is told, through Notification, when Self is freed, and Self when AComponent is.</summary>
        public static void FreeNotification(Component Self, Component AComponent)
        {
            if (AComponent == null || AComponent == Self || Of(Self).FreeNotifies.Contains(AComponent))
                return;
            Of(Self).FreeNotifies.Add(AComponent);
            Of(AComponent).FreeNotifies.Add(Self);
        }

        public static void RemoveFreeNotification(Component Self, Component AComponent)
        {
            Of(Self).FreeNotifies.Remove(AComponent);
            Of(AComponent).FreeNotifies.Remove(Self);
        }

        /// <summary>
        /// This only drops the free-notification link. VCL's TComponent.Notification also passes
        /// the notification on to every owned component, which this stub does not do, so owned
        /// components hear only of changes sent to them directly.
        /// </summary>
        public static void Notification(Component Self, Component AComponent, TOperation Operation)
        {
            if (Operation == TOperation.opRemove && AComponent != null)
                RemoveFreeNotification(Self, AComponent);
        }

        public static void ValidateRename(Component Self, Component AComponent, string CurName, string NewName)
        {
            if (AComponent != null && !string.Equals(CurName, NewName, StringComparison.OrdinalIgnoreCase) &&
                FindComponent(Self, NewName) != null)
                throw new EComponentError("A component named " + NewName + " already exists");
        }

        public static void ValidateContainer(Component Self, Component AComponent) =>
            AsInterface(AComponent, I => I.ValidateInsert(Self), () => ValidateInsert(AComponent, Self));

        public static void ValidateInsert(Component Self, Component AComponent) { }

        public static bool IsImplementorOf(Component Self, object I) => ReferenceEquals(I, Self);

        /// <summary>Holding (opInsert) or dropping (opRemove) an interface of another component follows its freeing.</summary>
        public static bool ReferenceInterface(Component Self, object I, TOperation Operation)
        {
            Component Implementor = I as Component;
            if (Implementor == null)
                return false;
            if (Operation == TOperation.opInsert)
                FreeNotification(Implementor, Self);
            else
                RemoveFreeNotification(Implementor, Self);
            return true;
        }

        public static void SetDesigning(Component Self, bool Value, bool SetChildren = true)
        {
            SetState(Self, TComponentState.csDesigning, Value);
            if (SetChildren)
                foreach (Component C in Of(Self).Components)
                    SetDesigning(C, Value, true);
        }

        public static void SetAncestor(Component Self, bool Value)
        {
            SetState(Self, TComponentState.csAncestor, Value);
            foreach (Component C in Of(Self).Components)
                SetAncestor(C, Value);
        }

        public static void SetInline(Component Self, bool Value) => SetState(Self, TComponentState.csInline, Value);

        public static void SetDesignInstance(Component Self, bool Value) => SetState(Self, TComponentState.csDesignInstance, Value);

        public static void Loaded(Component Self) => SetState(Self, TComponentState.csLoading, false);

        public static void Updating(Component Self) => SetState(Self, TComponentState.csUpdating, true);

        public static void Updated(Component Self) => SetState(Self, TComponentState.csUpdating, false);

        // What TComponent itself leaves to its descendants: no parent, no children, no order.
        public static Component GetParentComponent(Component Self) => null;

        public static bool HasParent(Component Self) => false;

        public static void SetParentComponent(Component Self, Component Value) { }

        public static void SetComponentParent(Component Instance, Component Parent) { }

        public static Component GetChildOwner(Component Self) => null;

        public static Component GetChildParent(Component Self) => Self;

        public static void GetChildren(Component Self, TGetChildProc Proc, Component Root) { }

        public static void SetChildOrder(Component Self, Component Child, int Order) { }

        /// <summary>
        /// The argument is ignored here. VCL's TComponent.SetSubComponent adds or removes
        /// csSubComponent in the component's style, which this stub does not keep.
        /// </summary>
        public static void SetSubComponent(Component Self, bool IsSubComponent) { }

        public static TComponentSite GetSiteObject(Component Self) => Self.Site as TComponentSite;

        // Hosts (Hosts.cs): form streaming, actions, the designer's palette and COM registry.
        public static void DefineProperties(Component Self, TFiler Filer) { }

        /// <summary>
        /// Reads nothing, whereas VCL's TComponent.ReadState has the reader read the component's
        /// properties and children from the stream.
        /// </summary>
        public static void ReadState(Component Self, TReader Reader) { }

        public static void WriteState(Component Self, TWriter Writer) { }

        /// <summary>
        /// Always returns false, and UpdateAction below does the same. In VCL, both run the action
        /// against this component when the action handles it as a target, and then return true.
        /// </summary>
        public static bool ExecuteAction(Component Self, TBasicAction Action) => false;

        public static bool UpdateAction(Component Self, TBasicAction Action) => false;

        public static void PaletteCreated(Component Self) { }

        public static void UpdateRegistry(MetaClass Self, bool Register, string ClassID, string ProgID) { }

        private static void SetState(Component Self, TComponentState Flag, bool Value)
        {
            if (Value)
                Of(Self).State |= Flag;
            else
                Of(Self).State &= ~Flag;
        }

        private static bool IsValidIdent(string Name) =>
            (char.IsAsciiLetter(Name[0]) || Name[0] == '_') && Name.All(C => char.IsAsciiLetterOrDigit(C) || C == '_');

        private static void Notify(Component Self, Component AComponent, TOperation Operation) =>
            AsInterface(Self, I => I.Notification(AComponent, Operation), () => Notification(Self, AComponent, Operation));

        /// <summary>Calls the component's own (overridable) method where it has one, TComponent's otherwise.</summary>
        private static void AsInterface(Component Self, Action<__Interface> Virtual, Action Static)
        {
            if (Self is __Interface I)
                Virtual(I);
            else
                Static();
        }
    }

    public static class TPersistentHelper
    {
        /// <summary>The virtual methods of TPersistent that a class overrides.</summary>
        public interface __Interface
        {
            void DefineProperties(TFiler Filer);
            MarshalByRefObject GetOwner();
            void AssignTo(MarshalByRefObject Dest);
        }

        /// <summary>Source copies itself into Self where it knows how; otherwise EConvertError.</summary>
        public static void Assign(MarshalByRefObject Self, MarshalByRefObject Source)
        {
            if (Source is __Interface I)
                I.AssignTo(Self);
            else
                AssignTo(Source, Self);
        }

        public static void AssignTo(MarshalByRefObject Self, MarshalByRefObject Dest) =>
            throw new EConvertError("Cannot assign a " + (Self?.GetType().Name ?? "nil") + " to a " + Dest.GetType().Name);

        public static IDesignerNotify GetRootDesigner(MarshalByRefObject Self) => null;
    }
}
