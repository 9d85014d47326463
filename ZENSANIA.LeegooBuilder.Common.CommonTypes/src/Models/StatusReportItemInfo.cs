/*
 * Describes one item of a status report: its type, position, description, catalogue and element
 * ids, origin, and optional old and new quantities. ChangedComponentID and Information are not
 * data members, so contract serialization leaves them out.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

[DataContract]
public class StatusReportItemInfo
{
    [DataMember]
    public Constants.StatusReportItemType Type
    {
        get;
        set;
    }

    [DataMember]
    public String Position
    {
        get;
        set;
    }

    [DataMember]
    public String Description
    {
        get;
        set;
    }

    [DataMember]
    public Double? OldQuantity
    {
        get;
        set;
    }

    [DataMember]
    public Double? NewQuantity
    {
        get;
        set;
    }

    public string Information
    {
        get
        {
            // Wertänderung
            if (this.OldQuantity.HasValue)
            {
                // Both quantities must be set; old 2 and new 5 give "2 -> 5", and any missing
                // value gives null.
                if (NewQuantity.HasValue)
                {
                    return String.Format("{0} -> {1}", OldQuantity, NewQuantity);
                }
            }

            return null;
        }
    }

    public Guid ChangedComponentID
    {
        get;
        set;
    }

    [DataMember]
    public String CatalogueID
    {
        get;
        set;
    }

    [DataMember]
    public String ElementID
    {
        get;
        set;
    }

    public override string ToString()
    {
        // Formats as "Type: Position Description", with empty text for null parts.
        return String.Format("{0}: {1} {2}", this.Type, this.Position, this.Description);
    }

    [DataMember]
    public int? Origin
    {
        get;
        set;
    }
}
