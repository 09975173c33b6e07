// Stand-in for the word processor's shared managed library: the scroll codes its views use.
namespace Hword
{
    public enum ScrollCode
    {
        LineUp,
        LineDown,
        PageUp,
        PageDown,
        ThumbPosition,
        ThumbTrack,
        Top,
        Bottom,
        EndScroll
    }
}
