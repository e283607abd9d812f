/*
 * Keeps a report format stored in the database in step with a format file on disk. ValidateFormat
 * runs on a background task and first checks its two required inputs. It then runs the validation
 * query to get the report type and the regeneration date, and compares that date with the write
 * time of Config/<name><ext>. When the file is newer and the existence check returns -1, or
 * UpdateAll is set, the old rows are deleted and the file bytes are inserted again through
 * TReportsSAINT_DAL. The helpers build each SQL text by splicing quoted values into the templates
 * from TReportsSAINTQuery.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using Microsoft.VisualBasic.CompilerServices;

using GarnoVio.Package;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;

using static GarnoVio.PelvavexPOS.Model.OrderModel;

namespace GarnoVio.SimplitPOS.BLL
{
    public class TReportsSAINT_BLL : TBaseProyectDAL
    {
        #region Public Properties
        #endregion //Public Properties

        #region Public Constructors
        public TReportsSAINT_BLL() : base()
        {
        }

        public TReportsSAINT_BLL(string sKey) : base(sKey)
        {
        }
        #endregion //Public Constructors

        #region Public Destructor
        ~TReportsSAINT_BLL()
        {
        }
        #endregion //Destructor

        #region Public Methods
        public Task<TInfoEstatus_DTO> ValidateFormat(string sApp, string sFormatName, string sExt = ".rtm", bool UpdateAll = false)
        {
            Task<TInfoEstatus_DTO> task = new Task<TInfoEstatus_DTO>(() =>
            {
                TInfoEstatus_DTO oRespBLL = new TInfoEstatus_DTO();
                OnTraza($"BLL:TReportsSAINT_BLL:ValidateFormat(60 I,0 ms,3000 mS)[('{sApp}','{sFormatName}')];");
                try
                {
                    // Both checks only set an error status; it is the IsOK test below that stops
                    // the work when either input is null or empty.
                    if (THelperValidate.TIsNullOrEmpty(sApp))
                    {
                        oRespBLL.InternalServerError(@"El parámetro 'App Path' es requerido.", TTypeError.INCORRECTA, ""); ;
                    }
                    else if (THelperValidate.TIsNullOrEmpty(sFormatName))
                    {
                        oRespBLL.InternalServerError(@"El parámetro 'FormatName' es requerido.", TTypeError.INCORRECTA, ""); ;
                    }

                    if (oRespBLL.IsOK)
                    {
                        try
                        {
                            // The status of this call is kept on the base DAL (Error, Mensaje,
                            // StatusCode) and copied into oRespBLL on the next line, so that IsOK
                            // reflects the query outcome.
                            DataSet ds = Get_DataSet_SqlServer(queryValidateFormat(sApp, sFormatName));

                            oRespBLL.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.TF, "");
                            if (oRespBLL.IsOK)
                            {
                                // The report type id comes from the first cell of the first result
                                // set and the regeneration date from the first cell of the second.
                                // An empty set or an unparsable value throws into the inner catch.
                                int idTipoReport = Convert.ToInt32(ds.Tables[0].Rows[0].ItemArray[0].ToString());

                                DateTime dtReGen = Convert.ToDateTime(ds.Tables[1].Rows[0].ItemArray[0].ToString());
                                // Round-tripping through a seconds-only string drops fractions of
                                // a second, so both dates compare at whole seconds. A file written
                                // at 10:00:00.700 against a stored 10:00:00 counts as equal, not
                                // newer.
                                dtReGen = Convert.ToDateTime(dtReGen.ToString("yyyy-MM-dd HH:mm:ss"));

                                string sDir = "Config";
                                // The Config directory is created before the path is built, so the
                                // lookup below fails only when the file itself is missing.
                                THelper.CreateIfNotExistsDirectory(sDir);

                                string sFileFetch = $"{sFormatName}{sExt}";
                                string sFullPath = THelper.ApiFilePath(sDir, sFileFetch);
                                if (THelper.ValidateApiFilePath(sFullPath))
                                {
                                    DateTime dtLastWriteTime = System.IO.File.GetLastWriteTime(sFullPath);
                                    dtLastWriteTime = Convert.ToDateTime(dtLastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                    if (dtLastWriteTime > dtReGen)
                                    {
                                        int Exist = Convert.ToInt32(Get_Scalar_SqlServer(BD, queryTranExistFormatSAINT(sFormatName)));
                                        // The rewrite runs only when the file is newer and either
                                        // the scalar is -1 or UpdateAll is true. In every other
                                        // case the status stays OK and nothing is written.
                                        if (Exist == -1 || UpdateAll) //ACTUALIZAMOS FORMATO
                                        {
                                            int rwT = Tran_Exec_SqlServer(queryTranDeleteFormatSAINT(sFormatName));
                                            oRespBLL.InfoEstatus(Error, Mensaje, StatusCode, TTypeError.TF, "");
                                            // This tests the base object's status left by the
                                            // delete; the line above copied that same status into
                                            // oRespBLL.
                                            if (IsOK)
                                            {
                                                TReportsSAINT_DAL oDAL = new TReportsSAINT_DAL();
                                                // The insert template is passed with its @_
                                                // placeholders intact, together with the values:
                                                // type id, name, the literals 1 and 0, the rounded
                                                // write time and the file bytes.
                                                oDAL.Save_FormatSAINT(BD, queryTranInsertFormatSAINT(), idTipoReport, sFormatName, 1, 0, dtLastWriteTime, ByteArrayFromFilePath(sFullPath));
                                                // The DAL's status replaces oRespBLL's, then the DAL
                                                // is disposed on this thread before the task
                                                // returns.
                                                oRespBLL.InfoEstatus(oDAL.Error, oDAL.Mensaje, oDAL.StatusCode, TTypeError.TF, "");
                                                oDAL.Dispose();
                                                oDAL = null;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    oRespBLL.NotFound($"File Not Found in Path: [{sFullPath}]", TTypeError.NOTIMPLEMENTED, "");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Failures in this block report the raw exception message. Failures
                            // outside it get the fixed message and a trace line instead.
                            oRespBLL.InternalServerError($"{e.Message}", TTypeError.NOIDEA);
                        }
                    }
                }
                catch (Exception e)
                {
                    oRespBLL.InternalServerError(@"Fail process Reportes.", TTypeError.SPEXEC, "");
                    OnTraza($"\t=>Exception: {e.Message}");
                }
                finally
                {
                    OnTraza($"BLL:TReportsSAINT_BLL:ValidateFormat(0 O,0 ms,0 ms);");
                }
                return oRespBLL;
            });
            task.Start();
            return task;
        }
        #endregion //Public Methods

        #region Private Methods
        /// <summary>
        /// Query para validar el formato indicado
        /// </summary>
        /// <param name="sApp">Ruta de la aplicacion</param>
        /// <param name="sFormatName">Nombre del formato</param>
        internal static string queryValidateFormat(string sApp, string sFormatName)
        {
            string sQuery = $@"{TReportsSAINTQuery.GetValidateFormat}";
            sQuery = sQuery.Replace("@_SaintApp", escapeSqlValue(sApp));
            // Replace substitutes every occurrence, so each @_NameFormat across the three
            // statements receives the same quoted literal.
            sQuery = sQuery.Replace("@_NameFormat", escapeSqlValue(sFormatName));
            return sQuery;
        }

        /// <summary>
        /// Query para eliminar el formato indicado
        /// </summary>
        internal static string queryTranDeleteFormatSAINT(string sFormatName)
        {
            string sQuery = $@"{TReportsSAINTQuery.TranDeleteReport}";
            // All three @_FormatName occurrences in the delete batch receive the same literal.
            sQuery = sQuery.Replace("@_FormatName", escapeSqlValue(sFormatName));
            return sQuery;
        }

        /// <summary>
        /// Query para verificar si el formato existe
        /// </summary>
        private string queryTranExistFormatSAINT(string sFormatName)
        {
            string sQuery = $@"{TReportsSAINTQuery.TranExistReport}";
            sQuery = sQuery.Replace("@_FormatName", escapeSqlValue(sFormatName));
            return sQuery;
        }

        /// <summary>
        /// Query para insertar el formato
        /// </summary>
        private string queryTranInsertFormatSAINT()
        {
            return $@"{TReportsSAINTQuery.TranInsertReport}";
        }

        /// <summary>
        /// Devuelve el valor como literal de texto entre comillas simples, duplicando las comillas internas
        /// </summary>
        private static string escapeSqlValue(string sValue)
        {
            // Null becomes the bare NULL keyword, not a quoted string. Any other value becomes a
            // Unicode literal with each quote doubled, so ab'c turns into N'ab''c'.
            if (sValue == null)
            {
                return "NULL";
            }
            return "N'" + sValue.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Lee el archivo y devuelve su contenido en bytes
        /// </summary>
        /// <param name="filePath"> Ruta donde está el archivo</param>
        /// <returns>Contenido del archivo</returns>
        internal static byte[] ByteArrayFromFilePath(string filePath)
        {
            // The file is read as text and re-encoded as ASCII, so any character outside 0-127 is
            // stored as '?'. The using block closes the stream even when reading throws.
            using (StreamReader oFRead = new StreamReader(filePath))
            {
                return Encoding.ASCII.GetBytes(oFRead.ReadToEnd());
            }
        }

        #endregion //Private Methods
    }
}
