/*
 * Describes permission data: PutPermissonSp wraps a list of LPutPermissonSp items, and
 * TblPermission maps a SQLite table row holding a permission string with its registration time.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace GarnoVio.SimplitPOS.Model
{
    public class PutPermissonSp
    {
        public PutPermissonSp()
        {

        }

        public List<LPutPermissonSp> data { set; get; }

    }

    [Table("TblPermission")]
    public class TblPermission  
    {
        public TblPermission()
        {
            // Defaults to the local time at construction, unless it is assigned afterwards.
            FechaReg = DateTime.Now;
        }

        [Column("PermissionSP")]
        public string PermissionSP { set; get; }

        public DateTime FechaReg { get; set; }

        ~TblPermission()
        {
        }
    }
}
