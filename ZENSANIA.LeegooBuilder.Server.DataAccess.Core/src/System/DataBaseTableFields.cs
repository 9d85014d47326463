/*
 * Declares two data-contract enums for database field metadata. FieldCategory members serialize as
 * digit strings. DataBaseFieldDataType lists plain types from 1 to 18 and then their nullable
 * forms from 19 to 34.
 */
using System;
using System.Runtime.Serialization;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public enum FieldCategory
    {
        /// <summary>
        /// Each EnumMember Value is the member's number as text, so Calculation is written as "2"
        /// rather than as its name.
        /// </summary>
        [EnumMember(Value = "0")]
        Undefine = 0,

        [EnumMember(Value = "1")]
        Main = 1,

        [EnumMember(Value = "2")]
        Calculation = 2,

        [EnumMember(Value = "3")]
        LocalAttribute = 3,

        [EnumMember(Value = "4")]
        VKField = 4,

        [EnumMember(Value = "5")]
        VKText = 5,

        [EnumMember(Value = "6")]
        CustomDefinition = 6,

        [EnumMember(Value = "7")]
        Additional = 7,

        // names the system views use for the members above
        None = Undefine, KnowledgeBaseFields = VKField, KnowledgeBaseText = VKText, LocalAttributes = LocalAttribute,
        /// <summary>
        /// The aliases have no EnumMember, so they add no contract values.
        /// FieldCalculationParameter and CalculationData both equal 2, and Enum.ToString on such a
        /// value may return any of the names that share it.
        /// </summary>
        CalculationData = Calculation, FieldCalculationParameter = Calculation, CalculationVariable = CustomDefinition,
    }

    [DataContract(Name = "FieldDataType")]
    public enum DataBaseFieldDataType // older repeat of the DTO FieldDataType (same contract name); callers use the DTO enum
    {
        /// <summary>
        /// Members without a Value serialize under their own names, so renaming one changes the
        /// contract.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Byte = 1,

        [EnumMember]
        SByte = 2,

        [EnumMember]
        Int16 = 3,

        [EnumMember]
        UInt16 = 4,

        [EnumMember]
        Int32 = 5,

        [EnumMember]
        UInt32 = 6,

        [EnumMember]
        Int64 = 7,

        [EnumMember]
        UInt64 = 8,

        [EnumMember]
        String = 9,

        [EnumMember]
        Boolean = 10,

        [EnumMember]
        Single = 11,

        [EnumMember]
        Double = 12,

        [EnumMember]
        DateTime = 13,

        [EnumMember]
        Char = 14,

        [EnumMember]
        Decimal = 15,

        [EnumMember]
        Guid = 16,

        [EnumMember]
        DateTimeOffset = 17,

        [EnumMember]
        ArrayByte = 18,

        /// <summary>
        /// The nullable forms follow the plain ones in order but skip String and ArrayByte. The
        /// offset is 18 from Byte through UInt64, as with Int32 at 5 and Int32Nullable at 23. It is
        /// 17 from Boolean on, as with Guid at 16 and GuidNullable at 33.
        /// </summary>
        [EnumMember]
        ByteNullable = 19,

        [EnumMember]
        SByteNullable = 20,

        [EnumMember]
        Int16Nullable = 21,

        [EnumMember]
        UInt16Nullable = 22,

        [EnumMember]
        Int32Nullable = 23,

        [EnumMember]
        UInt32Nullable = 24,

        [EnumMember]
        Int64Nullable = 25,

        [EnumMember]
        UInt64Nullable = 26,

        [EnumMember]
        BooleanNullable = 27,

        [EnumMember]
        SingleNullable = 28,

        [EnumMember]
        DoubleNullable = 29,

        [EnumMember]
        DateTimeNullable = 30,

        [EnumMember]
        CharNullable = 31,

        [EnumMember]
        DecimalNullable = 32,

        [EnumMember]
        GuidNullable = 33,

        [EnumMember]
        DateTimeOffsetNullable = 34,
    }
}
