/*
 * Session reader that extends domSessionReader26 by also resolving each tap file node's
 * option_file attribute. After the base reader builds an output file, the attribute is looked up
 * with m_session.FindOptFile; a null result from the base is returned untouched.
 */
using System.Xml;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Session
{
    public class domSessionReader27 : domSessionReader26
    {
        public domSessionReader27() { }

        public domSessionReader27(INotifierInteractive a_notifier) : base(a_notifier) { }

        public override domOutputFileBase ReadSingleTapFile(domCldataFile a_cldata, XmlNode a_node)
        {
            domOutputFileBase c = base.ReadSingleTapFile(a_cldata, a_node);
            if (c != null)
            {
                XmlElement e = a_node as XmlElement;
                c.OptionFile = m_session.FindOptFile(e.GetAttribute("option_file"));
            }
            return c;
        }
    }
}
