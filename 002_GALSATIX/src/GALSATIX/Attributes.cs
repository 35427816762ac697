using System;

namespace GALSATIX
{
    /// <summary>
    /// Marks a type or method whose variables won't be captured.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotCaptureVariablesAttribute : Attribute
    {
        /// <summary>
        /// All of these attributes are markers that carry no data; whatever reads them works from
        /// their presence alone.
        /// </summary>
        public DoNotCaptureVariablesAttribute()
        {
        }
    }

    /// <summary>
    /// Marks a type or field as one to avoid capturing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field, Inherited = true)]
    [DoNotPrune]
    [DoNotObfuscate]
    public sealed class DoNotCaptureAttribute : Attribute
    { 
        public DoNotCaptureAttribute()
        {
        }
    }

    /// <summary>
    /// Attribute that disables name mangling for certain symbols.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    public sealed class DoNotObfuscateAttribute : Attribute
    {
        public DoNotObfuscateAttribute()
        {
        }
    }

    /// <summary>
    /// Compatibility variant of <see cref="T:DoNotObfuscateAttribute" /> for types. Cannot be used on
    /// modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotObfuscateTypeAttribute : Attribute
    {
        public DoNotObfuscateTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Attribute that disables eliminating targeted symbols (methods, classes, fields, delegates, interfaces).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class |
        AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor |
        AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter |
        AttributeTargets.Delegate)]
    public sealed class DoNotPruneAttribute : Attribute
    {
        public DoNotPruneAttribute()
        {
        }
    }

    /// <summary>
    /// Compatibility variant of <see cref="T:DoNotPruneAttribute" /> for types. Cannot be used on
    /// modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class DoNotPruneTypeAttribute : Attribute
    {
        public DoNotPruneTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Applies to classes only; it has no summary of its own, so its meaning rests on whatever
    /// reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotSealTypeAttribute : Attribute
    {
        public DoNotSealTypeAttribute()
        {
        }
    }

    /// <summary>
    /// Marks a method that its exceptions are collected and reported.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReportExceptionAttribute : Attribute
    {
        public ReportExceptionAttribute()
        {
        }
    }

    /// <summary>
    /// Unlike the sealed markers here, this one can be subclassed. The featureName argument is
    /// accepted but never stored.
    /// </summary>
    [AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
    public class ReportUsageAttribute : System.Attribute
    {
        public ReportUsageAttribute()
        {
        }

        /// <summary>
        /// featureName is dropped, so two attributes with different names cannot be told apart at
        /// run time.
        /// </summary>
        public ReportUsageAttribute(string featureName)
        {
        }
    }


    /// <summary>
    /// Marks code to be always protected by obfuscating control flow algorithms.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ObfuscateControlFlowAttribute : Attribute
    {
        public ObfuscateControlFlowAttribute()
        {
        }		
    }

    /// <summary>
    /// Marks code to avoid obfuscating control flow algorithms.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
        {
        }
    }

    /// <summary>
    /// Allows renaming targeted symbol (class,methods etc) to the specified name. Overrides
    /// auto generated name and specified name is used.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Enum | AttributeTargets.Method |
        AttributeTargets.Field | AttributeTargets.Interface)]
    public sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// newName is not kept in a field or property, so the attribute instance itself cannot
        /// report it back.
        /// </summary>
        public ObfuscateToAttribute (string newName)
        {
        }
    }

    /// <summary>
    /// Directive that allows changing targeted namespace to the specified name (given via constructor)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName) { }
    }

    /// <summary>
    /// Disables string encoding for target class or method
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
        AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class DoNotEncodeStringsAttribute : Attribute
    { }

    /// <summary>
    /// Enables string encoding for target class or method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class EncodeStringsAttribute : Attribute
    { 
    }

    /// <summary>
    /// Prevents method from proxy creation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module |
        AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    public sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
        public ExcludeFromMemberRefsProxyAttribute()
        {
        }
    }

    /// <summary>
    /// Disables any optimization and renaming. Effectively leaves items unobfuscated in the same namespace and assembly.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct |
            AttributeTargets.Enum | AttributeTargets.Interface |
            AttributeTargets.Delegate)]
    public sealed class StayPublicAttribute : Attribute
    {
        public StayPublicAttribute()
        {
        }
    }

    /// <summary>
    /// Disables moving the targeted method to other namespace or class names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DoNotMoveAttribute : Attribute
    {
        public DoNotMoveAttribute()
        {
        }
    }

    /// <summary>
    /// Prevents moving methods around classes
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotMoveMethodsAttribute : Attribute
    {
        public DoNotMoveMethodsAttribute()
        {
        }
    }
}
