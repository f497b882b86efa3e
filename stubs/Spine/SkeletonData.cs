// Stand-in for the Spine runtime (not the real plug-in): loaded skeleton data, holding nothing.
namespace Spine
{
    public class SkeletonData
    {
    }
}
