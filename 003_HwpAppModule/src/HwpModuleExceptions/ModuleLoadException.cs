/*
 * Exception for a C++ module that fails to load, with the usual message, inner-exception and
 * serialization constructors.
 */
using System;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;

namespace HwpModuleExceptions {
[Serializable]
internal class ModuleLoadException :  Exception
{
    /// <summary>
    /// Message prefix for a second exception raised after the first load failure.
    /// </summary>
    public const String Nested =
	"A nested exception occurred after the primary exception " +
	"that caused the C++ module to fail to load.\n";

    protected ModuleLoadException(
	SerializationInfo info,
	StreamingContext context) : base(info, context) {}

    public ModuleLoadException(String message, Exception innerException)
	: base(message, innerException) {}

    public ModuleLoadException(String message) : base(message) {}
}

}
