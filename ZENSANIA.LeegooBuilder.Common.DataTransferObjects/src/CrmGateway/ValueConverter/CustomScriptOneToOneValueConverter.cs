using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    /// <summary>
    /// CustomScriptOneToOneValueConverter
    /// </summary>
    [Serializable]
    public class CustomScriptOneToOneValueConverter : OneToOneValueConverterBase, ICrmDataValueConverter
    {
        /// <summary>
        /// Delegate definition for invoking static methods of customer scriptcode
        /// </summary>
        /// <param name="customScriptOneToOneValueConverter">Instance of CustomScriptOneToOneValueConverter</param>
        /// <param name="invocationMode">Convert or convert back</param>
        /// <param name="inputParameter">input parameter</param>
        /// <returns>Transformed output string</returns>
        public delegate string InvokeDelegate(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter, InvocationMode invocationMode, string inputParameter);

        /// <summary>
        /// Initializes a new instance of the CustomScriptOneToOneValueConverter class
        /// </summary>
        /// <param name="description">Description</param>
        public CustomScriptOneToOneValueConverter(string description) 
            : base(description)
        {
            // Only this constructor sets the script converter type. The parameterless one leaves
            // ConverterType as the base sets it.
            ConverterType = AvailableCrmDataValueConverterTypes.ScriptValueConverter;
        }
        
        /// <summary>
        /// Initializes a new instance of the CustomScriptOneToOneValueConverter class
        /// </summary>
        public CustomScriptOneToOneValueConverter()
            : base(null)
        {
        }

        /// <summary>
        /// Gets or sets source code
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string SourceCode 
        { 
            get
            {
                // A null or empty stored form reads as empty text, never null.
                if (string.IsNullOrEmpty(SourceCodeBase64))
                {
                    return string.Empty;
                }

                // Base64 of UTF-8 bytes, e.g. "abc" is stored as "YWJj". A corrupted value throws
                // FormatException.
                return Encoding.UTF8.GetString(System.Convert.FromBase64String(SourceCodeBase64));
            }

            set
            {
                // Empty or null source is stored as an empty string.
                SourceCodeBase64 = !string.IsNullOrEmpty(value) ? System.Convert.ToBase64String(Encoding.UTF8.GetBytes(value)) : string.Empty;
            }
        }

        /// <summary>
        /// SourceCodeBase64
        /// </summary>
        public string SourceCodeBase64 { get; set; }

        #region Runtime flags = not to be serialized

        /// <summary>
        /// Runtime-only state, rebuilt after loading and not persisted.
        /// </summary>
        private Assembly _assembly;

        /// <summary>
        /// Assembly holding user defined script copde
        /// </summary>
        [XmlIgnore]
        public Assembly Assembly
        {
            get
            {
            return _assembly;
        }

            set
            {
                // A different assembly invalidates the cached type, instance and method infos, so
                // none from the previous assembly is reused. Reassigning the same assembly keeps
                // the caches. OnInvoke is not cleared.
                if (Assembly != value)
                {
                    _assembly = value;
                    ClassInfo = null;
                    ClassInfoInstance = null;
                    ConvertInfo = null;
                    ConvertBackInfo = null;
                }
            }
        }

        /// <summary>
        /// Contains the ClassInfo if assemby was loaded
        /// </summary>
        [XmlIgnore]
        public Type ClassInfo { get; set; }

        /// <summary>
        /// Contains a ClassInfo instance, if an ctor wiht argument is used
        /// </summary>
        [XmlIgnore]
        public object ClassInfoInstance { get; set; }

        /// <summary>
        /// Contains a MethodInfo if assembly was loaded and convert method found
        /// </summary>
        [XmlIgnore]
        public MethodInfo ConvertInfo { get; set; }

        /// <summary>
        /// Contains a MethodInfo if assembly was loaded and convert method found
        /// </summary>
        [XmlIgnore]
        public MethodInfo ConvertBackInfo { get; set; }

        /// <summary>
        /// Reference to invocation method for accessing user defined script code
        /// </summary>
        [XmlIgnore]
        public InvokeDelegate OnInvoke { get; set; }

        /// <summary>
        /// Invoke method
        /// </summary>
        /// <param name="invocationMode">Convert or ConvertBack</param>
        /// <param name="inputvalue">Input value</param>
        /// <returns>The transformed value</returns>
        private string Invoke(InvocationMode invocationMode, string inputvalue)
        {
            // Returns null when OnInvoke is unset. Convert and ConvertBack check first, so they
            // throw instead.
            return OnInvoke?.Invoke(this, invocationMode, inputvalue);
        }

        /// <summary>
        /// Throws exception, if event OnInvoke is not set!
        /// </summary>
        private void CheckIfOnInvokeIsSet()
        {
            if (OnInvoke == null)
            {
                // Raised when OnInvoke was never assigned.
                throw new MethodAccessException("OnInvoke not set. CrmGatewayService.InvokeCustomScriptOneToOneValueConverter() must be called");
            }
        }

        #endregion

        /// <summary>
        /// Converts CRM data to JADE data
        /// </summary>
        /// <param name="inputValue">Input value</param>
        /// <returns>Transformed output value</returns>
        public override string Convert(string inputValue)
        {
            // The check comes first, so a missing delegate raises MethodAccessException instead of
            // silently returning null.
            CheckIfOnInvokeIsSet();
            return Invoke(InvocationMode.Convert, inputValue);
        }

        /// <summary>
        /// Converts JADE data to Crm data
        /// </summary>
        /// <param name="inputValue">Input value</param>
        /// <returns>Transformed output value</returns>
        public override string ConvertBack(string inputValue)
        {
            // The same check as in Convert, so both directions fail alike when OnInvoke is unset.
            CheckIfOnInvokeIsSet();
            return Invoke(InvocationMode.ConvertBack, inputValue);
        }
    }
}
