using System;
using System.Data;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using GarnoVio.SimplitPOS.Query;

namespace GarnoVio.SimplitPOS.DAL
{
    /// <summary>
    /// Inherits the status DTO so the result of each call is read from this object's IsOK and
    /// Error.
    /// </summary>
    public class TReportsSAINT_DAL : TInfoEstatus_DTO
    {
        // Parameter names of the procedure that saves a report format.
        private static class ParamCons
        {
            internal const string FolderId = "@FolderId";
            internal const string ItemName = "@ItemName";
            internal const string ItemSize = "@ItemSize";
            internal const string ItemType = "@ItemType";
            internal const string DateModified = "@DateModified";
            internal const string Template = "@Template";
        }

        public TReportsSAINT_DAL() { }

        /// <summary>
        /// Constructor con clave Para ejecutar sql
        /// </summary>
        /// <param name="sKey">Es la llave del cliente a consultar</param>
        public TReportsSAINT_DAL(string sKey) : base(sKey) { }


        /// <summary>
        /// Inserts a report template using parameters rather than spliced text. Nothing is
        /// returned; check IsOK and Error afterwards.
        /// </summary>
        public void Save_FormatSAINT(
              /*Cadena conexióni BD*/string sCnx
              /*Sql*/, string sSql
              /*Folder Id*/, int nFolderId
              /*Nombre del formito*/, string sItemName
              /*Tamaño del formito*/, int nItemSize
              /*Tipo del formito*/, int nItemType
              /*Fecha creación*/, DateTime dtDateModified
              /*Binario*/, byte[] byTemplate
              )
        {
            /* Asigna datos por defecto 
          * - Sí hay un error sql error !=0 , httpStatusCode != HttpStatusCode.OK, IsOK=false
          * - Sí se ejecuta correcto  Error=0, HttpStatusCode=200, IsOK=true
          */
            base.OK();

            ITDbManager db = new TDbManager(DataProvider.SQLServer);

            /* A tomar en cuenta en el finally dispose y asigna a null cuando se estan utliizando objetos de conexión o datos
             * Ex */
            try
            {
                db.ConnectionString = sCnx;
                db.Open();
                // A failed open is reported through db.Error rather than thrown, so it must be
                // checked before binding parameters.
                if (db.Error == 0)
                {
                    db.CreateParameters(6);
                    db.AddParameters(0, ParamCons.FolderId, nFolderId, ParameterDirection.Input);
                    db.AddParameters(1, ParamCons.ItemName, sItemName, ParameterDirection.Input);
                    db.AddParameters(2, ParamCons.ItemSize, nItemSize, ParameterDirection.Input);
                    db.AddParameters(3, ParamCons.ItemType, nItemType, ParameterDirection.Input);
                    db.AddParameters(4, ParamCons.DateModified, dtDateModified, ParameterDirection.Input);
                    // The template is bound explicitly as DbType.Binary so the bytes are sent as
                    // binary data, not an inferred type.
                    db.AddParameters(5, ParamCons.Template, byTemplate, ParameterDirection.Input, DbType.Binary);
                    db.ExecuteNonQuery(CommandType.Text, sSql);
                    if (db.Error != 0)
                        base.InternalServerError(db.Error, $"Al insertar formato: {db.Exception}", TTypeError.EXCEPTION_WARNNING, "");
                }
                else
                {
                    base.InternalServerError(db.Error, $"Al insertar formato: {db.Exception}", TTypeError.EXCEPTION_WARNNING, "");
                }
            }
            catch (Exception ex) { base.InternalServerError(ex, TTypeError.EXCEPTION_WARNNING, ""); }
            finally
            {
                /* Liberar la conexion */
                db.Dispose();
                // The manager is disposed in finally so the connection is released on success, on
                // an error code and on exception alike.
                db = null;
            }
        }



        #region DAL BASE
        /// <summary>
        /// Destructor
        /// </summary>
        ~TReportsSAINT_DAL() { }
        #endregion
    }
}
