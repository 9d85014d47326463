namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Configuration attribute interface
    /// </summary>
    public interface IConfigurationAttribute
    {
        /// <summary>
        ///  Attribute name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Get and Set value as string
        /// get only the OverrulingValue
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Get the attribute value as string
        /// get the OvewrulingValue if available or else the attribute value
        /// </summary>
        string ValueAsString { get; }

        /// <summary>
        /// Get the attribute value as double value (if there an problem with the parse => return 0(default double value)
        /// get the OvewrulingValue if available or else the attribute value
        /// </summary>
        double ValueAsDouble { get; }

        /// <summary>
        /// Get the attribute value as int value (if there an problem with the parse => return 0(default int value)
        /// get the OvewrulingValue if available or else the attribute value
        /// </summary>
        int ValueAsInt { get; }

        /// <summary>
        /// Indicate if the attribute is manually filled
        /// </summary>
        bool IsValueManually { get; set; }

        /// <summary>
        /// Attribute Datatype
        /// </summary>
        string DataType { get; set; }
    }
}
