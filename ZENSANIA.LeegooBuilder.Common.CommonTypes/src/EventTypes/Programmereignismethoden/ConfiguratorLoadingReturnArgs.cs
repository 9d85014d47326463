/*
 * Return value with a single flag, AbortLoading, which defaults to false.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ConfiguratorLoadingReturnArgs
{
    public bool AbortLoading { get; set; }
}
