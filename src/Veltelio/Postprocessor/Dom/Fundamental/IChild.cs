/*
 * Element whose parent can be read and set as an untyped object.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface IChild
    {
        object Parent { get; set; }
    }
}
