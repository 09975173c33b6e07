// Stand-in for the maker's Hnc.Controls widgets the native widget bridges of HwpAppModule drive:
// buttons, labels, combos, spin combos, sliders, lists and colour pickers keeping what is set on them.
using System.Collections.Generic;

namespace Hnc.Controls.Widgets
{
    public partial interface ITextable
    {
    }

    public partial class MenuItemBase : Hnc.Controls.Views.View
    {
        // 0x00BBGGRR, as the engine gives colours.
        public uint TextColor { get; private set; }

        public void SetTextColor(System.Windows.Media.Color color)
        {
            TextColor = (uint)(color.R | (color.G << 8) | (color.B << 16));
        }
    }

    public partial class Button : MenuItemBase
    {
        public string Caption { get; set; }

        public bool? IsChecked { get; set; }
    }

    public partial class Label : Hnc.Controls.Views.View
    {
        public string Caption { get; set; }
    }

    public partial class List : Hnc.Controls.Views.View
    {
        public int SelectedIndex { get; set; } = -1;
    }

    public partial class Slider : Hnc.Controls.Views.View
    {
        public double Cur { get; set; }
    }

    public partial class ColorScheme
    {
    }

    public partial class ColorEffect
    {
    }

    public partial class ColorInfo
    {
        public ColorInfo(System.Windows.Media.Color color, ColorScheme scheme, ColorEffect effect, string name)
        {
            Color = color;
            Scheme = scheme;
            Effect = effect;
            Name = name;
        }

        public System.Windows.Media.Color Color { get; private set; }

        public ColorScheme Scheme { get; private set; }

        public ColorEffect Effect { get; private set; }

        public string Name { get; private set; }
    }

    public partial class ColorPicker : Hnc.Controls.Views.View
    {
        public ColorInfo CurrentColor { get; set; }
    }

    public partial class ColorButton : Button
    {
        public ColorInfo ColorInfo { get; set; }
    }

    // A drop-down list of texts, each with an item data value.
    public partial class Combo : Hnc.Controls.Views.View
    {
        protected readonly List<string> m_Texts = new List<string>();
        protected readonly List<object> m_ItemData = new List<object>();
        private int m_SelectedIndex = -1;

        public int ItemsCount
        {
            get { return m_Texts.Count; }
        }

        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set { m_SelectedIndex = value >= 0 && value < m_Texts.Count ? value : -1; }
        }

        public bool IsDropDownOpen { get; set; }

        public int InsertItem(int index, string text)
        {
            if (index < 0 || index > m_Texts.Count)
                index = m_Texts.Count;
            m_Texts.Insert(index, text);
            m_ItemData.Insert(index, null);
            if (m_SelectedIndex >= index)
                m_SelectedIndex++;
            return index;
        }

        public string GetItemText(int index)
        {
            return index >= 0 && index < m_Texts.Count ? m_Texts[index] : null;
        }

        public int GetItemIndex(string text)
        {
            return m_Texts.IndexOf(text);
        }

        public void RemoveItemAt(int index)
        {
            if (index < 0 || index >= m_Texts.Count)
                return;
            m_Texts.RemoveAt(index);
            m_ItemData.RemoveAt(index);
            if (m_SelectedIndex == index)
                m_SelectedIndex = -1;
            else if (m_SelectedIndex > index)
                m_SelectedIndex--;
        }

        public void RemoveAll()
        {
            m_Texts.Clear();
            m_ItemData.Clear();
            m_SelectedIndex = -1;
        }

        public object GetItemData(int index)
        {
            return index >= 0 && index < m_ItemData.Count ? m_ItemData[index] : null;
        }

        public void SetItemData(int index, object data)
        {
            if (index >= 0 && index < m_ItemData.Count)
                m_ItemData[index] = data;
        }
    }

    // A combo with a numeric value in a unit, kept between Min and Max.
    public partial class SpinCombo : Combo
    {
        private double m_Cur;

        public void ClearItems()
        {
            RemoveAll();
        }

        public new uint GetItemData(int index)
        {
            object data = base.GetItemData(index);
            return data == null ? 0u : (uint)data;
        }

        public double Min { get; set; }

        public double Max { get; set; } = double.MaxValue;

        public double Cur
        {
            get { return m_Cur; }
            set { m_Cur = value < Min ? Min : (value > Max ? Max : value); }
        }

        public double BaseUnit { get; set; }

        public bool IsFixedUnit { get; set; }

        public bool IsPopupUnitPoint { get; set; }

        public int Precision { get; set; }

        public int Increase { get; set; }

        public string UnitText { get; set; }

        public int Unit { get; set; }
    }
}

namespace Hnc.Office.Controls.Manager
{
    // A font of the font list: its language index and font type packed as the engine reads them.
    public partial class FontData
    {
        public FontData(string name, int langIndex, int fontType)
        {
            Name = name;
            LangIndex = langIndex;
            FontType = fontType;
        }

        public string Name { get; private set; }

        public int LangIndex { get; private set; }

        public int FontType { get; private set; }

        public int GetLangIndexAndFontType()
        {
            return (LangIndex << 16) | (FontType & 0xFFFF);
        }
    }
}

namespace Hnc.Office.Controls.Widgets
{
    public partial class FontNameCombo : Hnc.Controls.Views.View
    {
        private readonly System.Collections.Generic.List<Hnc.Office.Controls.Manager.FontData> m_Fonts = new System.Collections.Generic.List<Hnc.Office.Controls.Manager.FontData>();

        public int Count
        {
            get { return m_Fonts.Count; }
        }

        public int SelectedIndex { get; set; } = -1;

        public bool IsDropDownOpen { get; set; }

        public void Add(Hnc.Office.Controls.Manager.FontData font)
        {
            m_Fonts.Add(font);
        }

        public Hnc.Office.Controls.Manager.FontData GetAt(int index)
        {
            return index >= 0 && index < m_Fonts.Count ? m_Fonts[index] : null;
        }
    }
}
