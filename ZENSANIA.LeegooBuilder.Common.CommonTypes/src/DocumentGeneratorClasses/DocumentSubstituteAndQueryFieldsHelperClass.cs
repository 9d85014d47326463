using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Helper-Klasse zur Erstellung / Lesen von TextFields für Ersetzung und Abfrage.
/// </summary>
public class DocumentSubstituteAndQueryFieldsHelperClass
{
    /// <summary>
    /// State of one substitute or query text field while it is built or read back.
    /// </summary>
    public string SubstituteViewModel { get; set; }
    public int SubstituteFieldTabIndex { get; set; }
    public string SubstituteFieldString { get; set; }
    public string QueryFieldString { get; set; }
    public string ComparativeValueString { get; set; }
    public string OperandString { get; set; }
    public TextField TextField { get; set; }
    public string Range { get; set; }
    public List<TextField> TextFields { get; set; }

    /// <summary>
    /// Then and else branches of a query, each held as RTF, raw bytes and plain text.
    /// </summary>
    public string RTFQueryThenString { get; set; }
    public byte[] QueryThenByteArray { get; set; }
    public string QueryThenString { get; set; }

    public string RTFQueryElseString { get; set; }
    public byte[] QueryElseByteArray { get; set; }
    public string QueryElseString { get; set; }

    /// <summary>
    /// Konfigurator-Name mit dem zu generieren ist, wird zusammen mit den anderen Informationen in DocumentMergefield gespeichert.
    /// Es wird nichts gegeneinander geprüft, es existiert keine Referenz, nichts geprüft wenn dieses Feld zusammen mit der Komponenten-Id ausgelesen wird.
    /// </summary>
    public string ConfiguratorName { get; set; }

    /// <summary>
    /// Wird die ConfiguratorName benutzt. Der Wert ist bei den sonstigen DocumentSubstituteAndQueryFieldsHelperClass-Eigenschaften nicht relevant.
    /// </summary>
    public bool SaveWithConfiguratorName { get; set; }

    /// <summary>
    /// Attribut kommt aus dem untergeordneten Konfigurator.
    /// </summary>
    public bool AttributeFromLowerComponent { get; set; }
    public string FormatString { get; set; }
    public string QueryString { get; set; }
    public string DataTyp { get; set; }
    public bool suppressAttributeFlag { get; set; }
    /// <summary>
    /// Earlier query conditions keyed by an integer.
    /// </summary>
    public Dictionary<int, string> OldQueryConditions { get; set; }
}
