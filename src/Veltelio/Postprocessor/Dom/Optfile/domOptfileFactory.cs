using System.IO;
using System.Xml;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Optfile
{
    public class domOptfileFactory : domFactory<domOptfileFactory>
    {
        /// <summary>
        /// Creates the "none" option file of a new session: no file stands behind it.
        /// </summary>
        public domOptfile CreateOptfile()
        {
            return new domOptfile("none", "none") { IsNone = true };
        }

        /// <summary>
        /// Reads an option file that domOptfile.Save wrote, with its satellites.
        /// </summary>
        public domOptfile CreateOptfile(string a_path)
        {
            XmlDocument lDocument = new XmlDocument();
            lDocument.Load(a_path);
            XmlElement lRoot = lDocument.DocumentElement;
            domOptfile lOptfile = new domOptfile(lRoot.GetAttribute("id"), lRoot.GetAttribute("name"));
            lOptfile.File = new FileInfo(a_path);
            lOptfile.FileCreatorVersion = lRoot.GetAttribute("file_creator_version");
            foreach (XmlElement lNode in lRoot.SelectNodes("satellite"))
            {
                domOptfile lSatellite = new domOptfile(lNode.GetAttribute("id"), lNode.GetAttribute("name"));
                lSatellite.IsSatellite = true;
                lSatellite.Parent = lOptfile;
                lOptfile.OptfileSatellites.Add(lSatellite.Id, lSatellite);
            }
            return lOptfile;
        }
    }
}
