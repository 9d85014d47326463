/*
 * Caches one Type object for each of a set of platform and domain types, created once by static
 * field initializers when the class is first used. Getter-only properties expose part of that set,
 * and two predicates test a Type against the numeric fields. Every check uses == on Type, so it
 * matches exact types only: a derived class, a closed generic with another type argument, or a
 * nullable form that is not listed gives false. No call order is needed, and the class keeps no
 * state beyond the cached fields.
 */
using System;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    /// <summary>
    /// Holds Type objects for common types and gives exact-type checks for numeric types.
    /// </summary>
    public static class TypeOfHelper
    {
        /// <summary>
        /// Each field holds a single Type object, reused by every property and check below.
        /// </summary>
        private static Type _typeOfString = typeof(string);
        /// <summary>
        /// Holds the same Type object as _typeOfInt32, because typeof yields one Type object for a
        /// given type. TypeOfInt and IsIntType therefore agree even though they read different
        /// fields.
        /// </summary>
        private static Type _typeOfInt = typeof(Int32);

        /// <summary>
        /// The fields from here to _typeOfNullableUIntPtr are read only by IsIntType. None of them
        /// has a public property.
        /// </summary>
        private static Type _typeOfSByte = typeof(sbyte);
        private static Type _typeOfByte = typeof(byte);
        private static Type _typeOfInt16 = typeof(Int16);
        private static Type _typeOfUInt16 = typeof(UInt16);
        /// <summary>
        /// Int16? is Nullable&lt;Int16&gt;, a Type distinct from Int16, so typeof(short?) ==
        /// typeof(short) is false. A property declared as short? reports this Type, which is why
        /// each nullable form is listed apart from its plain form.
        /// </summary>
        private static Type _typeOfNullableInt16 = typeof(Int16?);
        private static Type _typeOfNullableUInt16 = typeof(UInt16?);
        private static Type _typeOfInt32 = typeof(Int32);
        private static Type _typeOfUInt32 = typeof(UInt32);
        private static Type _typeOfNullableInt32 = typeof(Int32?);
        private static Type _typeOfNullableUInt32 = typeof(UInt32?);
        private static Type _typeOfInt64 = typeof(Int64);
        private static Type _typeOfUInt64 = typeof(UInt64);
        private static Type _typeOfNullableInt64 = typeof(Int64?);
        private static Type _typeOfNullableUInt64 = typeof(UInt64?);
        /// <summary>
        /// nint and nuint are the C# names for IntPtr and UIntPtr, so typeof(IntPtr) matches this
        /// field.
        /// </summary>
        private static Type _typeOfIntPtr = typeof(nint);
        private static Type _typeOfUIntPtr = typeof(nuint);
        private static Type _typeOfNullableIntPtr = typeof(nint?);
        private static Type _typeOfNullableUIntPtr = typeof(nuint?);

        /// <summary>
        /// Same Type as _typeOfNullableInt32. TypeOfNullableInt == TypeOfInt is false, since
        /// Nullable&lt;Int32&gt; and Int32 differ.
        /// </summary>
        private static Type _typeOfNullableInt = typeof(Int32?);
        /// <summary>
        /// Shared by the TypeOfDouble property and by IsFloatingPointType.
        /// </summary>
        private static Type _typeOfDouble = typeof(double);
        private static Type _typeOfNullableDouble = typeof(double?);
        /// <summary>
        /// IsIntType(typeof(object)) is false even when the object holds a boxed int. The checks
        /// look at the Type passed in, not at a runtime value.
        /// </summary>
        private static Type _typeOfObject = typeof(object);
        private static Type _typeOfBool = typeof(bool);
        private static Type _typeOfNullableBool = typeof(bool?);

        private static Type _typeOfDateTime = typeof(DateTime);
        private static Type _typeOfNullableDateTime = typeof(DateTime?);
        private static Type _typeOfDateOnly = typeof(DateOnly);
        private static Type _typeOfNullableDateOnly = typeof(DateOnly?);
        /// <summary>
        /// Decimal is a base-10 type. IsFloatingPointType still counts it, so that predicate means
        /// fractional numeric types in general.
        /// </summary>
        private static Type _typeofDecimal = typeof(decimal);
        private static Type _typeofNullableDecimal = typeof(decimal?);

        private static Type _typeofGuid = typeof(Guid);
        private static Type _typeofNullableGuid = typeof(Guid?);

        private static Type _typeofFloat = typeof(float);
        private static Type _typeofNullableFloat = typeof(float?);

        /// <summary>
        /// Only string[] matches. A string[][] or a multi-dimensional string array is a different
        /// Type.
        /// </summary>
        private static Type _typeofStringArray = typeof(string[]);
        private static Type _typeofByteArray = typeof(byte[]);

        /// <summary>
        /// Here the cached types are this program's own types. Because the comparison is exact, a
        /// subclass of any of them does not equal the cached Type.
        /// </summary>
        private static Type _typeOfLbUser = typeof(LBUser);
        private static Type _typeofPersonItem = typeof(PersonItem);
        private static Type _typeOfCompanyItem = typeof(CompanyItem);
        private static Type _typeOfElement = typeof(Element);
        private static Type _typeOfConfigurationItem = typeof(ConfigurationItem);
        private static Type _typeOfProposal = typeof(Proposal);
        private static Type _typeOfProject = typeof(Project);
        /// <summary>
        /// Bound to the closed generic with ConfigurationItem as its type argument.
        /// TreeStructureItem with any other type argument is a different Type and does not match.
        /// </summary>
        private static Type _typeOfTreeStructureItemOfConfigurationItem = typeof(TreeStructureItem<ConfigurationItem>);
        private static Type _typeOfLocalAttributeInfo = typeof(LocalAttributeInfo);
        private static Type _typeOfConfigurationAttribute = typeof(ConfigurationAttribute);
        private static Type _typeOfLocalAttribute = typeof(LocalAttribute);
        private static Type _typeOfGlobalAttribute = typeof(GlobalAttribute);

        /// <summary>
        /// Each property returns its cached field. The properties are getter-only, so callers
        /// cannot replace the stored Type.
        /// </summary>
        public static Type TypeOfString => TypeOfHelper._typeOfString;

        /// <summary>
        /// Returns the Int32 Type object. Comparing it with a Type for long or int? gives false.
        /// </summary>
        public static Type TypeOfInt => TypeOfHelper._typeOfInt;

        public static Type TypeOfNullableInt => TypeOfHelper._typeOfNullableInt;

        public static Type TypeOfDouble => TypeOfHelper._typeOfDouble;

        public static Type TypeOfNullableDouble => TypeOfHelper._typeOfNullableDouble;

        public static Type TypeOfObject => TypeOfHelper._typeOfObject;

        public static Type TypeOfBool => TypeOfHelper._typeOfBool;

        public static Type TypeOfNullableBool => TypeOfHelper._typeOfNullableBool;

        public static Type TypeOfDateTime => TypeOfHelper._typeOfDateTime;

        /// <summary>
        /// Nullable&lt;DateTime&gt;. A property declared as DateTime? reports this Type, not
        /// TypeOfDateTime.
        /// </summary>
        public static Type TypeOfNullableDateTime => TypeOfHelper._typeOfNullableDateTime;

        public static Type TypeOfDateOnly => TypeOfHelper._typeOfDateOnly;

        public static Type TypeOfNullableDateOnly => TypeOfHelper._typeOfNullableDateOnly;

        /// <summary>
        /// Reads the decimal field that IsFloatingPointType also checks.
        /// </summary>
        public static Type TypeOfDecimal => TypeOfHelper._typeofDecimal;

        public static Type TypeOfNullableDecimal => TypeOfHelper._typeofNullableDecimal;

        public static Type TypeOfGuid => TypeOfHelper._typeofGuid;

        public static Type TypeOfNullableGuid => TypeOfHelper._typeofNullableGuid;

        public static Type TypeOfFloat => TypeOfHelper._typeofFloat;

        public static Type TypeOfNullableFloat => TypeOfHelper._typeofNullableFloat;

        /// <summary>
        /// Matches only a one-dimensional string array.
        /// </summary>
        public static Type TypeOfStringArray => TypeOfHelper._typeofStringArray;

        /// <summary>
        /// byte[] is an array Type. IsIntType(TypeOfByteArray) is false even though the element
        /// type byte counts as an integer.
        /// </summary>
        public static Type TypeOfByteArray => TypeOfHelper._typeofByteArray;

        public static Type TypeOfLbUser => TypeOfHelper._typeOfLbUser;

        public static Type TypeOfPersonItem => TypeOfHelper._typeofPersonItem;

        public static Type TypeOfCompanyItem => TypeOfHelper._typeOfCompanyItem;

        public static Type TypeOfElement => TypeOfHelper._typeOfElement;

        public static Type TypeOfConfigurationItem => TypeOfHelper._typeOfConfigurationItem;

        public static Type TypeOfProposal => TypeOfHelper._typeOfProposal;

        public static Type TypeOfProject => TypeOfHelper._typeOfProject;

        /// <summary>
        /// Exposes the closed generic Type for direct comparison with ==. The open generic
        /// definition TreeStructureItem&lt;&gt; is a different Type and will not match.
        /// </summary>
        public static Type TypeOfTreeStructureItemOfConfigurationItem => TypeOfHelper._typeOfTreeStructureItemOfConfigurationItem;

        public static Type TypeOfLocalAttributeInfo => TypeOfHelper._typeOfLocalAttributeInfo;

        public static Type TypeOfConfigurationAttribute => TypeOfHelper._typeOfConfigurationAttribute;

        public static Type TypeOfLocalAttribute => TypeOfHelper._typeOfLocalAttribute;

        /// <summary>
        /// The last cached domain Type. As with the others, only GlobalAttribute itself equals it,
        /// and a derived type does not.
        /// </summary>
        public static Type TypeOfGlobalAttribute => TypeOfHelper._typeOfGlobalAttribute;

        /// <summary>
        /// True only when the type equals one of the listed types exactly. Enums, char, bool and
        /// other types give false. Signed, unsigned and pointer-sized integers of every width count
        /// as integers, as do the nullable forms listed.
        /// </summary>
        public static bool IsIntType(Type type)
            => type == _typeOfSByte
                || type == _typeOfByte
                || type == _typeOfInt16
                || type == _typeOfUInt16
                || _typeOfNullableInt16 == type
                || _typeOfNullableUInt16 == type
                || type == _typeOfInt32
                || type == _typeOfUInt32
                || _typeOfNullableInt32 == type
                || _typeOfNullableUInt32 == type
                || type == _typeOfInt64
                || type == _typeOfUInt64
                || _typeOfNullableInt64 == type
                || _typeOfNullableUInt64 == type
                || type == _typeOfIntPtr
                || type == _typeOfUIntPtr
                || _typeOfNullableIntPtr == type
                || _typeOfNullableUIntPtr == type;

        /// <summary>
        /// Includes decimal and decimal? along with float and double in both plain and nullable
        /// forms. Integer types give false, so a caller checking for any numeric type must also
        /// call IsIntType.
        /// </summary>
        public static bool IsFloatingPointType(Type type)
            => type == _typeOfDouble
                || type == _typeOfNullableDouble
                || type == _typeofFloat
                || type == _typeofNullableFloat
                || type == _typeofDecimal
                || type == _typeofNullableDecimal;
    }
}
