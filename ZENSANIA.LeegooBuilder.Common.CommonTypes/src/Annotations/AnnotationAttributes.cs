using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations
{
    /// <summary>
    /// Indicates that the value of the marked element could be <c>null</c> sometimes,
    /// so the check for <c>null</c> is necessary before its usage
    /// </summary>
    /// <example><code>
    /// [CanBeNull] public object Test() { return null; }
    /// public void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the value of the marked element could never be <c>null</c>
    /// </summary>
    /// <example><code>
    /// [NotNull] public object Foo() {
    ///   return null; // Warning: Possible 'null' assignment
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute { }


    /// <summary>
    /// Indicates that item of the <see cref="M:IEnumerable`1"/> the marked element could never be <c>null</c>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that item of the <see cref="M:IEnumerable`1"/> the marked element could sometimes be <c>null</c>
    /// so the check for <c>null</c> is necessary before its usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemCanBeNullAttribute : Attribute { }

    /// <summary>
    /// Indicates the format string for the annotated method or property
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Delegate)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Specifies which parameter of the marked constructor or method is recognized as format string parameter
        /// </summary>
        [NotNull]
        public string FormatParameterName { get; private set; }

        /// <summary>
        /// Indicates the parameter which format value can be changed
        /// </summary>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            // The name must match a parameter of the marked method so tools can find the format
            // string argument.
            FormatParameterName = formatParameterName;
        }
    }

    /// <summary>
    /// For a parameter that is expected to be one of the limited set of values.
    /// Specify fields of which type should be used as values for this parameter
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
    public sealed class ValueProviderAttribute : Attribute
    {
        /// <summary>
        /// Names the type whose fields give the allowed values for the marked element;
        /// AllowMultiple lets several providers be listed.
        /// </summary>
        [NotNull]
        public string Name { get; private set; }
        public ValueProviderAttribute([NotNull] string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Indicates that the function argument should be string literal and match one of the parameters of the caller function
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute { }

    /// <summary>
    /// Indicates that the function argument should be string literal and match one of the parameters
    /// of the caller function. For example, <see cref="M:ArgumentNullException"/> has a parameter named <c>paramName</c>,
    /// and is supposed to receive the name of the parameter in the parameter list of the
    /// caller function. If the function has a single <see cref="M:string"/> parameter, and
    /// <see cref="M:NotifyPropertyChangedInvocatorAttribute"/> is applied on it, resharper
    /// automatically recognize common notification functions.
    /// </summary>
    /// <example><code>
    /// [DebuggerStepThrough]
    /// [NotifyPropertyChangedInvocator]
    /// protected virtual void NotifyChanged(string propertyName)
    /// { ... }
    /// 
    /// string _name;
    /// 
    /// public string Name
    /// {
    ///   get { return _name; }
    ///   set { _name = value; NotifyChanged("LastName"); /* Warning */}
    /// }
    /// </code> Examples of generated notifications:
    /// <list>
    ///   <item><c>NotifyChanged("Property")</c></item>
    ///   <item><c>NotifyChanged(() =&gt; Property)</c></item>
    ///   <item><c>NotifyChanged((VM x) =&gt; x.Property)</c></item>
    ///   <item><c>SetProperty(ref myField, value, "Property")</c></item>
    /// </list>
    /// </example>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        /// <summary>
        /// Null when the parameterless constructor is used, meaning the method's single string
        /// parameter is taken as the property name.
        /// </summary>
        [CanBeNull]
        public string ParameterName { get; private set; }

        /// <summary>
        /// Used when the invocator takes the property name as its only string parameter.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }
        /// <summary>
        /// Names the parameter that carries the changed property's name when the method has more
        /// than one.
        /// </summary>
        public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName)
        {
            ParameterName = parameterName;
        }
    }
}
