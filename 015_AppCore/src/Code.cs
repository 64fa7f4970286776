/*
 * Declares attribute types that hold no behaviour of their own, plus a mouse-interaction contract
 * and a static slot for one handler. Most of the attributes are empty markers limited by
 * AttributeUsage to classes, properties, methods, parameters or the assembly; any meaning they
 * carry comes from whatever code inspects them. A few store constructor arguments in read-only
 * properties. InteractionHandlerHolder exposes one mutable static field that holds the current
 * IMouseInteractionHandler.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace App.Core
{
    /// <summary>
    /// AllowMultiple defaults to false, so putting this marker twice on one class is a compile
    /// error.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ClassFlagAttribute : System.Attribute
    {
        public ClassFlagAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class PropertyTagAttribute : System.Attribute
    {
        public PropertyTagAttribute() { }
    }

    /// <summary>
    /// AllowMultiple is true, so a class can list several tag-to-control pairs, one attribute per
    /// pair.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TagControlMapAttribute : System.Attribute
    {
        /// <summary>
        /// Both arguments are stored as given, with no null or type check, so readers get back
        /// exactly what was written in the attribute.
        /// </summary>
        public TagControlMapAttribute(string tagName, Type controlType) {
            this.TagName = tagName;
            this.ControlType = controlType;
        }

        /// <summary>
        /// The private setters mean these values are fixed once the constructor returns.
        /// </summary>
        public string TagName { get; private set; }
        public Type ControlType { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class MemberFlagAttribute : System.Attribute
    {
        public MemberFlagAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Property)]
    public sealed class MemberMarkerAttribute : System.Attribute
    {
        public MemberMarkerAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class PropertyOptionAttribute : System.Attribute
    {
        public PropertyOptionAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AttributeNameAttribute : System.Attribute
    {
        /// <summary>
        /// The parameter carries ParameterFlag, which compiles because that attribute targets
        /// Parameter.
        /// </summary>
        public AttributeNameAttribute([ParameterFlag]string attribute) {
            this.Attribute = attribute;
        }

        public string Attribute { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class ConstructorReferenceAttribute : System.Attribute
    {
        /// <summary>
        /// The boolean is stored as given.
        /// </summary>
        public ConstructorReferenceAttribute(bool createConstructorReferences) {
            this.CreateConstructorReferences = createConstructorReferences;
        }

        public bool CreateConstructorReferences { get; private set; }
    }

    /// <summary>
    /// Assembly-level and repeatable, so one assembly can declare several names with repeated
    /// [assembly: AssemblyAlias(...)] lines.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AssemblyAliasAttribute : System.Attribute
    {
        public AssemblyAliasAttribute(string name) {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AssemblyFieldMapAttribute : System.Attribute
    {
        /// <summary>
        /// The type is passed as a string, not a Type, so nothing checks at compile time that it
        /// names a real type.
        /// </summary>
        public AssemblyFieldMapAttribute(string type, string fieldName) {
            this.Type = type;
            this.FieldName = fieldName;
        }

        public string Type { get; private set; }
        public string FieldName { get; private set; }
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class MethodFlagAttribute : System.Attribute
    {
        public MethodFlagAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Property)]
    public sealed class PropertyNoteAttribute : System.Attribute
    {
        public PropertyNoteAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class MethodNoteAttribute : System.Attribute
    {
        public MethodNoteAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class MethodTagAttribute : System.Attribute
    {
        public MethodTagAttribute() { }
    }

    [System.AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class ParameterFlagAttribute : System.Attribute
    {
        public ParameterFlagAttribute() { }
    }

    /// <summary>
    /// Targets All, so this marker may appear on any element that takes attributes.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class GeneralFlagAttribute : System.Attribute
    {
        public GeneralFlagAttribute() { }
    }

    /// <summary>
    /// Because it extends IDisposable, every implementer must also provide Dispose.
    /// </summary>
    public interface IMouseInteractionHandler : IDisposable
    {
        void BeginDrag(Point startPoint, DragCompletionCallback onCompleted);
        void HandleMouseDown(MouseButtonEventArgs e);
        void HandleMouseUp(MouseButtonEventArgs e);
    }

    internal sealed class InteractionHandlerHolder
    {
        /// <summary>
        /// The field is static and not readonly, so it can be reassigned. All code in the assembly
        /// shares it, and it stays null until something assigns it.
        /// </summary>
        internal static IMouseInteractionHandler ActiveHandler;
    }
}
