namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System.Runtime.Serialization;

	[DataContract]
	[IsScriptRelevant]
	public enum FieldCategory
	{
		/// <summary>
		/// nothing defined
		/// </summary>
		[EnumMember(Value = "0")]
		Undefine = 0,

		/// <summary>
		/// Common feld from "base data source" and can be configurated in BaseData
		/// </summary>
		[EnumMember(Value = "1")]
		Main,
		/// <summary>
		/// A common field from "base data source" and can be configurated in BaseData
		/// </summary>
		[EnumMember(Value = "2")]
		Calculation,
		/// <summary>
		/// Common field from local tables. The necessary configuration will be only in local tables
		/// </summary>
		[EnumMember(Value = "3")]
		LocalAttribute,

		/// <summary>
		/// A attribute which is defined and calculated by a <see cref="Entity.CalculationField"/>.
		/// </summary>
		[EnumMember(Value = "4")]
		VKField,

		/// <summary>
		/// A attribute which is defined and calculated by a <see cref="Entity.CalculationText"/>.
		/// </summary>
		[EnumMember(Value = "5")]
		VKText,

		/// <summary>
		/// Read-/Write-capable property calculated by <see cref="Entity.CustomDefinition"/>.
		/// </summary>
		[EnumMember(Value = "6")]
		CustomDefinition,

		/// <summary>
		/// not defined
		/// </summary>
		[EnumMember(Value = "7")]
		Additional,

		/// <summary>
		/// an attribute which is defined and calculated by a <see cref="Entity.CalculationField"/>.
		/// </summary>
		[EnumMember(Value = "8")]
		Pricing,

		/// <summary>
		///  Column that indicates the results of the <see cref="Entity.SectionChecksTable"/>
		/// </summary>
		[EnumMember(Value = "9")]
		GroupCharacteristics,								//Keine VQ-Spalte -> nur das Ergebnis der Prüfung in der Spalte darstellen

		// categories SystemViewsService gives the columns it defines (appended, earlier values stay)
		[EnumMember(Value = "10")]
		DatabaseFields,
		[EnumMember(Value = "11")]
		Mapped,
		[EnumMember(Value = "12")]
		HardCoded,
		[EnumMember(Value = "13")]
		AdditionalFields,
		[EnumMember(Value = "14")]
		ViewOwn,
		[EnumMember(Value = "15")]
		ClientData,
		[EnumMember(Value = "16")]
		SECURED
	}
}
