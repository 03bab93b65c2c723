using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Common.Properties;

namespace Common
{
    /// <summary>
    /// Inherits XmlDocument and provides several helper functions
    /// </summary>
    public class Xml : XmlDocument
    {
        /// <summary>
        /// Keeping XmlResolver null stops the parser from loading external entities or DTDs.
        /// </summary>
        public Xml()
        {
            // Do not resolve external entities
            XmlResolver = null;
        }

        /// <summary>
        /// Retries opening the file, because another process may hold it; returns null after all
        /// retries fail.
        /// </summary>
        private FileStream GetStream(string filename, FileMode filemode)
        {
            FileStream stream = null;

            // Cycle through and try a few times before giving up
            for(int i = 0; i < Settings.Default.Global_Xml_LockRetries; i++)
            {
                try
                {
                    // Attempt to 'lock' access
                    stream = new FileStream(filename, filemode);
                }
                catch
                {
                    // Try again after a certain amount of time
                    Thread.Sleep(Settings.Default.Global_Xml_LockWaitTime);
                    continue;
                }

                // Leaves the loop as soon as the file opens.
                break;
            }

            return stream;
        }

        /// <summary>
        ///  Load xml with local filename
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public new bool Load(string filename)
        {
            // Test if the file exists
            if (!File.Exists(filename))
                return false;

            // Lock access
            using(FileStream stream = GetStream(filename, FileMode.Open))
            {
                // Check for success
                if (stream == null) 
                    return false;

                // Malformed XML returns false instead of throwing.
                try
                {
                    // Attempt to load the xml
                    base.Load(stream);
                }
                catch
                {
                    // Fail if xml does not load correctly
                    return false;
                }
                finally
                {
                    // Un-lock access
                    stream.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Load xml with abstract stream
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public new bool Load(Stream stream)
        {
            // Error check
            if (stream == null || !stream.CanRead) 
                return false;

            // Load
            try
            {
                // The stream is read from its current position and left open for the caller.
                base.Load(stream);
            }
            catch
            {
                // Fail if xml does not load correctly
                return false;
            }

            return true;
        }

        /// <summary>
        /// Save xml to local file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public new bool Save(string filename)
        {
            // Lock access
            using(FileStream stream = GetStream(filename, FileMode.Create))
            {
                // Check for success
                if (stream == null) 
                    return false;

                try
                {
                    // Save to local filesystem
                    base.Save(stream);
                }
                catch
                {
                    // Fail on error
                    return false;
                }
                finally
                {
                    // Unlock access
                    stream.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Save xml to abstract stream
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public new bool Save(Stream stream)
        {
            // Error check
            if (stream == null || !stream.CanWrite)
                return false;

            // Save
            try
            {
                base.Save(stream);
            }
            catch
            {
                // Fail if xml cannot save
                return false;
            }

            return true;
        }

        /// <summary>
        /// Add element to the parent node
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public XmlElement AddElement(XmlNode parent, string name, string value)
        {
            XmlElement c = this.CreateElement(name);
            // Shown with a resource message naming the element and value.
            if (c == null) throw new Exception(String.Format(Common.Resources.Errors.Xml_AddElementFail, name, value));
            // Null or empty values leave the element without text.
            if (!String.IsNullOrEmpty(value))
            {
                c.InnerText = value;
            }
            parent.AppendChild(c);

            return c;
        }

        /// <summary>
        /// Save xml header with version and cultural info.
        /// The element tag will be the same as the entry assembly.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public XmlElement SaveHeader(int version, CultureInfo culture)
        {
            // Uses the entry assembly's name as the root tag; the entry assembly can be null when
            // called from unmanaged code.
            String name = Assembly.GetEntryAssembly().GetName().Name;
            return SaveHeader(name, version, culture);
        }

        /// <summary>
        /// Save xml header with version and cultural info
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="version"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public XmlElement SaveHeader(string tag, int version, CultureInfo culture)
        {
            // Appending to the document itself makes this the root element, so it works only on an
            // empty document.
            XmlElement e = AddElement(this, tag, null);

            // NOTE: these properties are case sensitive
            e.SetAttribute("version", version.ToString());
            e.SetAttribute("culture", culture.Name);

            return e;
        }

        /// <summary>
        /// Open up the file saveHeader recorded
        /// </summary>
        /// <param name="version"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public XmlElement LoadHeader(out int version, out CultureInfo culture)
        {
            // Defaults are returned when the attributes are missing: version -1 and the invariant
            // culture.
            version =-1;
            culture = CultureInfo.InvariantCulture;

            if (DocumentElement == null)
                return null;

            string strVersion = null;
            string strCulture = null;

            // Find relevant attributes
            foreach (XmlAttribute att in DocumentElement.Attributes)
            {
                // NOTE: these properties are case sensitive
                if (att.Name.Equals("culture"))
                    strCulture = att.Value;
                else if (att.Name.Equals("version"))
                    strVersion = att.Value;
            }

            // Check for validity
            try
            {
                if(!String.IsNullOrEmpty(strCulture))
                    culture = new CultureInfo(strCulture);
                if (!String.IsNullOrEmpty(strVersion))
                    version = Int32.Parse(strVersion, culture);
            }
            catch
            {
                // An unknown culture or a bad version returns null, and the out values keep
                // whatever was set before the error.
                return null;
            }

            return DocumentElement;
        }

        /// <summary>
        /// Is this node a leaf?
        /// </summary>
        /// <param name="node">Node to test</param>
        /// <returns>True or False</returns>
        public static bool IsLeaf(XmlNode node)
        {
            // Test null children
            if (!node.HasChildNodes) return true;

            // Test empty children
            if (node.ChildNodes.Count == 1 && node.FirstChild.InnerXml == "") return true;
            return false;
        }
    }
}
