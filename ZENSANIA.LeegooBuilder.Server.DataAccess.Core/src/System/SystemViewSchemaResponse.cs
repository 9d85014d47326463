/*
 * Specializes the CoreResponse base for SystemViewSchema as a data contract; its only constructor
 * defers to the base one.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    public class SystemViewSchemaResponse : CoreResponse<SystemViewSchema>
    {
        public SystemViewSchemaResponse() : base()
        {
        }
    }
}
