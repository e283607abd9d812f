/*
 * Reads and settles a client's accounts receivable. GetCxc loads a header row, then its document
 * list, then each document's credit notes and payments, checking the detail balances against the
 * header. PostCxc runs GeneratCrediteNote on a started task and turns its status into a localized
 * message. GeneratCrediteNote builds one SQL batch (a header, a block per receivable document, and
 * a block per payment method) and runs it in a single call. Every query is a text template whose
 * placeholders are filled by string replacement, with text values quote-escaped by SqlEscape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Project.Model;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.Project.Model.TCxc_Model;

namespace GarnoVio.Project.BLL
{
    public class TCxc_BLL : TBase_GarnoVioProject
    {
        /// <summary>Options of this BLL's queries: the read object is validated and the SQL runs
        /// without the template.</summary>
        private bool OnTraza() { return true; }
        private bool OnTrazaResult() { return false; }

        /// <summary>
        /// Constructor
        /// </summary>
        public TCxc_BLL() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sKey"></param>
        public TCxc_BLL(string sKey) : base(sKey) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sKey"></param>
        /// <param name="sLang"></param>
        public TCxc_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>
        /// Metodo para obtener la cabecera y el detalle de la cuenta por cobrar del cliente
        /// </summary>
        /// <param name="client"></param>
        /// <param name="document"></param>
        /// <param name="lang"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> GetCxc(string client, string document = "", string lang = "ES")
        {
            GetDocument oGetDocument = new GetDocument();
            // The task is created and then started explicitly, so the caller gets work already
            // running. The result is the shared _oResp field, not a local object.
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(
                () =>
                {
                    try
                    {
                        // The header is read first because the detail loop below writes into
                        // oGetDocument. The detail query runs only if the header read left IsOK
                        // true.
                        string cmd = THelperApp.GetCXCHeader;
                        cmd = cmd.Replace("@client", SqlEscape(client));
                        oGetDocument = Get_Object_SqlServer<GetDocument>(
                            this.BD,
                            cmd,
                            this.OnTraza(),
                            this.OnTrazaResult()
                        );

                        if (IsOK)
                        {
                            string query = THelperApp.GetCxc;
                            query = query.Replace("@client", SqlEscape(client));
                            // With the default document value, @document is replaced by an empty
                            // string.
                            query = query.Replace("@document", SqlEscape(document));
                            OnTraza("Obtener DetalleCxc.");
                            List<DocumentList> Docs = Get_List_SqlServer<DocumentList>(
                                this.BD,
                                query,
                                this.OnTraza(),
                                this.OnTrazaResult()
                            );

                            if (IsOK)
                            {
                                //Realizar cruce de datos
                                oGetDocument.listDocs = Docs;
                                // Flags a mismatch between the header and its detail. For example,
                                // documents with balances 30 and 70 sum to 100, so a header
                                // balance of 120 sets isDifferent to true. An empty list sums to
                                // 0.
                                if (oGetDocument.listDocs.Sum(pay => pay.balance) != oGetDocument.balance) { oGetDocument.isDifferent = true;}
                                // Runs one query per document to attach its credit notes and
                                // payments. Errors from these queries are not checked before Data
                                // is set.
                                oGetDocument.listDocs.ForEach(doc =>
                                {
                                    string command = THelperApp.GetCreditNoteAndPays;
                                    // The id is numeric, so it is inserted through ToString
                                    // without quote escaping.
                                    command = command.Replace("@ID", doc.id.ToString());
                                    doc.creditNoteAnPays = Get_List_SqlServer<CreditNoteAnPays>(
                                        this.BD,
                                        command,
                                        this.OnTraza(),
                                        this.OnTrazaResult()
                                    );
                                });
                                _oResp.Data = oGetDocument;
                            }
                            else
                            {
                                // Mensaje is the base class's message left by the failed list
                                // query.
                                _oResp.InternalServerError_EN(Mensaje);
                            }
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(Mensaje);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The caller only ever sees a generic message; the exception text goes to
                        // the trace.
                        _oResp.InternalServerError_EN("Internal Server Error.");
                        this.OnTraza("Exception:" + ex.Message);
                    }
                    finally
                    {
                        this.OnTraza("Exit.");
                    }                      
                    return _oResp;
                }
                );
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// This method is used to generate a CreditNote Document
        /// </summary>
        /// <param name="oDto"></param>
        /// <returns></returns>
        public Task<TInfo_Anonymous_DTO> PostCxc(PostDocument oDto, int from = 0, string nroD = "", string lang = "ES")
        {
            GetDocument oGetDocument = new GetDocument();
            Task<TInfo_Anonymous_DTO> oTask = new Task<TInfo_Anonymous_DTO>(
                () =>
                {
                    try
                    {
                        // Exceptions from GeneratCrediteNote are rethrown there and land in the
                        // catch below, which answers with a generic server error.
                        TInfoEstatus_DTO oResp = GeneratCrediteNote(oDto, from, nroD, lang);
                        if (oResp.IsOK)
                        {
                            // The success and failure texts come from Message in the requested
                            // language.
                            _oResp.OK_EN(Message.RegisterSucces(lang));
                        }
                        else
                        {
                            _oResp.InternalServerError_EN(Message.ErrorInCreate(lang));
                        }                            
                    }
                    catch (Exception ex)
                    {
                        _oResp.InternalServerError_EN("Internal Server Error.");
                        this.OnTraza("Exception:" + ex.Message);
                    }
                    finally
                    {
                        this.OnTraza("Exit.");
                    }                     
                    return _oResp;
                }
            );
            oTask.Start();
            return oTask;
        }


        public TInfoEstatus_DTO GeneratCrediteNote(PostDocument oDoc, int fromtran = 0, string nroD = "", string lang = "ES")
        {
            TInfoEstatus_DTO oResp = new TInfoEstatus_DTO();
            try
            {
                // Convert.ToInt16 turns a null scalar into 0 and throws on values outside the
                // Int16 range. The result later picks the SQL option for payment rows.
                int existCodTarj = Convert.ToInt16(
                    Get_Scalar_SqlServer(
                        BD,
                        AdvacementQuery.CodTarjExist,
                        this.OnTraza()
                    )
                );

                // The header statement starts the batch. Each block below is appended to command,
                // so the order is header, then documents, then payments.
                string command = THelperApp.HeaderGenerateDocument;
                command = command.Replace("@officeId", BOffice);
                command = command.Replace("@fromTransactionId", fromtran.ToString());
                command = command.Replace("@toExtransId", oDoc.cancelE.ToString());
                command = command.Replace("@toTransId", oDoc.cancelT.ToString());
                string query = "";
                oDoc.cxcDocs.ForEach(pay =>
                {
                    // The query is rebuilt from the template on every pass, so blocks don't pile
                    // up inside query; they pile up only in command.
                    query = THelperApp.GenerateDocument
                        .Replace("@user", SqlEscape(oDoc.user))
                        .Replace("@stationId", SqlEscape(oDoc.stationId))
                        .Replace("@client", SqlEscape(oDoc.client))
                        .Replace("@type", oDoc.type.ToString())
                        .Replace("@amount", pay.amount.ToString())
                        .Replace("@codOper", oDoc.codOper != null ? SqlEscape(oDoc.codOper.ToString()) : "")
                        .Replace("@documentId", nroD != "" ? SqlEscape(nroD) : pay.documentId.ToString())
                        .Replace("@Id", pay.id.ToString());
                    command += query;
                });
                // If payMets is null or empty, the batch holds only the header and the document
                // blocks.
                if (!THelperValidate.TIsNullOrEmpty(oDoc.payMets))
                {
                    oDoc.payMets.ForEach(e =>
                    {
                        // Methods whose codPag is the string "0" are skipped and add no statement.
                        if (e.codPag !="0")
                        {
                            string queryP = THelperApp.InsertSaipaCxc;
                            // When the scalar read earlier equals Metodos.Tarj, the UPSAIPATARJ
                            // statement is used. Any other value, including 0 from a null scalar,
                            // gives UPSAIPA.
                            queryP = queryP.Replace("@Opcion",
                                existCodTarj == Metodos.Tarj
                                    ? SQLStatements.UPSAIPATARJ
                                    : SQLStatements.UPSAIPA
                            );
                            queryP = queryP.Replace("@officeId", BOffice);
                            queryP = queryP.Replace("@categoryId", SqlEscape(e.codPag));
                            queryP = queryP.Replace("@amount", e.amount.ToString());
                            command += queryP;
                        }
                    });
                }
                // The whole batch goes to the database in one call. Success is then read from the
                // base class's IsOK, not from the returned count.
                int resp = Tran_Exec_SqlServer(
                        BD,
                        command,
                        this.OnTraza()
                    );
                if (IsOK == true)
                {
                    oResp.OK();
                }
                else
                {
                    oResp.InternalServerError(Error, Mensaje, TTypeError.DataAccess, "");
                }
            }
            catch (Exception ex)
            {
                // Rethrows without wrapping, so callers such as PostCxc handle the exception
                // themselves.
                throw;
            }
            return oResp;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. A null input
        /// returns null, and string.Replace treats a null replacement as empty, so the placeholder
        /// is simply removed.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
