using System.Runtime.InteropServices;
using Hnc.Controls.Widgets;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    // The engine drives the app's widgets through the native widget bridges. The widgets are WPF
    // elements (a view holds its WPF element), so these run only where WPF does.
    public unsafe class WidgetBridgeTests
    {
        // A bridge as the engine holds it: the widget's handle at +36 (+48 for the font combo), its
        // interface part at +64 pointing back at it.
        private static CHwpFrameWidget* Bridge(object widget, int offset = 36)
        {
            CHwpFrameWidget* bridge = (CHwpFrameWidget*)Module1.Allocate((uint)sizeof(CHwpFrameWidget));
            *(int*)((byte*)bridge + offset) = GCHandle.ToIntPtr(GCHandle.Alloc(widget)).ToInt32();
            bridge->XOwner = (int)bridge;
            return bridge;
        }

        private static T* X<T>(CHwpFrameWidget* bridge) where T : unmanaged
        {
            return (T*)((byte*)bridge + 64);
        }

        private const string NeedsWpf = "the widgets hold WPF elements; WPF does not run under Mono";

        [Fact(Skip = NeedsWpf)]
        public void ComboSpinSliderListAndFontComboBridgesSetAndReadTheirWidgets()
        {
            var combo = new Combo();
            combo.AddItem("10 pt");
            combo.AddItem("12 pt");
            CHwpFrameComboBox* comboBridge = (CHwpFrameComboBox*)Bridge(combo);
            Assert.Equal(1, Module1.ComboBoxFindItem(comboBridge, -1, (ushort*)EngineFiles.Native("12 pt")));
            Assert.Equal(1, combo.SelectedIndex);
            Assert.Equal(1, Module1.ComboBoxRemoveItemAt(comboBridge, 0u));
            Module1.ComboBoxSetEnabled(comboBridge, 0);
            Assert.Equal(0, Module1.ComboBoxGetEnabled(comboBridge));

            var spin = new SpinCombo();
            CHwpFrameWidget* spinBridge = Bridge(spin);
            var xSpin = X<CHwpFrameComboSpin.XFrameComboSpin>(spinBridge);
            Assert.Equal(0, Module1.AddComboItem(xSpin, (ushort*)EngineFiles.Native("mm")));
            Assert.Equal(0, Module1.InsertComboItem(xSpin, 0, (ushort*)EngineFiles.Native("pt"), 7u, 0));
            Assert.Equal(2, Module1.GetComboItemCount(xSpin));
            Assert.Equal(7u, Module1.GetComboItemData(xSpin, 0));
            Module1.SetComboRange(xSpin, 1, 100);
            spin.Cur = 250;
            double value;
            Module1.GetComboCurrentValue(xSpin, &value);
            Assert.Equal(100d, value);
            Module1.SetComboUnitText(xSpin, (ushort*)EngineFiles.Native("pt"));
            Assert.Equal("pt", new string((char*)Module1.GetComboUnitText(xSpin)));
            Module1.ConfigureComboUnit(xSpin, 3, 2, 2);
            Assert.True(spin.IsFixedUnit);
            Assert.Equal(2, Module1.GetComboPrecision(xSpin));
            Module1.SetComboSelectedIndex(xSpin, 1);
            Assert.Equal(1, Module1.GetSpinSelectedIndex(X<CHwpFrameSpin.XFrameSpin>(spinBridge)));
            Assert.Equal("mm", new string((char*)Module1.GetSpinText(X<CHwpFrameSpin.XFrameSpin>(spinBridge))));

            var slider = new Slider();
            CHwpFrameWidget* sliderBridge = Bridge(slider);
            Assert.Equal(1, Module1.SliderSetValue(X<CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider>(sliderBridge), 30));
            Assert.Equal(30d, slider.Cur);
            Module1.SliderSetEnabled(X<CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider>(sliderBridge), 0);
            Assert.Equal(0, Module1.SliderGetEnabled(X<CHwpFrameEmbdColorPickerSlider.XFrameEmbdColorPickerSlider>(sliderBridge)));

            var list = new List();
            var xList = X<CHwpFrameImageListPicker.XFrameImageListPicker>(Bridge(list));
            Module1.SetImageListPickerSelectedIndex(xList, 4);
            Assert.Equal(4, list.SelectedIndex);
            Module1.SetImageListPickerRange(xList, 12, 10u, 19u);
            Assert.Equal(2, list.SelectedIndex);
            Module1.SetImageListPickerRange(xList, 3, 10u, 19u);
            Assert.Equal(-1, list.SelectedIndex);

            var fonts = new Hnc.Office.Controls.Widgets.FontNameCombo();
            fonts.Add(new Hnc.Office.Controls.Manager.FontData("Batang", 1, 2));
            CHwpFrameFontComboBox* fontBridge = (CHwpFrameFontComboBox*)Bridge(fonts, 48);
            Assert.Equal(1, Module1.FontComboGetCount(fontBridge));
            Assert.Equal((1u << 16) | 2u, Module1.FontComboGetLangFontType(fontBridge, 0));
            Assert.Equal(uint.MaxValue, Module1.FontComboGetLangFontType(fontBridge, -1));
            Assert.Equal(uint.MaxValue, Module1.FontComboGetLangFontType(fontBridge, 5));
        }

        [Fact(Skip = NeedsWpf)]
        public void ComboSpinBridgeWithoutItsWidgetAnswersEmpty()
        {
            CHwpFrameWidget* bridge = Bridge(null);
            var xSpin = X<CHwpFrameComboSpin.XFrameComboSpin>(bridge);
            Assert.Equal(0, Module1.GetComboItemCount(xSpin));
            Assert.Equal(0u, Module1.GetComboItemData(xSpin, 0));
            Assert.Equal(-1, Module1.AddComboItem(xSpin, (ushort*)EngineFiles.Native("pt")));
            Assert.Equal(0, Module1.IsComboEnabled(xSpin));
        }
    }
}
