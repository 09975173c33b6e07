/*
 * Namespace of helpers the windows share. They are SmartInput.Utility and SmartInput.UITools, so
 * the namespace holds no type of its own.
 */
namespace SmartInput.Common
{
}
