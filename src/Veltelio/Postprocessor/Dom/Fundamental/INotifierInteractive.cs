namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Notifier of a caller that can interact with the user.
    /// </summary>
    public interface INotifierInteractive : INotifier
    {
    }
}
