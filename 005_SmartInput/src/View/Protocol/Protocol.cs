/*
 * Namespace of the main window's link to the phone. The message handling itself is
 * SmartInput.View.BluetoothControl, and the message numbers are in SmartInput.Consts, so the
 * namespace holds no type of its own.
 */
namespace SmartInput.View.Protocol
{
}
