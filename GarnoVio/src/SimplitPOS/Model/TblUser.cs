/*
 * Maps one user row of a local SQLite table through sqlite-net attributes: the class names the
 * table and each property names its column, so property names must keep matching the stored
 * schema. Every column sits in a private backing field behind a plain getter and setter, with no
 * checks or conversions. The only logic is the constructor's default registration time.
 */
using SQLite;
using System;
using System.ComponentModel.DataAnnotations;
using GarnoVio.Project.Model;

namespace GarnoVio.SimplitPOS.Model
{
    [Table("TblUser")]
    public class TblUser
    {
        /// <summary>
        /// Backing fields hold values exactly as set; strings start as null until assigned, and
        /// _IdUserNot starts at zero.
        /// </summary>
        private string _CodUsua;
        private string _Password;
        private string _Descrip;
        private string _Email;
        private string _Movil;
        private int _IdUserNot;
        private string _Profile;
        private string _CodVend;
        private string _UsrDta1;
        private string _UsrDta2;
        private string _UsrDta3;
        private string _UsrDta4;
        private string _UsrDta5;
        private string _SData1;
        private string _SData2;
        private string _SData3;
        private string _SaintPolitics;
        private string _Seller;
        private string _Level; // Add level user in the system
        private DateTime _FechaReg;

        /// <summary>
        /// Stamps FechaReg with the local clock at creation, so a new user gets a registration time
        /// without a caller setting it; any later assignment, including one made when a stored row
        /// is loaded into the object, replaces this value.
        /// </summary>
        public TblUser()
        {
            this.FechaReg = DateTime.Now;
        }

        [Column("CodUsua")]
        public string CodUsua { get => _CodUsua; set => _CodUsua = value; }

        [Column("Password")]
        public string Password { get => _Password; set => _Password = value; }

        [Column("Descrip")]
        public string Descrip { get => _Descrip; set => _Descrip = value; }

        [Column("Email")]
        public string Email { get => _Email; set => _Email = value; }

        [Column("Movil")]
        public string Movil { get => _Movil; set => _Movil = value; }

        [Column("IdUserNot")]
        public int IdUserNot { get => _IdUserNot; set => _IdUserNot = value; }

        [Column("Profile")]
        public string Profile { get => _Profile; set => _Profile = value; }

        [Column("CodVend")]
        public string CodVend { get => _CodVend; set => _CodVend = value; }

        [Column("UsrDta1")]
        public string UsrDta1 { get => _UsrDta1; set => _UsrDta1 = value; }

        [Column("UsrDta2")]
        public string UsrDta2 { get => _UsrDta2; set => _UsrDta2 = value; }

        [Column("UsrDta3")]
        public string UsrDta3 { get => _UsrDta3; set => _UsrDta3 = value; }

        [Column("UsrDta4")]
        public string UsrDta4 { get => _UsrDta4; set => _UsrDta4 = value; }

        [Column("UsrDta5")]
        public string UsrDta5 { get => _UsrDta5; set => _UsrDta5 = value; }

        [Column("SData1")]
        public string SData1 { get => _SData1; set => _SData1 = value; }

        [Column("SData2")]
        public string SData2 { get => _SData2; set => _SData2 = value; }

        [Column("SData3")]
        public string SData3 { get => _SData3; set => _SData3 = value; }

        [Column("SaintPolitics")]
        public string SaintPolitics { get => _SaintPolitics; set => _SaintPolitics = value; }

        [Column("Seller")]
        public string Seller { get => _Seller; set => _Seller = value; }

        [Column("Level")]
        public string Level { get => _Level; set => _Level = value; }

        /// <summary>
        /// Because the constructor uses DateTime.Now, the default value is local time, not UTC.
        /// </summary>
        [Column("FechaReg")]
        public DateTime FechaReg { get => _FechaReg; set => _FechaReg = value; }

        ~TblUser()
        {
        }
    }
}
