/*
 * Control that exposes its value as an untyped object, both readable and writable.
 */
namespace GameFramework.debug.control
{
    public interface IValueCtrl
    {
        object Value { get; set; }
    }
}
