using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.SalesModel;

namespace GarnoVio.SimplitPOS.Controllers
{
    // The pieces of the SAINT sale script that PostSalesV2 (SalesSAINTDAL.PostSalesV2) adds after the header,
    // and the back-office updates it runs after the sale. The script pieces use the variables the
    // header declares (@NumeroD, @TipoFac, @CodSucu); the updates take their values as parameters.
    public partial class SalesSAINTDAL : TBaseProyectDAL
    {
        /// <summary>
        /// Declares @CorrelAnterior: the number of the branch's previous document of the sale's type
        /// ("" for the first one), which GetInsertTaSpFon records.
        /// </summary>
        private (int error, string message, string query) GetCorrelAnterior(string sKey, Sales oDto)
        {
            const string sQuery = @"
DECLARE @CorrelAnterior VARCHAR(20) = ISNULL((SELECT TOP 1 NumeroD FROM SAFACT WHERE TipoFac = @TipoFac AND CodSucu = @CodSucu AND NumeroD <> @NumeroD ORDER BY FechaE DESC), '');
";
            return (DefaultSucces, "", sQuery);
        }

        /// <summary>
        /// Records the sale with the previous document number in the POS table TaspFon (created when
        /// missing), for the document types that keep it (F, H, L, I, R, N).
        /// </summary>
        private (int error, string message, string query) GetInsertTaSpFon(string sKey, Sales oDto)
        {
            const string sQuery = @"
IF OBJECT_ID('dbo.TaspFon') IS NULL
    CREATE TABLE dbo.TaspFon (CodSucu VARCHAR(5) NOT NULL, TipoFac VARCHAR(1) NOT NULL, NumeroD VARCHAR(20) NOT NULL, NumeroAnt VARCHAR(20) NULL, FechaE DATETIME DEFAULT GETDATE());
INSERT INTO dbo.TaspFon (CodSucu, TipoFac, NumeroD, NumeroAnt) VALUES (@CodSucu, @TipoFac, @NumeroD, @CorrelAnterior);
";
            return (DefaultSucces, "", sQuery);
        }

        /// <summary>
        /// The deductions (retenT) of the sale's payments as withheld taxes of the sale (SATAXVTA with
        /// EsReten 1, SalesQuery.TranTaxVta): the payment's tax code, the deduction as amount and tax,
        /// the payment as taxable base. Payments without a deduction add nothing.
        /// </summary>
        private (int error, string message, string query) InsertDeduc(string sKey, Sales oDto)
        {
            var sb = new StringBuilder();
            try
            {
                foreach (DetItPag oPay in oDto.detItPag)
                {
                    if (oPay.retenT == 0)
                        continue;
                    sb.Append(SalesQuery.TranTaxVta
                        .Replace("{taxsId}", TStringQuery(oPay.codTaxs ?? ""))
                        .Replace("{amount}", oPay.retenT.ToString(CultureInfo.InvariantCulture))
                        .Replace("{taxable}", oPay.amount.ToString(CultureInfo.InvariantCulture))
                        .Replace("{taxAmount}", oPay.retenT.ToString(CultureInfo.InvariantCulture))
                        .Replace("{isRet}", "1"));
                }
            }
            catch (Exception ex)
            {
                return ((int)System.Net.HttpStatusCode.InternalServerError, "An error occurred while creating the deductions query: " + ex.Message, "");
            }
            return (DefaultSucces, "", sb.ToString());
        }

        /// <summary>
        /// The sale script ready to run: the section markers of SalesQuery.TranBilling that no case
        /// filled (a line holding only [NAME], such as [SalesTypE] for a country correlative without a
        /// rule) are taken out, so they do not reach the server as text.
        /// </summary>
        private static string validateConceptUtility(string sQuery)
        {
            return Regex.Replace(sQuery ?? "", @"^[ \t]*\[[A-Za-z0-9_]+\][ \t]*\r?$", "", RegexOptions.Multiline);
        }

        /// <summary>
        /// Applies the sale numeroD to the client's receivables it pays (cxcDocs), as
        /// SalesQuery.DiscountSaldoCxc_Gen applies a receipt: a payment row of the document and its
        /// balance lowered by the amount. Values go as parameters; an error leaves the DAL status set.
        /// </summary>
        private void InsertCxCDoc(string sKey, Sales oDto, string numeroD)
        {
            const string sQuery = @"
INSERT INTO SAACXC (CodClie, NumeroD, TipoCxc, Monto, Saldo, FechaE, CodUsua, CodOper, Document, Pais, EsUnPago)
VALUES (@CodClie, @DocumentId, '41', @Monto, 0, GETDATE(), @CodUsua, @CodOper, @NumeroD, @Pais, 1);
UPDATE SAACXC SET Saldo = Saldo - @Monto WHERE CodClie = @CodClie AND NumeroD = @DocumentId AND TipoCxc <> '41';
";
            string sCnx = TFuncSP.GetCnx(sKey);
            foreach (var oDoc in oDto.cxcDocs)
            {
                Get_Table_SqlServer(sCnx, sQuery, new Dictionary<string, object>
                {
                    { "@CodClie", oDto.clientId ?? "" },
                    { "@DocumentId", oDoc.documentId ?? "" },
                    { "@Monto", oDoc.amount },
                    { "@CodUsua", oDto.userId ?? "" },
                    { "@CodOper", oDto.operationId ?? "" },
                    { "@NumeroD", numeroD ?? "" },
                    { "@Pais", oDto.nomenCountry ?? "" }
                });
            }
        }

        /// <summary>
        /// Deletes the client's waiting document sRefere (type G, FunctionsHhelper.ClientOrderAnnul)
        /// that the sale was made from, lines and header, with the values as parameters. An empty
        /// reference deletes nothing.
        /// </summary>
        private void DeleteWaitDocsDAL(string sKey, string sClientId, string sRefere)
        {
            if (string.IsNullOrEmpty(sRefere))
                return;
            const string sQuery = @"
DELETE i FROM SAITEMFAC i INNER JOIN SAFACT f ON f.CodSucu = i.CodSucu AND f.TipoFac = i.TipoFac AND f.NumeroD = i.NumeroD
WHERE f.TipoFac = @TipoFac AND f.NumeroD = @NumeroD AND f.CodClie = @CodClie;
DELETE FROM SAFACT WHERE TipoFac = @TipoFac AND NumeroD = @NumeroD AND CodClie = @CodClie;
";
            Get_Table_SqlServer(TFuncSP.GetCnx(sKey), sQuery, new Dictionary<string, object>
            {
                { "@TipoFac", FunctionsHhelper.ClientOrderAnnul },
                { "@NumeroD", sRefere },
                { "@CodClie", sClientId ?? "" }
            });
        }
    }
}
