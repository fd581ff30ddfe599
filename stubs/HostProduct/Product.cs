// Stands in for the host product: reads the product's own files for the other stand-in classes.
using System.IO;
using System.Xml.Serialization;

namespace HostProduct
{
    internal static class Product
    {
        /// <summary>
        /// The product folder is the parent of the bin folder this assembly was loaded from.
        /// </summary>
        public static string Folder
        {
            get { return Path.GetDirectoryName(Path.GetDirectoryName(typeof(Product).Assembly.Location)); }
        }

        /// <summary>
        /// Reads one XML file below the product folder; a missing file throws.
        /// </summary>
        public static T Read<T>(params string[] path)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(Folder, Path.Combine(path))))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
