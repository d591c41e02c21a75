namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Marks a child whose content is not edited through its parent.
    /// </summary>
    public interface IChildRO
    {
    }
}
