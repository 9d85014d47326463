namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Holds the roles a company can have on a proposal.
    /// </summary>
    public class CompanyRoleEnumClass
    {
        public enum Role
        {
            Company1,
            Company2,
            Company3,
            Company4
        }
    }
}
