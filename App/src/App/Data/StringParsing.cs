/*
 * Turns strings into numbers, booleans and a 64-bit hash, and moves rows between DataTable or
 * DataSet and typed objects by handing them to JsonExtensions. The static constructor fills a
 * lookup table from PayloadReader before any member runs, and HashToLong needs that table to turn
 * each hex character of an MD5 digest into a number. The number parsers share one pattern: blank
 * input returns a fixed default, and other input goes through TryParse, so text that fails to
 * parse yields zero. Loop bounds, steps, flags and defaults are read from PayloadReader at each
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace App.Data
{
    internal static class StringParsing
    {
        /// <summary>
        /// Indexed by a character's code, and HashToLong reads one entry for each character of the
        /// hex digest.
        /// </summary>
        private static readonly sbyte[] Char_To_Decimal_Lookup_Lower;

        static StringParsing()
        {
            // The table's length is read at one offset and its contents are read at the next, so
            // its size comes from stored data.
            sbyte[] LookupBuffer = new sbyte[PayloadReader.ReadInt(4184)];
            PayloadReader.ReadBlock(LookupBuffer, 4188);

            Char_To_Decimal_Lookup_Lower = LookupBuffer;
        }


        /// <summary>
        /// Input is encoded as ASCII first, so Encoding.ASCII turns any non-ASCII character into
        /// '?' before hashing, and different strings can then give the same digest.
        /// </summary>
        private static string _getMd5Hash(string input)
        {
            System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();

            byte[] data = Encoding.ASCII.GetBytes(input);
            byte[] hashData = md5Hash.ComputeHash(data);
            StringBuilder sBuilder = new StringBuilder();
            for (int i = PayloadReader.ReadInt(4048); i < hashData.Length; i += PayloadReader.ReadInt(4052))
            {
                // The "x2" format writes each digest byte as two lowercase hex digits, and this is
                // the form the lookup table is indexed by.
                sBuilder.Append(hashData[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        /// <summary>
        /// Converts the digest string by positional accumulation: it starts from one character's
        /// table value, then repeatedly multiplies by a factor and adds the next character's value.
        /// Long arithmetic is unchecked by default, so a large total wraps around instead of
        /// throwing.
        /// </summary>
        public static long HashToLong(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace()) ResultFactory.CreateArgumentNullException("Empty Input To Caculate the::Helpper::Long()");

            string hex = _getMd5Hash(input);
            

            long val = Char_To_Decimal_Lookup_Lower[(byte)hex[PayloadReader.ReadInt(4056)]];

            int i = PayloadReader.ReadInt(4060);
            while (i < hex.Length)
            {
                val *= PayloadReader.ReadInt(4064);
                val += Char_To_Decimal_Lookup_Lower[(byte)hex[i]];
                i += PayloadReader.ReadInt(4068);
            }
        
            return val;
        }

        /// <summary>
        /// Returns the same decimal text for the same input, because it only formats the long from
        /// HashToLong.
        /// </summary>
        public static string HashToString(this string input)
        {
            return input.HashToLong().ToString();
        }

        /// <summary>
        /// Text that is not a number or is too large for a short, such as "40000", makes TryParse
        /// set the out value to 0, so 0 is returned.
        /// </summary>
        public static short ToShort(this string input)
        {
            
            if (input.IsNullOrEmptyOrWhiteSpace()) return (short)PayloadReader.ReadInt(4072);
          
            short initNumber = 0;
            short.TryParse(input, out initNumber);
            return initNumber;
        }

        public static int ToInt(this string input)
        {
          
            if (input.IsNullOrEmptyOrWhiteSpace())   return PayloadReader.ReadInt(4076);
            
            int initNumber = 0;
            int.TryParse(input, out initNumber);
            return initNumber;
        }

        public static long ToLong(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace()) return PayloadReader.ReadInt(4080);
            

            long initNumber = 0;
            long.TryParse(input, out initNumber);
            return initNumber;
        }

        /// <summary>
        /// Unlike its sibling parsers, this one returns a literal 0 for blank input.
        /// </summary>
        public static decimal ToDecimal(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace()) return 0;

            decimal initNumber = 0;
            decimal.TryParse(input, out initNumber);
            return initNumber;
        }

        public static double ToDouble(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace()) return PayloadReader.ReadDouble(4084);

            double initNumber = 0;
            // TryParse uses the current culture, so whether "1,5" parses as one and a half depends
            // on the machine's settings.
            double.TryParse(input, out initNumber);
            return initNumber;
        }

        public static float ToFloat(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace()) return PayloadReader.ReadFloat(4092);

            float initNumber = 0;
            float.TryParse(input, out initNumber);
            return initNumber;
        }
        
        public static bool ToBoolean(this string input)
        {
            if (input.IsNullOrEmptyOrWhiteSpace())
                throw new ApplicationException("Can Not Convert Empty String To Boolean");
         
            // Lower-casing and trimming make " Yes " match "yes" and return true. Text outside the
            // listed words throws ArgumentException.
            var inputToLower = input.ToLower().Trim();
            switch (inputToLower)
            {
                case "true":
                    return true;
                case "false":
                    return false;
                case "t":
                    return true;
                case "f":
                    return false;
                case "yes":
                    return true;
                case "no":
                    return false;
                case "y":
                    return true;
                case "n":
                    return false;
                case "on":
                    return true;
                case "off":
                    return false;
                default:
                    throw new ArgumentException("Can Not Convert a nonbooleanstring to boolean");
            }
        }


      #region Data
        /// <summary>
        /// A table that fails the emptiness check gives back null, and any other table is converted
        /// by JsonExtensions.FromJson using a flag set from a non-zero PayloadReader value.
        /// </summary>
        public static T ToEntity<T>(this DataTable dt) where T : class 
        {
            if (!dt.IsNullOrEmpty())
                return JsonExtensions.FromJson<T>(dt, PayloadReader.ReadInt(4172) != 0);
            else
                return default(T);
        }

        /// <summary>
        /// The table index defaults to the first table, and an index past the end makes the Tables
        /// indexer throw before the emptiness check runs.
        /// </summary>
        public static T ToEntity<T>(this DataSet ds, short table = 0) where T : class 
        {
            if (!ds.Tables[table].IsNullOrEmpty())
                return JsonExtensions.FromJson<T>(ds.Tables[table], PayloadReader.ReadInt(4176) != 0);
            else
                return default(T);
        }

        /// <summary>
        /// Empty input gives back null rather than an empty list, so callers must check for null.
        /// </summary>
        public static List<T> ToEntityList<T>(this DataTable dt) where T : class 
        {
            if  (!dt.IsNullOrEmpty())
               return JsonExtensions.ListFromJson<T>(dt);
            else
                return null;
        }

        public static List<T> ToEntityList<T>(this DataSet ds, short table = 0) where T : class 
        {
            if (!ds.Tables[table].IsNullOrEmpty())
               return JsonExtensions.ListFromJson<T>(ds.Tables[table]);
            else
                return null;
        }


        public static DataTable ToDataTable<T>(this IEnumerable<T> ts) where T : class 
        {
            // An empty or missing sequence gives back null instead of an empty DataTable.
            if (!ts.IsNullOrEmptyOrWhiteSpace())
             return JsonExtensions.FromJson<DataTable>(ts, PayloadReader.ReadInt(4180) != 0); 
            else
              return null;
        }

        #endregion
    }
}
