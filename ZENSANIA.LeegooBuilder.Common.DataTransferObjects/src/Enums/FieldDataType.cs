namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;
	using System.Runtime.Serialization;

	[DataContract(Name = "FieldDataType")]
	public enum FieldDataType
	{
		/// <summary>
		/// Values are implicit (Unknown = 0 and so on), so inserting a member shifts every later
		/// value; append only.
		/// </summary>
		[EnumMember]Unknown,
		[EnumMember]Byte,
		[EnumMember]SByte,
		[EnumMember]Int16,        //Könnte theoretisch auch in Int32 konvertiert werden (.AsInteger(), .AsInt64(), .AsFloat() möglich)
		[EnumMember]UInt16,       //Könnte theoretisch auch in Int32 konvertiert werden (.AsInteger(), .AsInt64(), .AsFloat() möglich)
		[EnumMember]Int32,
		[EnumMember]UInt32,
		[EnumMember]Int64,
		[EnumMember]UInt64,
		[EnumMember]String,
		[EnumMember]Boolean,      //Könnte theoretisch in alle numerischen Java-Datentypen umgewandelt werden
		[EnumMember]Single,
		[EnumMember]Double,
		[EnumMember]DateTime,
		[EnumMember]Char,
		[EnumMember]Decimal,
		[EnumMember]Guid,
		[EnumMember]DateTimeOffset,
		[EnumMember]ArrayByte,
		[EnumMember]ByteNullable,
		[EnumMember]SByteNullable,
		[EnumMember]Int16Nullable,
		[EnumMember]UInt16Nullable,
		[EnumMember]Int32Nullable,
		[EnumMember]UInt32Nullable,
		[EnumMember]Int64Nullable,
		[EnumMember]UInt64Nullable,
		[EnumMember]BooleanNullable,
		[EnumMember]SingleNullable,
		[EnumMember]DoubleNullable,
		[EnumMember]DateTimeNullable,
		[EnumMember]CharNullable,
		[EnumMember]DecimalNullable,
		[EnumMember]GuidNullable,
		[EnumMember]DateTimeOffsetNullable,
		/// <summary>
		/// Date and DateNullable were added at the end, which keeps earlier values stable.
		/// </summary>
		[EnumMember]Date,
		[EnumMember]DateNullable,
		// types SystemViewsService gives its columns (appended, earlier values stay)
		[EnumMember]NText,
		[EnumMember]Email,
		[EnumMember]Money,
		[EnumMember]ScriptData,
		// types the calculation services give their columns (appended, earlier values stay)
		[EnumMember]TextControl,
		[EnumMember]Cues256

	}
}
