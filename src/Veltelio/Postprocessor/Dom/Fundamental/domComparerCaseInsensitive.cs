using System.Collections.Generic;
using System.Globalization;

namespace Veltelio.Postprocessor.Dom.Fundamental
{
    /// <summary>
    /// Compares strings ignoring case, by the rules of a culture.
    /// </summary>
    public class domComparerCaseInsensitive : IComparer<string>
    {
        private readonly CultureInfo m_culture;

        public domComparerCaseInsensitive(CultureInfo a_culture)
        {
            m_culture = a_culture;
        }

        public int Compare(string a_x, string a_y)
        {
            return string.Compare(a_x, a_y, true, m_culture);
        }
    }
}
