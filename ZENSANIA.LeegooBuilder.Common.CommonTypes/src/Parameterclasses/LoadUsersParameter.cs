/*
 * Filters a user query by ids, first name, name, login name and active state. It also carries
 * property selection and query settings, and lists extra content to load, such as person data or
 * all of it.
 */
using ZENSANIA.DataTransfer.DTO.DynamicQuery;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadUsersParameter
    {
        public enum AdditionalData
        {
            Person = 10,
            All = 99
        }
        
        public List<AdditionalData> AdditionalContent { get; set; }

        public string FirstName { get; set; }

        public string LoginName { get; set; }

        public string Name { get; set; }

        public bool OnlyActive { get; set; }

        public PropertySelection PropertySelection { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public List<Guid> UserIDs { get; set; }
    }
}
