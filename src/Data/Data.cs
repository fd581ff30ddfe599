/*
 * Serializable data contracts: a Product keeps a LastPath string plus a list of FilePath entries,
 * each wrapping one Path string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EntityDocumentation.Data
{
    [DataContract]
    public class FilePath
    {
        [DataMember]
        public string Path { get; set;}
    }

    [DataContract]
    public class Product
    {
        [DataMember]
        public string LastPath { get; set; }

        [DataMember]
        public List<FilePath> Path { get; set; }
    }
}
