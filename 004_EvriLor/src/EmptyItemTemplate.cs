/*
 * Display item for an empty list: a fixed "no file" name, no icon and centred alignment, while
 * date, size and type text still come from the wrapped DocItem.
 */
using System.Windows.Media;
using Microsoft.Win32;

namespace EvriLor
{
    public class EmptyItemTemplate : DocItemTemplate
    {
        public EmptyItemTemplate(DocItem dummy) : base(dummy)
        {
        }

        public override string Name
        {
            get
            {
                return "no file";
            }
        }

        public override string Desc
        {
            get
            {
                return "asdf";
            }
        }

        public override ImageSource Icon
        {
            get
            {
                return null;
            }
        }

        public override string Align
        {
            get
            {
                return "Center";
            }
        }
    }
}
