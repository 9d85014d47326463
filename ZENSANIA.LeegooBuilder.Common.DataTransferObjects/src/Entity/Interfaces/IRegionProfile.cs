/*
 * Declares the formatting profile a proposal can reference through its ProfileID: date format,
 * separators, digit count, price suffix and an imperial-units switch, plus audit fields.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
	using System;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	public interface IRegionProfile: ICreatorModifier
	{
		int? Code { get; set; }

		string DateFormat { get; set; }

		string DecimalSeparator { get; set; }

		string Description { get; set; }

		string Digits { get; set; }

		int? LoginFlag { get; set; }

		string Name { get; set; }

		string PricePostFix { get; set; }

		Guid ProfileID { get; set; }

		string ThousandSeparator { get; set; }

		int? UseImperial { get; set; }
	}
}
