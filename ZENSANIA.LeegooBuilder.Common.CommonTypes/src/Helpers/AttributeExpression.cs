/*
 * Holds an attribute reference with an output mode. ToShortText reads OutputMode
 * case-insensitively: TONUMBER gives null, TOLONGTEXT gives false, and anything else, null
 * included, gives true.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public class AttributeExpression
{
	public string Configurator { get; set; }
	public string Attribute { get; set; }
	public string Property { get; set; }
	public string OutputMode { get; set; }

	public bool? ToShortText =>
		OutputMode?.ToUpperInvariant() switch
		{
			"TONUMBER" => (bool?)null,
			"TOSHORTTEXT" => true,
			"TOLONGTEXT" => false,
			_ => true
		};

}
