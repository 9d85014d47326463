namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Specifies optional features of object or property.
    /// </summary>
    [DataContract]
    [Flags]
    public enum CellDataObjectFlag : byte
    {
        /// <summary>
        /// The empty flag.
        /// </summary>
        [EnumMember(Value = "0")]
        Undefined = 0x0,

        /// <summary>
        /// The IsSpecialized flag. Indicates, that the value differs from parent object.
        /// </summary>
        [EnumMember(Value = "1")]
        IsSpecialized = 0x1,

        /// <summary>
        /// The IsViewOnly flag. indicates, that the value should only be displayed and cannot be changed by the user.
        /// </summary>
        [EnumMember(Value = "2")]
        IsViewOnly = 0x2,

        // older names: view only; a value of the component's own calculation data (specialized)
        ViewOnly = IsViewOnly,
        ConfigCalculationData = IsSpecialized
    }
}
