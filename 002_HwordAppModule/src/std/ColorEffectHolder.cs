/*
 * Four-byte holder that owns one Talretec.Shape.ColorEffect pointer. Assign moves ownership rather
 * than sharing it, and Release passes the holder to Module1.DestroyColorEffect.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace std
{
	[
        StructLayout (
                LayoutKind.Sequential,
                Size = 4)]
	[NativeCppClass]
    unsafe struct ColorEffectHolder
    {
        [SpecialName]
        public static void Assign(ColorEffectHolder* target, ColorEffectHolder* source)
        {
            Talretec.Shape.ColorEffect* imp = *(Talretec.Shape.ColorEffect**)source;
            *(Talretec.Shape.ColorEffect**)source = null;
            *(Talretec.Shape.ColorEffect**)target = imp;
        }

        [SpecialName]
        public static void Release(ColorEffectHolder* holder)
        {
            Module1.DestroyColorEffect(holder);
        }
    }
}
