// Stand-in for the maker's HncBaseModule: marshalling of the engine's zero-terminated UTF-16 strings.
namespace HncBaseModule
{
    public static class MarshalUtil
    {
        public static unsafe string ToNetString(ushort* text)
        {
            return text == null ? string.Empty : new string((char*)text);
        }
    }
}
