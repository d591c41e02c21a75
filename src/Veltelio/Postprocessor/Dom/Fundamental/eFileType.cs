namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Kind of file a DOM object stands for.
    /// </summary>
    public enum eFileType
    {
        SESSION,
        OPTFILE,
        CLDATA_FILE,
        CLDATA_FOLDER,
        OUTPUT_FILE_NORMAL,
        OUTPUT_FILE_DEBUG
    }
}
