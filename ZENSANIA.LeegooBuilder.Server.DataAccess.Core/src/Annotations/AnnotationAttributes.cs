/*
 * Declares attribute types that carry no behaviour of their own. Each one either only marks a
 * method, parameter, property, class or assembly, or stores the strings, types, flags or enum
 * values given to its constructor in properties that only the constructor can set. AttributeUsage
 * on each type limits where it may be applied and, for several of them, allows it more than once
 * on the same target. Nothing in these types reads or checks the stored values; any effect comes
 * from whatever code or tool inspects them.
 */
using System;
// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations
{
    /// <summary>
    /// Marker with no state; AttributeUsage allows it on methods and parameters only, so placing it
    /// on a property or class is a compile-time error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class RazorSectionAttribute : Attribute
    {
        public RazorSectionAttribute()
        {
        }
    }

    /// <summary>
    /// Allowed on constructors, methods and properties; the only constructor requires a
    /// CollectionAccessType, so the attribute cannot be applied without one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CollectionAccessAttribute : Attribute
    {
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            CollectionAccessType = collectionAccessType;
        }

        /// <summary>
        /// The private setter fixes the value once the attribute instance is built from its
        /// constructor argument.
        /// </summary>
        public CollectionAccessType CollectionAccessType { get; private set; }
    }

    /// <summary>
    /// Marker for methods only, holding no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AssertionMethodAttribute : Attribute
    {
        public AssertionMethodAttribute()
        {
        }
    }

    /// <summary>
    /// Parameter-level attribute whose only data is the AssertionConditionType chosen at
    /// construction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AssertionConditionAttribute : Attribute
    {
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            ConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get; private set; }
    }

    /// <summary>
    /// Because of Obsolete, every use of this attribute produces a compiler warning carrying the
    /// message that points to the ContractAnnotation form.
    /// </summary>
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TerminatesProgramAttribute : Attribute
    {
        public TerminatesProgramAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the marked method builds a LINQ tree node (like an expression body) 
    /// or a chain of such nodes. Use captures data from some input (e.g a collection) 
    /// in order to build the tree.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LinqTunnelAttribute : Attribute
    {
        public LinqTunnelAttribute()
        {
        }
    }

    /// <summary>
    /// Marker for parameters only; holds no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NoEnumerationAttribute : Attribute
    {
        public NoEnumerationAttribute()
        {
        }
    }

    /// <summary>
    /// Indicates that the string value of the marked parameter is a regular expression pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RegexPatternAttribute : Attribute
    {
        public RegexPatternAttribute()
        {
        }
    }
	
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlItemsControlAttribute : Attribute
    {
        public XamlItemsControlAttribute()
        {
        }
    }
	
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute
    {
        public XamlItemBindingOfItemsControlAttribute()
        {
        }
    }

    /// <summary>
    /// AllowMultiple = true lets one class carry several of these, one per tag name and control
    /// type pair.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspChildControlTypeAttribute : Attribute
    {
        /// <summary>
        /// Both arguments are stored as given; the NotNull marks are declarations only, and nothing
        /// in this constructor tests for null.
        /// </summary>
        public AspChildControlTypeAttribute([NotNull]string tagName, [NotNull]Type controlType)
        {
            TagName = tagName;
            ControlType = controlType;
        }

        [NotNull]
        public string TagName { get; private set; }

        [NotNull]
        public Type ControlType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldAttribute : Attribute
    {
        public AspDataFieldAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class AspDataFieldsAttribute : Attribute
    {
        public AspDataFieldsAttribute()
        {
        }
    }
	
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspMethodPropertyAttribute : Attribute
    {
        public AspMethodPropertyAttribute()
        {			
        }
    }	
	
    /// <summary>
    /// Repeatable on a class; each instance records one attribute string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class AspRequiredAttributeAttribute : Attribute
    {
        public AspRequiredAttributeAttribute([NotNull]string attribute)
        {
            Attribute = attribute;
        }

        [NotNull]
        public string Attribute { get; private set; }
    }
	
    /// <summary>
    /// Unlike the other Asp attributes here, this one requires a bool, so the flag has to be stated
    /// explicitly at each use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AspTypePropertyAttribute : Attribute
    {
        public bool CreateConstructorReferences { get; private set; }

        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }
    }

    /// <summary>
    /// Assembly-level and repeatable: each instance adds one namespace name and is applied in the
    /// [assembly: ...] form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple=true)]
    public sealed class RazorImportNamespaceAttribute : Attribute
    {
        public RazorImportNamespaceAttribute([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }

    /// <summary>
    /// Repeatable at assembly level; each instance records a type name and a field name, both as
    /// plain strings rather than Type objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorInjectionAttribute : Attribute
    {
        public RazorInjectionAttribute([NotNull] string type, [NotNull] string fieldName)
        {
            Type = type;
            FieldName = fieldName;
        }

        [NotNull]
        public string Type { get; private set; }

        [NotNull]
        public string FieldName { get; private set; }
    }

    /// <summary>
    /// Repeatable at assembly level, storing one directive string per instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorDirectiveAttribute : Attribute
    {
        public RazorDirectiveAttribute([NotNull] string directive)
        {
            Directive = directive;
        }

        [NotNull]
        public string Directive { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : Attribute
    {
        public RazorHelperCommonAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute
    {
        public RazorLayoutAttribute()
        {
        }
    }

    /// <summary>
    /// The blank line between AttributeUsage and the class has no effect; the usage attribute still
    /// applies to the class below it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]

    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
        public RazorWriteLiteralMethodAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
        public RazorWriteMethodAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
        public RazorWriteMethodParameterAttribute()
        {
        }
    }

    /// <summary>
    /// Prevents the Member Reordering feature from tossing members of the marked class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoReorder : Attribute
    {
        /// <summary>
        /// AttributeTargets.All allows it on any element; because the class name has no Attribute
        /// suffix, it is written at use sites exactly as [NoReorder].
        /// </summary>
        public NoReorder()
        {
        }
    }
}
