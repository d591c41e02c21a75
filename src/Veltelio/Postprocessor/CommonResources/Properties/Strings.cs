namespace Veltelio.Postprocessor.CommonResources.Properties
{
    /// <summary>
    /// Messages shown to the user; {0} is a file path.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Formatted with the saved path and sent as a SESSION_SAVED notification after the session
        /// is written.
        /// </summary>
        public const string sSessionSaved = "Session saved to {0}.";

        /// <summary>
        /// Sent by domSession when a save is refused because the target file is read-only.
        /// </summary>
        public const string sFileReadOnly = "The file {0} is read-only.";
    }
}
