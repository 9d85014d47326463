using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{   
	/// <summary>
	/// This collection holds business fields including their product groups.
	/// </summary>
    [IsScriptRelevant]
    [CollectionDataContract]    
    public class BusinessFields : ObservableCollection<BusinessField>
    {
        /// <summary>
        /// Observable collection of business fields, each with its product groups.
        /// </summary>
        public BusinessFields()
            : base()
        { }
    }
}
