// Stand-in for the maker's TalretecBaseModule: marshalling between native wide strings and .NET strings.
namespace TalretecBaseModule
{
    public static class MarshalUtil
    {
        public static unsafe string ToNetString(ushort* text)
        {
            return text == null ? null : new string((char*)text);
        }
    }
}
