/*
 * Login analysis kinds with explicit values 10 and 20; zero has no name.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects
{
    [IsScriptRelevant]
    public enum LoginAnalysisType
    {
        Login =10,
        StillOpen = 20
    }
}
