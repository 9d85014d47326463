using DataConstants = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    /// <summary>
    /// Interface of a <see cref="FilterQuery"/> which provides
    /// filter options which are useful for filtering 
    /// <see cref="ZENSANIA.LeegooBuilder.Client.DataAccess.Core.Elements.Element" />
    /// considering the user rights, especially the own rights of an user.
    /// </summary>
    public interface IAwareUserRightsFilterElementBase
    {
        /// <summary>
        /// The nullable ints mean no filter when null; OwnEmpty is a separate flag.
        /// </summary>
        bool OwnEmpty { get; set; }
        int? OwnBusinessField { get; set; }
        int? OwnDepartment { get; set; }
        int? OwnBusinessFieldOfProductGroup { get; set; }
    }
}
