using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
/// <summary>
/// LEEGOO BUILDER (class): Diese Klasse wird zur Übergabe der für das Calculatondataview notwendigen Daten genutzt.
/// </summary>
public class CalculationViewInitializedArgs : CustomScriptArgs
{
    /// <summary>
    /// Public field, not a property, so it is not part of the DataContract members inherited from
    /// CustomScriptArgs.
    /// </summary>
    public CalculationGridDataSource CalculationGridDataSource;
    /// <summary>
    /// Calculation view arguments built from a proposal, using the same null handling as
    /// CustomScriptArgs.
    /// </summary>
    public CalculationViewInitializedArgs(Proposal proposal, CalculationGridDataSource calculationGridDataSource)
        : base(proposal)
    {
        CalculationGridDataSource = calculationGridDataSource;
    }
}
