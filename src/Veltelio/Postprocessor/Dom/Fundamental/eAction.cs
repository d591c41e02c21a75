/*
 * Actions a notification can report, each paired with an eContext.
 */
namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// What a notification tells.
    /// </summary>
    public enum eAction
    {
        /// <summary>
        /// NONE is what an unset eAction holds.
        /// </summary>
        NONE,
        CHANGED,
        OBJECT_CHANGED,
        OPTFILE_CHANGED,
        OUTPUT_FORMAT_CHANGED,
        NEED_REPROCESS_CHANGED,
        REPLACED,
        MORPH,
        EVENT1,
        STARTING,
        COMPARE,
        SESSION_SAVED
    }
}
