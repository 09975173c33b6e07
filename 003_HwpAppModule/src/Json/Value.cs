/*
 * Treats a 24-byte native JSON value as opaque and exposes native assignment and release through
 * static pointer methods.
 */
using System.Windows;
using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace Json {
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct Value {
    public static unsafe void CopyFrom(Value * target, Value * source) {
        Module1.AssignJsonValue(target, source);
    }
    
    public static unsafe void Destroy(Value * value) {
        Module1.ReleaseJsonValue(value);
    }
}
}
