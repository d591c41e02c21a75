namespace Veltelio.Postprocessor.Dom.Session
{
    /// <summary>
    /// How a session is saved: as a session file, or gathered with its files into a session folder.
    /// </summary>
    public enum eSessionType
    {
        FILE,
        FOLDER
    }
}
