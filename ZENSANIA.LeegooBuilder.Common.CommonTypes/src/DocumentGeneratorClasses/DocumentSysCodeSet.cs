using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Tupelsammlung von Sprache plus Syscode. Vorgegeben werden drei Tupel, immer bzw. oder der Kunde und immer bzw. oder Dokumentenvorlage.
/// </summary>
public class DocumentSysCodeSet
{
    /// <summary>
    /// Sprache + Syscode 1. Geben die Sprache vor, ändern aber nichts. Priorität vor Kunde und Vorlage.
    /// </summary>
    public SysCodes FirstLanguage { get; set; }

    /// <summary>
    /// Sprache + Syscode 2. Geben die Sprache vor, ändern aber nichts. Priorität nach FirstLanguage und vor Kunde und Vorlage.
    /// </summary>
    public SysCodes SecondLanguage { get; set; }

    /// <summary>
    /// Sprache + Syscode 3. Geben die Sprache vor, ändern aber nichts. Priorität nach dem Kunden und vor der Dokumentenvorlage.
    /// </summary>
    public SysCodes DefaultLanguage { get; set; }
}
