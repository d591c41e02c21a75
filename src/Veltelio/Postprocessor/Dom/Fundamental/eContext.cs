namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Part of the DOM a notification comes from.
    /// </summary>
    public enum eContext
    {
        SESSION,
        PROCESSING,
        CLDATA_FILE,
        CLDATA_FOLDER,
        OUTPUT_FILE_NORMAL
    }
}
