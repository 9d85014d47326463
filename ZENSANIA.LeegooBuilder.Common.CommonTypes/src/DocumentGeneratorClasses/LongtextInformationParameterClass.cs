/*
 * Bundles what is needed to work on a long text: the text control and table cell, plus component
 * ID, text element type, profile, language and source object. Only the string and int members
 * carry [DataMember], so a DataContract serializer transfers those and leaves Tx and TableCell
 * out.
 */
using System.Runtime.Serialization;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

[DataContract]
public class LongtextInformationParameterClass
{
    public ServerTextControl Tx { get; set; }

    public TableCell TableCell { get; set; }

    [DataMember]
    public string ComponentId { get; set; }

    [DataMember]
    public string TextElementType { get; set; }

    [DataMember]
    public string Profile { get; set; }

    [DataMember]
    public string Language { get; set; }

    [DataMember]
    public int SourceObject { get; set; }

    public LongtextInformationParameterClass(ServerTextControl tx, TableCell tableCell, string componentId, string textElementType, string profile, string language, int sourceObject)
    {
        this.Tx = tx;
        this.TableCell = tableCell;
        this.ComponentId = componentId;
        this.TextElementType = textElementType;
        this.Profile = profile;
        this.Language = language;
        this.SourceObject = sourceObject;
    }

    public LongtextInformationParameterClass()
    {
    }
}
