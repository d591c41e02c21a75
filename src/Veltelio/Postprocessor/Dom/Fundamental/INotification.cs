namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// A message sent to a notifier.
    /// </summary>
    public interface INotification
    {
        eContext Context { get; }

        eAction Action { get; }

        object[] Arguments { get; }
    }
}
