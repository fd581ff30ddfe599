/*
 * Derives product and documentation folders from a settable product bin path and the application's
 * base directory, detects the installed product build, reads its release, and loads or saves
 * DataContract settings files. ProductBinPath feeds the domain, xmd, prefix and release values, so
 * it must be set first. The release is read lazily into a static field, and the lookup repeats
 * while that field is null or empty. The settings methods close their file stream in a finally
 * block.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Linq;
using System.Runtime.Serialization;
using EntityDocumentation.Data;

namespace EntityDocumentation
{
    class Helper
    {
        #region [ Properties ]

        private static string _productBinPath;
        public static string ProductBinPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_productBinPath))
                {
                    // Drops one trailing backslash and stores the result: for "C:\prod\bin\" the
                    // index is 11, and 11 plus one equals the length 12, so the field becomes
                    // "C:\prod\bin"; a lone "\" at index 0 is kept.
                    int lastIndexOf = _productBinPath.LastIndexOf("\\");
                    if (lastIndexOf > 0 && lastIndexOf + 1 == _productBinPath.Length)
                    {
                        _productBinPath = _productBinPath.Substring(0, lastIndexOf);
                    }
                }
                return _productBinPath;
            }
            set { _productBinPath = value; }
        }

        public static bool IsProductPathValid
        {
            // Directory.Exists returns false for a null or empty path, so an unset bin path reads
            // as invalid.
            get { return Directory.Exists(ProductBinPath); }
        }

        public static string ProductXmdPath
        {
            get { return string.Format("{0}\\xmd", ProductDomainPath); }
        }

        public static string ProductDomainPath
        {
            // Cuts at the last "\bin", so "C:\prod\bin" gives "C:\prod"; a bin path without "\bin"
            // makes LastIndexOf return -1 and Substring throw.
            get { return ProductBinPath.Substring(0, ProductBinPath.LastIndexOf("\\bin")); }
        }

        public static string DocumentationDomainPath
        {
            // A base directory of "C:\doc\bin\Debug\" gives "C:\doc"; it must contain "\bin\".
            get { return AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.LastIndexOf("\\bin\\")); }
        }

        public static string DocumentationHtmlPath
        {
            get { return string.Format("{0}\\html\\", DocumentationDomainPath); }
        }

        public static string DocumentationXmdPath
        {
            get { return string.Format("{0}\\xmd\\", DocumentationDomainPath); }
        }

        public static string ProductPrefix
        {
            get
            {
                // The bin folder is probed for two marker assemblies in order; the first one found
                // decides the prefix, and if neither is found the result is an empty string, which
                // SetProductRelease ignores.
                if (File.Exists(string.Format("{0}\\Exact.Entity.ER.ESE.dll", ProductBinPath)))
                {
                    return "ESE";
                }
                else if (File.Exists(string.Format("{0}\\Exact.Entity.Service.EG.dll", ProductBinPath)))
                {
                    return "EG";
                }
                return string.Empty;
            }
        }

        private static string productRelease = string.Empty;
        public static void SetProductRelease()
        {
            string productIni = string.Empty;
            switch (ProductPrefix)
            {
                case "ESE":
                    // The ESE release sits in version.config under the domain folder, as the inner
                    // text of the first "release" child of a top-level element; the return below
                    // ends the search at that match.
                    productIni = string.Format("{0}\\version.config", ProductDomainPath);
                    if (File.Exists(productIni))
                    {
                        XmlDocument configuration = new XmlDocument();
                        configuration.Load(productIni);
                        foreach (var parentElement in configuration.ChildNodes)
                        {

                            // Document children also include non-element nodes such as the XML
                            // declaration, which are skipped.
                            if (parentElement is XmlElement)
                            {
                                XmlElement ele = (XmlElement)parentElement;
                                foreach (var element in ele.ChildNodes)
                                {
                                    XmlNode childEle = (XmlNode)element;
                                    switch (childEle.Name)
                                    {
                                        case "release":
                                            productRelease = childEle.InnerText;
                                            return;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case "EG":
                    productIni = string.Format("{0}\\baco.ini", ProductBinPath);
                    if (File.Exists(productIni))
                    {
                        // The EG release is the text after the first '=' on the first line
                        // starting with "CurrentBatch", so "CurrentBatch=412" gives "412"; with no
                        // such line the value stays null and the next ProductRelease read tries
                        // again.
                        productRelease = File.ReadLines(productIni).FirstOrDefault(line => line.StartsWith("CurrentBatch"));
                        if (productRelease != null)
                        {
                            productRelease = productRelease.Split('=')[1];
                        }
                    }
                    break;
            }
        }

        public static string ProductRelease
        {
            get
            {
                if (string.IsNullOrEmpty(productRelease)) { SetProductRelease(); }
                return productRelease;
            }
        }

        #endregion

        #region [ Public Methods ]

        public static DocumentHeader Header = new DocumentHeader();

        public static bool ReadSetting<T>(ref T config, string fileName) where T : new()
        {
            Type type = typeof(T);

            if (string.IsNullOrEmpty(fileName))
            {
                config = new T();
                return true;
            }

            FileStream fileStream = null;

            try
            {
                DataContractSerializer ds = new DataContractSerializer(type);
                // OpenOrCreate creates a missing file empty; reading it then throws, and the
                // general catch hands back a new T with true.
                fileStream = new FileStream(fileName, FileMode.OpenOrCreate);
                config = (T)ds.ReadObject(fileStream);
            }
            catch (UnauthorizedAccessException ex)
            {
                config = new T();
                // Only access denial returns false, after showing a message built from the error
                // text, the full path and the bare file name.
                string strError = string.Format("{0}{1}{1}The following could be the possible cause of the error{1}1) File could be in read only mode ({2}){1}2) File is not checked out from TFS ({3}){1}Application will be closed to avoid data damage.", ex.Message, Environment.NewLine, fileName, fileName.Substring(fileName.LastIndexOf("\\") + 1));
                MessageBox.Show(strError, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            catch (Exception)
            {
                // Any other read failure, including a malformed file, falls back to defaults
                // without notice.
                config = new T();
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Serializes config over an existing file; an empty file name does nothing.
        /// </summary>
        public static void WriteSetting<T>(T config, string fileName) where T : new()
        {
            Type type = typeof(T);

            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            FileStream fileStream = null;

            try
            {
                DataContractSerializer ds = new DataContractSerializer(type);
                // Truncate needs the file to exist, so a missing file throws
                // FileNotFoundException, which reaches the caller after the finally block runs.
                fileStream = new FileStream(fileName, FileMode.Truncate);
                ds.WriteObject(fileStream, config);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
        #endregion
    }
}
