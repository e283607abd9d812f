/*
 * Checks a user's credentials against a password kept scrambled across three result tables, and
 * builds an encrypted REST token. ValidateUser first runs a scalar lookup for the user, then loads
 * the three tables and unscrambles them with GetPasswordSaintDecrypt. GetPasswordSaintEncrypt does
 * the reverse placement through ReplaceAt, writing ten key characters into the same positions that
 * decrypt reads, and returns the three strings without storing them. After each query, the base
 * class's IsOK is read to see whether the call succeeded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

using Microsoft.AspNetCore.Mvc;
using System.Data.Sql;
using System.Data.SqlClient;

using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using System.Data;
using GarnoVio.PelvavexPOS.Model;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Project;

namespace GarnoVio.SimplitPOS.DAL
{
    public class LoginDAL : TBase_ExecScript_DAL
    {
        /// <summary>
        /// Realiza la consulta a la db y valida al usuario
        /// </summary>
        /// <param name="sKey">cadena de conexion single sing on</param>
        /// <param name="user">usuario</param>
        /// <param name="pass">contraseña</param>
        /// <returns></returns>
        public int ValidateUser(string sKey, string user, string pass)
        {
            try
            {
                string cnx = TFuncSP.GetCnx( sKey );
                // Single quotes are doubled because the name is pasted into SQL text, so O'Neil
                // becomes O''Neil.
                string safeUser = user?.Replace("'", "''");
                string sQuery = THelperApp.GetPasswordSaintData + "'" + safeUser + "'" ;

                object passwordSaint = Get_Scalar_SqlServer(cnx,  sQuery, true);

                // The second query runs only when the scalar call succeeded and returned a
                // non-null value; otherwise control falls through to return 0.
                if (base.IsOK)
                {
                    if (!THelperValidate.TIsNull(passwordSaint))
                    {

                        string sQuerySaint = THelperApp.GetUserData;
                        sQuerySaint = sQuerySaint.Replace("@sUsuario", safeUser);
                        DataSet dt = Get_DataSet_SqlServer(cnx,  sQuerySaint,  true, false);
                        // Each of the three tables must have at least one row, because row 0,
                        // column 1 is read without checks; an empty table throws, and the catch
                        // rethrows it.
                        string PassEncry1 = dt.Tables[0].Rows[0][1].ToString();
                        string PassEncry2 = dt.Tables[1].Rows[0][1].ToString();
                        string PassEncry3 = dt.Tables[2].Rows[0][1].ToString();

                        string password = GetPasswordSaintDecrypt(PassEncry1, PassEncry2, PassEncry3);

                        // TrimEnd drops the space padding that GetPasswordSaintEncrypt adds, and
                        // both sides are upper-cased so letter case does not matter.
                        if (password.TrimEnd().ToUpper() == pass.ToUpper())
                        {

                            return 1;

                        }
                        else
                        {
                            return 0;
                        }

                    }
                }

                return 0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Places the first ten characters of clave into fixed positions of the user's three stored
        /// strings, in the inverse of the read order used by GetPasswordSaintDecrypt, and returns
        /// the modified strings.
        /// </summary>
        public (string, string, string) GetPasswordSaintEncrypt(string sKey, string clave, string userId)
        {
            string cnx = TFuncSP.GetCnx(sKey);
            string sQuerySaint = THelperApp.GetUserData;
            sQuerySaint = sQuerySaint.Replace("@sUsuario", userId?.Replace("'", "''"));

            DataSet dt = Get_DataSet_SqlServer(cnx, sQuerySaint, true, false);

            string sPassword1 = dt.Tables[0].Rows[0][1].ToString();
            string sPassword2 = dt.Tables[1].Rows[0][1].ToString();
            string sPassword3 = dt.Tables[2].Rows[0][1].ToString();

            // Padding to 21 with spaces keeps clave[0] through clave[9] in range for short keys;
            // for "AB", positions 2 through 9 become spaces.
            clave = clave.PadRight(21);

            // Each string/position pair here mirrors the matching read in GetPasswordSaintDecrypt,
            // so decrypting the result gives back the first ten characters of the padded key.
            sPassword3 = ReplaceAt(sPassword3, 7, 1, clave[0].ToString()); 
            sPassword1 = ReplaceAt(sPassword1, 2, 1, clave[1].ToString());
            sPassword2 = ReplaceAt(sPassword2, 1, 1, clave[2].ToString());
            sPassword3 = ReplaceAt(sPassword3, 3, 1, clave[3].ToString());
            sPassword1 = ReplaceAt(sPassword1, 0, 1, clave[4].ToString());
            sPassword3 = ReplaceAt(sPassword3, 4, 1, clave[5].ToString());
            sPassword3 = ReplaceAt(sPassword3, 5, 1, clave[6].ToString());
            sPassword2 = ReplaceAt(sPassword2, 11, 1, clave[7].ToString());
            sPassword2 = ReplaceAt(sPassword2, 12, 1, clave[8].ToString());
            sPassword3 = ReplaceAt(sPassword3, 6, 1, clave[9].ToString());

            return (sPassword1, sPassword2, sPassword3);

        }

        /// <summary>
        /// Reads ten characters in a fixed order from the three strings. sData1 needs at least 3
        /// characters, sData2 at least 13 and sData3 at least 8; otherwise an
        /// IndexOutOfRangeException is rethrown.
        /// </summary>
        public string GetPasswordSaintDecrypt(string sData1, string sData2, string sData3)
        {
            string password = "";

            try
            {
                password += sData3[7].ToString();
                password += sData1[2].ToString();
                password += sData2[1].ToString();
                password += sData3[3].ToString();
                password += sData1[0].ToString();
                password += sData3[4].ToString();
                password += sData3[5].ToString();
                password += sData2[11].ToString();
                password += sData2[12].ToString();
                password += sData3[6].ToString();
            }
            catch (Exception)
            {
                throw;
            }



            return password;

        }

        /// <summary>
        /// Replaces length characters at index, clipped at the string end. ReplaceAt("abcdef", 2,
        /// 1, "X") gives "abXdef", and ReplaceAt("abc", 3, 1, "X") removes nothing and gives
        /// "abcX". An index past the end makes the removal count negative, and Remove throws.
        /// </summary>
        public static string ReplaceAt(string clave, int index, int length, string replace)
        {
            return clave.Remove(index, Math.Min(length, clave.Length - index)).Insert(index, replace);
        }

        /// <summary>
        /// Joins bd, license, the value TFuncSP.GetConexDBRest returns for bd, and officeId with
        /// hyphens, then encrypts the whole string.
        /// </summary>
        public string GetTokenRest(string bd, string license, string officeId)
        {
            return THelper_Encrypt_Compress.TEncrypt(bd + "-"
                                                    + license + "-"
                                                    + TFuncSP.GetConexDBRest(bd) + "-"
                                                    + officeId);
        }


    }
}
