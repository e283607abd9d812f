/*
 * Builds a report of sales in a date range for synchronization tracking, and maps document type
 * codes to display labels. GetFactSync runs its work in a task it starts itself. It fetches the
 * sales through THelperApp.TGetALLSaleByDate and counts the records that are already synced. For
 * offline, unsynced records that carry a payload, it decrypts and deserializes the payload to add
 * station and total to the report. The outcome is written to the instance's shared _oResp, which
 * is also the task's result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using GarnoVio.Package;
using static GarnoVio.SimplitPOS.Model.SalesModel;
using static GarnoVio.SimplitPOS.Model.TFactSync_DTO;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.BLL
{
    public class TFactSync_BLL : TBase_GarnoVioProject
    {
        public TFactSync_BLL() : base() { }

        public TFactSync_BLL(string sKey) : base(sKey) { }

        public TFactSync_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        /// <summary>
        /// Matching ignores case because of ToUpper, so "fa", "FA" and "FACTURA" all give "FACTURA
        /// FISCAL", and any unlisted code gives "OTROS". A null code throws at ToUpper.
        /// </summary>
        public string getNameDoc(string  sTypeDoc)
        {

            string sResul = "";

            switch (sTypeDoc.ToUpper())
            {
                case "ND":
                    sResul = "NOTA DE DEBITO";
                    break;
                case "NC":
                    sResul = "NOTAD E CREDITO";
                    break;
                case "FA":
                    sResul = "FACTURA FISCAL";
                    break;
                case "FAC":
                    sResul = "FACTURA BS";
                    break;
                case "FACTURA":
                    sResul = "FACTURA FISCAL";
                    break;
                case "NOTA_CREDITO":
                    sResul = "NOTA DE CREDITO";
                    break;
                case "NOTA_DEVOLUCION":
                    sResul = "NOTA DE DEVOLUCIÓN";
                    break;
                default:
                    sResul = "OTROS";
                    break;
            }

            return sResul;

        }

        /// <summary>
        /// The task is created cold and started below, so the caller receives work already running
        /// on the default scheduler. Because the lambda writes to this._oResp, concurrent calls on
        /// one instance share that field.
        /// </summary>
        public  Task<TInfo_Anonymous_DTO> GetFactSync(DateTime oDateSince, DateTime oDateUntil)
        {
            Task<TInfo_Anonymous_DTO> oTask = new  Task<TInfo_Anonymous_DTO>(()=>
            {
                this._oResp = new TInfo_Anonymous_DTO();
                this.OnTraza("Iniciando verificacion de formulario");
                try
                {
                    // Item1 carries the status and Item3 the sale records; Item2 is not read here.
                    var Result = THelperApp.TGetALLSaleByDate(oDateSince, oDateUntil);

                    List<GetTFactSync> list = new List<GetTFactSync>();

                    // t1 counts the offline, unsynced records with a payload, which are the ones
                    // listed; t2 counts the synced ones. Example: one synced record, one offline
                    // record with JsonSale, and one online unsynced record give t1=1, t2=1 and a
                    // single list entry. The third record is counted nowhere.
                    var t1 = 0;
                    var t2 = 0;

                    // When the status is not OK, Data is still set below, with zero counts and an
                    // empty list.
                    if(Result.Item1 == THttp_StatusCode.OK)
                    {

                        foreach(var item in Result.Item3)
                        {
                            if (item.IsSync)
                            {
                                t2++;
                            }
                            else
                            {

                                if (item.IsOffLine  && !THelperValidate.TIsNullOrEmpty(item.JsonSale))
                                {
                                    t1++;
                                    // The stored payload is decrypted before it is deserialized.
                                    // If deserialization yields null, reading stageId below
                                    // throws, and the catch turns the call into a generic error.
                                    SalesModel.Sales ValuesSale = THelperJson.TDeserializeObjectOrDefault<SalesModel.Sales>(THelper_Encrypt_Compress.TDecrypting(item.JsonSale));

                                    // isSync is always false for these entries, since only records
                                    // failing the IsSync check reach this branch.
                                    list.Add(new GetTFactSync
                                    {
                                        bOffice = item.Boffice,
                                        docType = this.getNameDoc(item.TypeFac),
                                        message = item.MessageSync,
                                        messageDev = item.Trace,
                                        numberD = item.NumberDApp,
                                        uniqueSpId = item.Key,
                                        DateRecords = item.DateRecords,
                                        stationId = ValuesSale.stageId,
                                        isSync = item.IsSync,
                                        totalAmount = ValuesSale.totalAmount
                                    });
                                }

                            }     
                        }
                    }

                    // Anonymous shape: { count: { t1, t2 }, item: [...] }.
                    this._oResp.Data = new {count = new { t1 = t1, t2 = t2 }, item = list };
                    
                }
                catch (Exception ex)
                {
                    // The client gets only a fixed message; the exception text goes to the trace.
                    this._oResp.InternalServerError_EN("Generic error");
                    this.OnTraza("Ocurrio una excepcion " + ex.Message);
                }
                finally
                {
                    
                    this.OnTraza("Ending service");
                }
                return this._oResp;
            });

            // Without Start the cold task would never run, and the awaiting controller would never
            // complete.
            oTask.Start();

            return oTask;
        }
        

        ~TFactSync_BLL()
        {
            
        }

    }
}
