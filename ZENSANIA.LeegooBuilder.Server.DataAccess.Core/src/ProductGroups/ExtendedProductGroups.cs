using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{   
	/// <summary>
	/// This collection represents product groups from the database. It contains of all
    /// product groups also all sub product groups. Each item can have a parent-child relation
    /// to an other product group.
    /// This collection contains of extended product groups.
	/// </summary>
    [IsScriptRelevant]
    [CollectionDataContract]    
    public class ExtendedProductGroups : TrackableCollection<ExtendedProductGroupItem>
    {
        /// <summary>
        /// Trackable collection holding product groups and sub product groups in one flat list.
        /// </summary>
        public ExtendedProductGroups()
            : base()
        { }
    }
}
