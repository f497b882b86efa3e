// Stand-in for the Spine runtime (not the real plug-in): a Spine event fired by an animation;
// it carries no data.
namespace Spine
{
    public class Event
    {
    }
}
