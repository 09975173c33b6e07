/*
 * Declares an empty marker proxy class with no members.
 */
namespace HwordAppModule
{
    public class HwordMarkerProxy
    {
    }
}
