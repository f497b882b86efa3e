// Stand-in for the Spine runtime (not the real plug-in): the skeleton only knows its mirroring.
namespace Spine
{
    public class Skeleton
    {
        public bool FlipX { get; set; }
    }
}
