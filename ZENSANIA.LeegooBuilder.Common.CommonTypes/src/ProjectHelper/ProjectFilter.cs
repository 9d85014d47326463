namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    /// <summary>
    /// Values of the project grid filter that select rather than restrict (they are no clause of FilterProject).
    /// </summary>
    public class ProjectFilter
    {
        /// <summary>The project to select in the loaded list; null selects none.</summary>
        public Guid? SelectedInternalProjectID { get; set; }
    }
}
