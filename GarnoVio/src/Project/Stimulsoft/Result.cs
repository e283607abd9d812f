using System;
using System.Runtime.Serialization;

namespace GarnoVio.Project.Stimulsoft
{
    /// <summary>
    /// Only members marked DataMember are serialized under a DataContract, using the lowercase
    /// names given, so renaming a property keeps the wire name stable.
    /// </summary>
    [DataContract]
    public class Result
    {
        public Result()
        {
        }

        /// <summary>
        /// Defaults to false when the payload omits it, so a missing flag reads as failure.
        /// </summary>
        [DataMember(Name = "success")]
        public Boolean Success { get; set; }

        [DataMember(Name = "notice")]
        public String Notice { get; set; }

        /// <summary>
        /// // array de cadena sovalor columns
        /// </summary>
        [DataMember(Name = "columns")]
        public String[] Columns { get; set; }

        /// <summary>
        /// // array de array de cadena son valor rows
        /// </summary>
        [DataMember(Name = "rows")]
        public String[][] Rows { get; set; }

        /// <summary>
        /// // array de cadena so valor types
        /// </summary>
        [DataMember(Name = "types")]
        public String[] Types { get; set; }
    }
}
