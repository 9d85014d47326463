using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;

/// <summary>
/// The enum is nested here, so callers refer to it as SysCodesSubstituteModeEnums.SubstituteMode.
/// </summary>
public static class SysCodesSubstituteModeEnums
{

	/// <summary>
	/// Each mode is a separate bit, so modes can be combined with bitwise OR. Default is 1 rather
	/// than 0, so a value of 0 sets no mode at all, and HasFlag(Default) is only true when that bit
	/// is set.
	/// </summary>
	[Flags]
	[IsScriptRelevant]
	public enum SubstituteMode
	{
		///// <summary>
		///// Ersetze alle bekannten Ersetzungsstrings im String 
		///// </summary>
		Default = 0b0000_0001,
		///// <summary>
		///// Ersetze alle 2stellig formatierten Platzhalter. <br />
		///// Gibt z.B. im Text die Ersetzung $QTE an (bitte den optionalen Formatstring $QTE[N:2] beachten). Es wird versucht <br />
		///// Menge auf die 2-stellig formatierte Form umzuwandeln (z.B. wird "8" wird durch "08" ausgetauscht)
		///// </summary>
		ToNumber = 0b0000_0010,
		///// <summary>
		///// Ersetze alle 20 alphanumer. formatierten Platzhalter. <br />   
		///// Gibt z.B. im Text die Ersetzung $GRANDTOTAL an (bitte den optionalen Formatstring $GRANDTOTAL[S:20] beachten). Es wird versucht <br />
		///// Grandtotal in 20 Zeichen umzuwandeln oder am unteren Ende mit Leerzeichen aufzufüllen.
		///// </summary>
		ToShortText = 0b0000_0100,
		///// <summary>
		///// Ersetze alle 1000 zeichenformatierten Platzhalter. <br />   
		///// Gibt z.B. im Text die Ersetzung $USRTITLE an (bitte den optionalen Formatstring $USRTITLE[S:1000] beachten). Es wird versucht <br />
		///// Grandtotal in 1000 Zeichen umzuwandeln oder am unteren Ende mit Leerzeichen aufzufüllen. <br />
		///// bei anderen Formatierungen wird diese nicht behandelt
		///// </summary>
		ToLongText = 0b0000_1000,
		FormularUnicode = 0b0001_0000,
		GetValueInCaseOfCodeList = 0b0010_0000,
		IDA = 0b0100_0000,
		ShowRefIds = 0b1000_0000,
		TEXTPRESERVE = 0b1_0000_0000,
		Content = 0b10_0000_0000,
		ByShortText = ToShortText,
		Long = ToLongText,
		Code = ToNumber,
		Text = ToShortText,
		WithCode = Default,
		ForTXTextControl = 0b100_0000_0000,
		ReadOnly = 0b1000_0000_0000,
		RevertIDs = 0b1_0000_0000_0000
	}
}
