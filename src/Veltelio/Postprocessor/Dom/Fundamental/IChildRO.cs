/*
 * Marker interface with no members to implement.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface IChildRO
    {
    }
}
