/*
 * Writes one fingerprint capture record to SQL Server by running caller-supplied SQL text with
 * four input parameters taken from the model. Nothing is returned: the outcome is signalled
 * through the inherited OK and InternalServerError calls, so callers must check that status
 * afterwards.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.DAL;
using GarnoVio.Project.Model;

namespace GarnoVio.SimplitPOS.DAL
{  
    public class TFingerprintCap_DAL : TInfoEstatus_DTO{
      public TFingerprintCap_DAL() { }
      public TFingerprintCap_DAL(string sKey) : base(sKey) { }

      public void Save(string sCnx, string sSql, TFingerprintCap_Model obj) {
         const string sMethodName = "Save()";

         OK();
         ITDbManager dbManager = new TDbManager(DataProvider.SqlServer);
         try {
            dbManager.ConnectionString = sCnx;
            dbManager.Open();
            if (dbManager.Error == 0) {
               // The count of four must match the indices 0 to 3 used below.
               dbManager.CreateParameters(4);
               dbManager.AddParameters(0, "codClie", obj.codClie, ParameterDirection.Input, SqlDbType.Int, 4);
               dbManager.AddParameters(1, "template", obj.template, ParameterDirection.Input, SqlDbType.VarChar);
               dbManager.AddParameters(2, "templateSize", obj.templateSize);
               dbManager.AddParameters(3, "enrollQuality", obj.enrollQuality);
               // sSql must refer to the parameters codClie, template, templateSize and
               // enrollQuality by these names.
               int iRow = dbManager.ExecuteNonQuery(CommandType.Text, sSql);
               // Execution failures are reported through dbManager.Error rather than thrown, so
               // they are checked here.
               if (dbManager.Error > 0)
                  InternalServerError(dbManager.Error, dbManager.Exception, TTypeError.DATASERVERERROR);
            }else
               InternalServerError(dbManager.Error, "dbManager.Open error " + dbManager.Exception, TTypeError.DATASERVERERROR);
         }catch (Exception exc) {
            // The exception is recorded and not rethrown.
            InternalServerError(exc, sMethodName);
         }finally {
            // Runs on every path, including failed Open, so the connection is always released.
            dbManager.Dispose();
            dbManager = null;
         } //Fin του try finally
      } //Fin του Save

      ~TFingerprintCap_DAL() { }
   }//Fin της Clase TFingerprintCap_DAL
}//Fin del namespace GarnoVio.SimplitPOS.DAL
