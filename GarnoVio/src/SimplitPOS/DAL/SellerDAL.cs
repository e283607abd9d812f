/*
 * Reads seller records for a connection key: one method returns a list filtered by name and office
 * code, and the other returns one record by id and office code. Both take a stored query template,
 * replace its @-placeholders with quote-doubled argument values, and run the text through
 * inherited base-class helpers. Each call returns an already started task. The task's result
 * carries a status block, filled either from the base-class status after the query or from a
 * caught exception.
 */
using System;
using System.Threading.Tasks;
using static GarnoVio.SimplitPOS.Util.GenericInfoModel;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Query;
using static GarnoVio.SimplitPOS.Model.SellersModel;
using Funcionalidades = GarnoVio.SimplitPOS;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// The status members read after each query (IsOK, Error, Mensaje, StatusCode) come from the
    /// inherited base, so both methods report through the same instance members.
    /// </summary>
    public class SellerDAL : Package.DAL.TBase_ExecScript_DAL
    {
        #region builder

        ~SellerDAL()
        {
        }

        #endregion


        #region func

        public Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> GetSeller(string sKey, string boffice = "00000", string name = "", int index =50 )
        {
            // The task is created cold and started just before returning. The lambda rewrites the
            // captured name and boffice parameters.
            Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>> task = new Task<TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>>(()=> {

                this.OK();
                TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo> pedido = new TListGeneric_DTO<TInfoEstatus_DTO, GetGenericInfo>();

                try
                {
                    string cnx = Funcionalidades.TFuncSP.GetCnx(sKey);
                     // Single quotes are doubled before substitution, so O'Neil becomes O''Neil
                     // inside the SQL text.
                     name = name.Replace("'", "''");
                     boffice = boffice?.Replace("'", "''");

                    string query = SellerQuery.TranGetSeller;


                    query = query.Replace("@NAME", name);
                    query = query.Replace("@CODIGOOFICINA", boffice);

                    // For example, index 50 turns @INDEX into 50, while index 0 or -5 turns it
                    // into empty text.
                    if (index > 0)
                    {
                        query = query.Replace("@INDEX", index.ToString());

                    }
                    else
                    {
                        query = query.Replace("@INDEX", "");

                    }


                    Funcionalidades.TFuncSP.SetConexDB();
                    pedido.Data = this.Get_List_SqlServer<GetGenericInfo>(cnx, query, true, false);



                    // Failures that the base helper reports without throwing are copied into the
                    // result's status block. On success the block stays as constructed.
                    if (!this.IsOK)
                    {
                        pedido.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, Package.TTypeError.None, string.Empty);
                    }

                }
                catch (Exception ex)
                {
                    // An exception whose HResult equals 401 maps to an Unauthorized status with
                    // error code 3. Every other exception goes through InternalServerError with
                    // this class's namespace and name.
                    if (ex.HResult == 401)
                    {
                        pedido.Info.StatusCode = System.Net.HttpStatusCode.Unauthorized;
                        pedido.Info.Mensaje = "Usuario no autorizado";
                        pedido.Info.Error = 3;
                    }
                    else
                    {
                        pedido.Info.InternalServerError(ex, this.GetType().Namespace, this.GetType().Name);
                    }

                }

                return pedido;
                
              
           });
            // Start queues the task on the current task scheduler, which is the thread pool by
            // default.
            task.Start();
            return task;
           
        }


        /// <summary>
        /// Follows the same flow as GetSeller but returns a single object through
        /// Get_Object_SqlServer. It has no index placeholder and no SetConexDB call.
        /// </summary>
        public Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetSellersDetail>> GetSellersDetail(string sKey, string id = "",  string boffice = "00000")
        {
            Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetSellersDetail>> task = new Task<TClassGeneric_DTO<TInfoEstatus_DTO, GetSellersDetail>>(() =>
            {
                this.OK();
                TClassGeneric_DTO<TInfoEstatus_DTO, GetSellersDetail> pedido = new TClassGeneric_DTO<TInfoEstatus_DTO, GetSellersDetail>();

                try
                {
                    string cnx = Funcionalidades.TFuncSP.GetCnx(sKey);
                    // A null id or boffice stays null through the null-conditional. string.Replace
                    // with a null replacement then removes the placeholder text from the query.
                    id = id?.Replace("'", "''");
                    boffice = boffice?.Replace("'", "''");

                    string query = SellerQuery.GetSellersDetail;

                    query = query.Replace("@IDRECORD", id);
                    query = query.Replace("@CODIGOOFICINA", boffice);

                    pedido.Data = this.Get_Object_SqlServer<GetSellersDetail>(cnx, query, true, false);
                    
                    if (!this.IsOK)
                    {
                        pedido.Info.InfoEstatus(this.Error, this.Mensaje, this.StatusCode, Package.TTypeError.None, string.Empty);
                    }

                }
                catch (Exception ex)
                {
                    if (ex.HResult == 401)
                    {
                        pedido.Info.StatusCode = System.Net.HttpStatusCode.Unauthorized;
                        pedido.Info.Mensaje = "Usuario no autorizado";
                        pedido.Info.Error = 3;
                    }
                    else
                    {
                        pedido.Info.InternalServerError(ex, this.GetType().Namespace, this.GetType().Name);
                    }

                }
                return pedido;
            });
            task.Start();
            return task;

        }



        #endregion
    }




}
