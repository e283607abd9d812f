/*
 * Builds SQL Server statement text for a table whose rows hold an Algoritmo value, an encrypted
 * MAC and an insert time: a CREATE TABLE script, two INSERT forms and a SELECT that lists matching
 * rows newest first. The table name is placed into each statement by concatenation or placeholder
 * replacement. The INSERT forms store the id after THelperConvert.TToAlgoritNumber, while the
 * lookup compares Algoritmo with the id as passed, with single quotes doubled.
 */
using System;
using GarnoVio.Package;

namespace GarnoVio.SimplitPOS
{
    public static class TEncrpytQuery
    {
        public static string GenEncrypTable_SqlServer(string tablename)
        {
            string sql = @"CREATE TABLE [@@TABLENAME](
	                    [EntryID] [int] IDENTITY(1,1) NOT NULL,
	                    [Algoritmo] [varchar](66) NULL,
	                    [MAC] [varchar](500) NULL,
	                    [Date_Insert] [datetime] NULL,
                     CONSTRAINT [PK_@@TABLENAME] PRIMARY KEY CLUSTERED 
                    (
	                    [EntryID] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    ) ON [PRIMARY];";
            // Both placeholders are replaced, so tablename "Keys" gives table [Keys] with
            // constraint [PK_Keys].
            sql = sql.Replace("@@TABLENAME", tablename);
            return sql;
        }

        public static string InsertEncrypt_SqlServer(string tablename, string id, string key)
        {
            string sql = "INSERT INTO " + tablename + "(Algoritmo, MAC, Date_Insert) VALUES('";
            sql += THelperConvert.TToAlgoritNumber(id) + "', '";
            // Date_Insert is filled by the server clock through GETDATE(), not by the caller.
            sql += THelper_Encrypt_Compress.TEncrypt(key) + "', GETDATE())";
            return sql;
        }

        public static string InsertEncrypt_SqlServer(string tablename, string id, params object[] obj)
        {
            string sql = "INSERT INTO " + tablename + "(Algoritmo, MAC, Date_Insert) VALUES('";
            sql += THelperConvert.TToAlgoritNumber(id) + "', '";
            sql += GetKey(obj) + "', GETDATE())";
            return sql;
        }

        public static string GetKey(params object[] sArg)
        {
            string sKey = "";
            foreach (object s in sArg)
            {
                // Each argument is followed by an underscore, so ("A", 5) encrypts "A_5_" and an
                // empty array encrypts "". A null element throws here.
                sKey += s.ToString() + "_";
            }
            return THelper_Encrypt_Compress.TEncrypt(sKey);
        }

        public static string GetKeyTable_SqlServer(string tablename, string id)
        {
            // EntryID is an identity column, so descending order puts the most recent insert
            // first.
            string sql = @"SELECT Algoritmo, MAC FROM @@TABLENAME WITH (NOLOCK) WHERE Algoritmo = '@@ID' ORDER BY EntryID DESC";
            sql = sql.Replace("@@TABLENAME", tablename);
            // A null id makes Replace remove the placeholder, which leaves the comparison as
            // Algoritmo = ''.
            sql = sql.Replace("@@ID", id?.Replace("'", "''"));
            return sql;
        }
    }
}
