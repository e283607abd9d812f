/*
 * Provides one T-SQL transaction, as a static string, that replaces the contents of TA_SP_Formats
 * with five export format definitions. Each definition pairs a table name with a
 * semicolon-separated template of {FIELD} placeholders.
 */
using GarnoVio.SimplitPOS.Model;

namespace GarnoVio.SimplitPOS.Query
{
    public class InitFormat
    {
        /// <summary>
        /// Empty, since the script is static and needs no instance.
        /// </summary>
        public InitFormat()
        {
        }

        /// <summary>
        /// All existing rows are deleted before the five SELECTs, joined by UNION, are inserted, so
        /// running the script twice leaves the same five rows. The INSERT names no columns, so the
        /// nine values of each SELECT must match the table's column order; the aliases on the last
        /// column differ per row, but only position counts. The verbatim literal ends right after
        /// the last alias, and the appended text starts with a space, so COMMIT TRAN stays apart
        /// from POSSIMPLIT_TTRANSACTIONPOSTAMPS. The item log row format uses 15 for
        /// SizeMaxCharField and the others use 10.
        /// </summary>
        public static string TranCreate_TaSpFormats =>
            #region Script
            @"BEGIN TRAN 
              DELETE [dbo].[TA_SP_Formats]

                INSERT INTO [dbo].[TA_SP_Formats] 
                SELECT 
	            'POSSIMPLIT_TTRANSACTION' as [FormatName],
	            'TTRANSACTION' as [TableName],
	            10 as SizeMaxCharField,
	            1 EnLinea,
	            null Separador_min,
	            null Separador_mayusculas,
	            'ES' Idioma,
	            'DATE' FormatoFecha,
	            '{DATE};{CODTERMINAL};{CODTENDERTYPE};{DOCUMENTNUMBER};{CURRENCYCODE}[10];{POSCURRENCYCODE}[10];{TOTALAMOUNT}[13,3];{TOTALTAXES}[13,3];{TOTALDISCOUNTS}[13,3];{TOTALVALUE}[13,3]' POSSIMPLIT_TTRANSACTION

	            UNION 

	            SELECT 
	            'POSSIMPLIT_TTRANSACTIONITEM' as [FormatName],
	            'TTRANSACTIONITEM' as [TableName],
	            10 as SizeMaxCharField,
	            1 EnLinea,
	            null Separador_min,
	            null Separador_mayusculas,
	            'ES' Idioma,
	            'DATE' FormatoFecha,
	            '{DATE};{CODTERMINAL};{DOCUMENTNUMBER};{DOCUMENTITEM};{CODARTICULO};{CODMAINCATEGORY}[09];{CODITEM}[20];{DEPARTAMENTO}[12];{TOTALQUANTITY}[13];{TOTALPRICE}[13];{TOTALAMOUNT}[13,3];{TOTALTAXES}[13,3];{TOTALVALUE}[13,3];{TOTALDISCOUNTS}[13,3]'  POSSIMPLIT_TTRANSACTIONITEM


	            UNION 

	            SELECT 
	            'POSSIMPLIT_TTRANSACTIONITEMLOGROW' as [FormatName],
	            'TTRANSACTIONITEMLOGROW' as [TableName],
	            15 as SizeMaxCharField,
	            1 EnLinea,
	            null Separador_min,
	            null Separador_mayusculas,
	            'ES' Idioma,
	            'DATE' FormatoFecha,
	            '{DATE};{CODTERMINAL};{DOCUMENTNUMBER};{DOCUMENTITEM};{DATTIMROW};{CODARTICULO};{CODMAINCATEGORY}[09];{CODITEM}[20];{DEPARTAMENTO}[12];{TOTALQUANTITY}[13];{TOTALPRICE}[13];{TOTALAMOUNT}[13,3];{TOTALTAXES}[13,3];{TOTALVALUE}[13,3];{TOTALDISCOUNTS}[13,3]'    POSSIMPLIT_TTRANSACTIONITEMLOGROW

	            UNION 

	            SELECT 
	            'POSSIMPLIT_TTRANSACTIONITEMTAX' as FormatName,
	            'TTRANSACTIONITEMTAX' as [TableName],
	            10 as SizeMaxCharField,
	            1 EnLinea,
	            null Separador_min,
	            null Separador_mayusculas,
	            'ES' Idioma,
	            'DATE' FormatoFecha,
	            '{DATE};{CODTERMINAL};{DOCUMENTNUMBER};{DOCUMENTITEM};{CODTAX}[10];{TAXVALUE}[13,3];{TAXAMOUNT}[13,3];{TAXRATE}[13,3]'   POSSIMPLIT_TTRANSACTIONITEMTAX

	            UNION 

	            SELECT 
	            'POSSIMPLIT_TTRANSACTIONPOSTAMPS' as FormatName,
	            'TTRANSACTIONPOSTAMPS' as [TableName],
	            10 as SizeMaxCharField,
	            1 EnLinea,
	            null Separador_min,
	            null Separador_mayusculas,
	            'ES' Idioma,
	            'DATE' FormatoFecha,
	            '{DATE};{CODTERMINAL};{DOCUMENTNUMBER};{DOCUMENTITEM};{FISCALSERIALNUMBER};{POSTAMPTYPE};{POSTAMPURI}' POSSIMPLIT_TTRANSACTIONPOSTAMPS" + 
              " COMMIT TRAN";
            #endregion
    }
}
