/*
 * Declares a single setup hook that receives a string array of arguments.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IStartup
    {
        void SetUp(string[] args);
    }
}
