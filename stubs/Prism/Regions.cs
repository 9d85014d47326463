// Stand-in for Prism.Regions: the region type the shell interface names (no member is called on the server).
namespace Prism.Regions
{
    public interface IRegion
    {
    }
}
