/*
 * Object with a string Id, used as key by domCloner.CloneMapList.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public interface IIdentified
    {
        string Id { get; }
    }
}
