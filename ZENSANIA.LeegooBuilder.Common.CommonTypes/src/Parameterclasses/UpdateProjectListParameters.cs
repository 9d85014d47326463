namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Parameters of IClientCommunicationService.UpdateProjectList; no caller reads or sets a member.
    /// </summary>
    public class UpdateProjectListParameters
    {
    }
}
