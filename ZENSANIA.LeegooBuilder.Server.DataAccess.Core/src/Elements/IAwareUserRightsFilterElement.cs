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
    public interface IAwareUserRightsFilterElement : IAwareUserRightsFilterElementBase
    {
        /// <summary>
        /// User-rights filter options for elements, adding read-only flags for business field and
        /// department.
        /// </summary>
        bool IsDisabledAwareUserRights { get; set; }
        bool BusinessFieldReadOnly { get; set; }
        bool DepartmentReadOnly { get; set; }

    }
}
