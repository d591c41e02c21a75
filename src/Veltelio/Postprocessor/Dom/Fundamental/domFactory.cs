namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Base of the DOM factories: one instance for each factory type.
    /// </summary>
    public class domFactory<T> where T : class, new()
    {
        private static readonly T s_instance = new T();

        public static T Instance
        {
            get { return s_instance; }
        }
    }
}
