/*
 * Defines the row type for the SQLite table FreeForm_Model, plus two plain value holders, all
 * nested inside TFreeForm_DTO, which holds no data itself. sqlite-net reads the attributes on
 * FreeForm_Model to build its columns and indexes. The other two classes are not mapped and only
 * carry values in memory.
 */
using System;
using SQLite;

namespace GarnoVio.Project.Model
{
    public class TFreeForm_DTO
    {
        public TFreeForm_DTO()
        {
        }

        /// <summary>
        /// The table name comes from this attribute, not from the class name, so renaming the class
        /// keeps the same table.
        /// </summary>
        [Table("FreeForm_Model")]
        public class FreeForm_Model
        {
            public FreeForm_Model()
            {

                // This overwrites the property initializer's value with a timestamp taken when the
                // constructor body runs. Both values use local time, not UTC.
                this.DateRecords = System.DateTime.Now;


            }


            [NotNull]
            [AutoIncrement, Column("Id"), PrimaryKey]
            public long Id { get; set; }

            [Column("DateRecords"), Indexed(Name = "Idx_TFreeForm_Model_DateRecords", Order = 1, Unique = false)]
            public DateTime DateRecords { get; set; } = System.DateTime.Now;

            /// <summary>
            /// The unique index makes inserting a second row with the same Code fail with a
            /// constraint error. SQLite still allows several rows whose Code is null.
            /// </summary>
            [Column("Code"), Indexed(Name = "Idx_TFreeForm_Model_Code", Order = 1, Unique = true)]
            public string Code { get; set; }

            [Column("Key")]
            public string Key { get; set; }

            [Column("Conection")]
            public string Conection { get; set; }

            [Column("FormatName")]
            public string FormatName { get; set; }

            [Column("Copy")]
            public string Copy { get; set; }

            [Column("TypeRep")]
            public string TypeRep { get; set; }

            [Column("FldNames")]
            public string FldNames { get; set; }

            [Column("FldValues")]
            public string FldValues { get; set; }

            [Column("Printers")]
            public string Printers { get; set; }

            [Column("Operators")]
            public string Operators { get; set; }

            [Column("Device")]
            public string Device { get; set; }

            [Column("CommandCheck")]
            public string CommandCheck { get; set; }

            [Column("Printing")]
            public int Printing { get; set; }
        }

        public class GarnoVio_FreeForm
        {
            public GarnoVio_FreeForm()
            {
            }


            /// <summary>
            /// Each new instance starts with this default until the setter changes it, and the
            /// setter accepts any int unchecked.
            /// </summary>
            int _delayTime = 60666;
            public int delayTime
            {
                get
                {
                    return _delayTime;
                }

                set
                {
                    _delayTime = value;
                }
            }

        }

        public class TResponseFreeForm
        {

            public TResponseFreeForm()
            {
            }
            /// <summary>
            /// All three backing fields stay null until their setters are called.
            /// </summary>
            string _commandId;
            string _tranPrintId;
            string _path;
            public string CommandId
            {
                get
                {
                    return _commandId;
                }

                set
                {
                    _commandId = value;
                }
            }
            public string TranPrintId
            {
                get
                {
                    return _tranPrintId;
                }

                set
                {
                    _tranPrintId = value;
                }
            }

            public string Path
            {
                get
                {
                    return _path;
                }

                set
                {
                    _path = value;
                }
            }
        }
    }
}
