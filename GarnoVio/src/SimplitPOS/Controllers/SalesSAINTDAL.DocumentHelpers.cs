/*
 * Turns a saved sales document into the pieces callers need: a localized success text chosen by
 * document-type letter, a discount SQL batch built from text templates, and a receivables posting
 * for a sale return. The posting's reply is stored in the shared _oResp field rather than
 * returned, so callers read it after GenerarPostDocument completes. DeleteWaitDocs removes waiting
 * documents once per distinct reference in the sale detail.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Web;
using System.Management;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.SimplitPOS.Query;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package;
using GarnoVio.Project.BLL;
using GarnoVio.Project.Model;
using GarnoVio.Spooler.DTO;
using GarnoVio.SimplitPOS.Model;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using GarnoVio.Package.LINQ;
using CalvoTia.GarnoVio.SimplitPOS.Message;

namespace GarnoVio.SimplitPOS.Controllers 
{
    public partial class SalesSAINTDAL: TBaseProyectDAL
    {
        /// <summary>
        /// Builds a fresh DTO and reads its IsOK inside a try; if that read throws, the same DTO is
        /// marked with an internal server error instead, so a DTO is returned either way and the
        /// start and end traces are written in both cases.
        /// </summary>
        private TInfo_Anonymous_DTO InfoAnonymous()
        {
            TInfo_Anonymous_DTO redefInfo = new TInfo_Anonymous_DTO();
            OnTraza("en InfoAnonymous gets");
            try
            {

                bool dummy = redefInfo.IsOK;

            }
            catch (Exception Err)
            {
                redefInfo.InternalServerError_EN("Error en la aplicación");
                OnTraza("en InfoAnonymous err:" + Err.Message);
            }
            finally
            {
                OnTraza("en InfoAnonymous fin");
            }

            return redefInfo;

        } // InfoAnonymous

        /// <summary>
        /// A letter outside A to G, including a null tipoFac, falls to the generic document
        /// message.
        /// </summary>
        public static string GetMessageSuccessPerson(string numeroD, string tipoFac, string lang = "ES")
        {
            var info = "";
            switch(tipoFac)
            {
                case FunctionsHhelper.documentFact:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesFact(lang);
                    break;
                case FunctionsHhelper.documentDevolutionSell:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesDevol(lang);
                    break;
                case FunctionsHhelper.deliveryNotes:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesDeliveryNote(lang);
                    break;
                case FunctionsHhelper.DeliveryNote:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesDeliveryNoteAnul(lang);
                    break;
                case FunctionsHhelper.ClientOrder:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesOrder(lang);
                    break;
                case FunctionsHhelper.quote:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesBudget(lang);
                    break;
                case FunctionsHhelper.ClientOrderAnnul:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesWaitDoc(lang);
                    break;
                default:
                    info = CalvoTia.GarnoVio.SimplitPOS.Message.Message.SAL_SuccesDoc(lang);
                    break;
            }

            // The number is spliced into the chosen template, so for tipoFac "A" and numeroD "123"
            // the invoice text is returned with "{0}" replaced by 123.
            return info.Replace("{0}", numeroD);
        }

        /// <summary>
        /// Returns a code, an error text and the SQL; on success the code is 0 and the text is
        /// empty, on an exception the code is 500 and the query is empty.
        /// </summary>
        private (int error, string message, string query) ObtenerQueryDescuento(string Sckey, List<DetAdvacenment> detAdvacenments, string lang = "ES")
        {
            // The batch starts with the declaration template, and one DiscountForDocs fragment is
            // appended per detail, so two details give the declaration plus two fragments and an
            // empty list gives the declaration alone.
            var query = SalesQuery.Declare_DiscountForDoc;
            try
            {
                detAdvacenments.ForEach(det =>
                {
                    var temQuery = SalesQuery.DiscountForDocs;
                    // This is a plain text replace, so every occurrence of "amount" in the
                    // template is overwritten by the number, and the number is formatted with the
                    // invariant culture's ToString.
                    temQuery = temQuery.Replace("amount",det.amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    temQuery = temQuery.Replace("TipoNapcd", det.id.ToString());
                    query += temQuery;
                });
            }
            catch (Exception ex)
            {
                return ((int)System.Net.HttpStatusCode.InternalServerError, "An error occurred while creating the discount query: " + ex.Message, "");
            }


            return (DefaultSucces, "", query);
        }

        /// <summary>
        /// Sends the return as a receivables document of type 2, copying the sale's header fields
        /// and then adding its payment lines.
        /// </summary>
        private void GenerarPostDocument(string Sckey, Sales denS, string condXml = "")
        {
            var posDoc = new TCxc_Model.PostDocument();
            posDoc.payMets = new List<TCxc_Model.PayMet>();

            posDoc.user = denS.userId;
            posDoc.type = documentDevolutionSell;
            posDoc.client = denS.clientId;
            posDoc.stationId = denS.stageId;
            posDoc.cxcDocs = denS.cxcDocs;
            posDoc.cancelE = denS.cancelE;
            posDoc.cancelT = denS.cancelT;

            THelperLinq.TForEach(denS.detItPag, detDoc =>
            {
                // Each payment line becomes one PayMet whose local amount equals its amount, and
                // whose reference number is the client id.
                posDoc.payMets.Add(new TCxc_Model.PayMet()
                {
                    codePay = detDoc.id,
                    amount = detDoc.amount,
                    amountLocal = detDoc.amount,
                    nroRef = denS.clientId,
                    moneda = detDoc.moneda
                });
            });

            var cxc = new TCxc_BLL(Sckey);
            try {
                // The BLL is disposed in the finally block even when the post throws; on success
                // its reply overwrites _oResp.
                _oResp = cxc.PostCxc(posDoc, 0, condXml).Result;
            } finally {
                if (cxc != null)
                    ((IDisposable)cxc).Dispose();
            }
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a SQL string literal, for example
        /// O'Neil becomes O''Neil; a null input returns null.
        /// </summary>
        public string TStringQuery(string ogstr)
        {
            return ogstr?.Replace("'", "''");
        }

        public void DeleteWaitDocs(string sKey, Sales oDto)
        {
            try
            {
                // Collapses detail lines to one per reference, so references R1, R1, R2 lead to
                // two delete calls, each with the sale's client id.
                var dif = oDto.saleDetail.TDistinctBy(x => x.refere).TToList();
                dif.ForEach(det =>
                {
                    DeleteWaitDocsDAL(sKey,oDto.clientId, det.refere);
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        ~SalesSAINTDAL()
        {
        }
        /// <summary>Code of a query built without error (ObtenerQueryDescuento).</summary>
        private const int DefaultSucces = 0;

        /// <summary>Receivable document type of a sale return (the second document type, B, of GetIdDocByName_Es).</summary>
        private const int documentDevolutionSell = 2;

        /// <summary>Back-office document types (TipoFac), as TFuncSP.GetIdDocByName_Es names them.</summary>
        private static class FunctionsHhelper
        {
            public const string documentFact = "A";
            public const string documentDevolutionSell = "B";
            public const string deliveryNotes = "C";
            public const string DeliveryNote = "D";
            public const string ClientOrder = "E";
            public const string quote = "F";
            public const string ClientOrderAnnul = "G";
        }
    }
}
