namespace Veltelio.Postprocessor.Dom.Fundamental
{
    public static class domApplicationVersion
    {
        /// <summary>
        /// Version of this library, written to the files it creates.
        /// </summary>
        public static string Version
        {
            get { return typeof(domApplicationVersion).Assembly.GetName().Version.ToString(); }
        }
    }
}
