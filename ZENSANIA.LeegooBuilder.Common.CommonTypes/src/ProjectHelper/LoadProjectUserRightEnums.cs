/*
 * Project loading rights, numbered from 0 for AllProjects to 4 for OwnUserGroupProjects.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    /// <summary>
    ///   <para>Enumerator LoadProjectUserRightEnums</para>
    /// </summary>
    public enum LoadProjectUserRightEnums
    {
        AllProjects = 0,
        OwnProjects = 1,
        OwnBusifieldProjects = 2,
        OwnSupplierProjects = 3,
        OwnUserGroupProjects = 4
    }
}
