namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Receives notifications.
    /// </summary>
    public interface INotifier
    {
        void Notify(INotification a_notification);
    }
}
