/*
 * Defines a SQLite row for a fingerprint template linked to a client code, with its size, enroll
 * quality and record time. It also defines a plain result holder for sync calls, whose error code
 * starts at ErrorPr.ErrorConnecSinc.
 */
using System;
using SQLite;
using BraneNix;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblFingerPrint")]
    public class TblFingerPrint
    {
        [Column("Id")]
        public int id { get; set; }
        [Column("CodClie")]
        public string CodClie { get; set; }
        [Column("Template")]
        public string Template { get; set; }
        [Column("TemplateSize")]
        public int TemplateSize { get; set; }
        [Column("EnrollQuality")]
        public int EnrollQuality { get; set; }
        [Column("DateRecords")]
        public DateTime DateRecords { get; set; }
    }
    public class ConnectionSyncModel
    {
        /// <summary>
        /// Starts at the connection-sync error code, so a result that is never filled in still
        /// carries that code.
        /// </summary>
        public int error { get; set; } = ErrorPr.ErrorConnecSinc;
        public string message { get; set; } = "";
        /// <summary>
        /// Untyped payload; callers must cast it to the type they expect.
        /// </summary>
        public object obj { get; set; }
    }
}
