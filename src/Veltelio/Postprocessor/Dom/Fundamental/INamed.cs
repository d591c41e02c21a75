/*
 * Gives a DOM object a Name that callers can read and replace.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface INamed
    {
        string Name { get; set; }
    }
}
