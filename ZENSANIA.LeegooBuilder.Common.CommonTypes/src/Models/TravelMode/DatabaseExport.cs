using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

/// <summary>
/// Models the databse backup (export) that will be end up in the ZIP backup.
/// An instance of this class will be serialized to an XML file in the ZIP backup
/// </summary>
[Serializable]
[DataContract]
[KnownType(typeof(TravelModeMetadata))]
[KnownType(typeof(DataStructureInfo))]
[KnownType(typeof(SqlMassData))]
public class DatabaseExport
{
    #region public propreties

    /// <summary>
    /// The database export vervion
    /// </summary>
    [DataMember]
    public TravelModeMetadata Metadata { get; set; }

    /// <summary>
    /// The database structure (Tables, Keys, etc.)
    /// </summary>
    [DataMember]
    public DataStructureInfo DataStructure { get; set; }

    /// <summary>
    /// The table/row data
    /// </summary>
    [DataMember]
    public SqlMassData ExportedData { get; set; }

    #endregion
}
