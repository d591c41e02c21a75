using System.Collections.Generic;
using System.IO;
using System.Xml;
using Veltelio.Postprocessor.Dom.Fundamental;

namespace Veltelio.Postprocessor.Dom.Optfile
{
    /// <summary>
    /// Option file a session processes its cldata files with. A main option file holds its satellites.
    /// </summary>
    public class domOptfile : IFileInfo, IFileList
    {
        #region Fields

        private readonly Dictionary<string, domOptfile> m_satellites = new Dictionary<string, domOptfile>();

        #endregion Fields

        internal domOptfile(string a_sId, string a_sName)
        {
            Id = a_sId;
            Name = a_sName;
        }

        #region Properties

        public string Id { get; private set; }

        public string Name { get; private set; }

        public FileInfo File { get; internal set; }

        /// <summary>
        /// Gets whether this is the "none" option file of a session that has none.
        /// </summary>
        public bool IsNone { get; internal set; }

        public bool IsSatellite { get; internal set; }

        public object Parent { get; set; }

        public INotifier NotificationManager { get; set; }

        public string FileCreatorVersion { get; set; }

        /// <summary>
        /// Gets the satellites of this main option file, by Id.
        /// </summary>
        public IDictionary<string, domOptfile> OptfileSatellites { get { return m_satellites; } }

        public eFileType FileType { get { return eFileType.OPTFILE; } }

        /// <summary>
        /// Gets the files of this option file: itself, its satellites live inside it.
        /// </summary>
        public IEnumerable<IFileInfo> Files { get { yield return this; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Makes this option file the active one: it takes the session's notifier.
        /// </summary>
        public void Activate(INotifier a_notifier)
        {
            NotificationManager = a_notifier;
        }

        /// <summary>
        /// Writes this option file with its satellites to a_path, which becomes its File.
        /// </summary>
        public void Save(string a_path)
        {
            XmlDocument lDocument = new XmlDocument();
            XmlElement lRoot = CreateElement(lDocument, "optfile");
            lRoot.SetAttribute("file_creator_version", FileCreatorVersion);
            foreach (domOptfile lSatellite in m_satellites.Values)
            {
                lRoot.AppendChild(lSatellite.CreateElement(lDocument, "satellite"));
            }
            lDocument.AppendChild(lRoot);
            lDocument.Save(a_path);
            File = new FileInfo(a_path);
        }

        private XmlElement CreateElement(XmlDocument a_document, string a_sName)
        {
            XmlElement lElement = a_document.CreateElement(a_sName);
            lElement.SetAttribute("id", Id);
            lElement.SetAttribute("name", Name);
            return lElement;
        }

        #endregion Methods
    }
}
