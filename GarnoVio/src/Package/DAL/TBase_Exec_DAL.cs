/*
 * Builds SQL Server connection strings and SQL statement text by replacing placeholder tokens, and
 * checks that a connection can be opened. The templates wrap a caller's query so that SQL Server
 * returns its rows as JSON, or pass the query to a stored procedure as a quoted string. The
 * connection check opens a TDbManager with the configured retry count and reports the outcome
 * through status calls such as OK and InternalServerError, not by throwing. A trace helper and a
 * flag-only dispose pattern complete the class.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using GarnoVio.Package.DTO;
using System.Data.SqlClient;

namespace GarnoVio.Package.DAL {
	#region TBase_Exec_DAL
	public abstract class TBase_Exec_DAL : TInfoEstatus_DTO, IDisposable {
		public TBase_Exec_DAL() { }
		//------------------------------------------------------------------------------------
		#region NumIntentosDeConex---------------------------------------------------------
		private short _NumIntentosDeConex = 5;
		public short NumIntentosDeConex {
			get {
				return _NumIntentosDeConex;
			}
			set {
				_NumIntentosDeConex = value;
			}
		}
		#endregion NumIntentosDeConex------------------------------------------------------
		#region Connext of Base de datos --------------------------------------------------
		/// <summary>
		/// Each token is replaced verbatim and in order, so ("srv","db","u","p") gives "...Data
		/// Source=srv;Initial Catalog=db;...User ID=u;Pwd=p;Connection Timeout=30;Min Pool
		/// Size=100;Max Pool Size=400".
		/// </summary>
		public virtual string CnxStringSqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sTimeOut = "30") {
			string sCnx="";
			sCnx += "MultipleActiveResultSets=False;Data Source={Servidor};Initial Catalog={BD};Persist Security Info=True;User ID={Usuario};Pwd={Clave}";
			sCnx += ";Connection Timeout={TimeOut}";
			sCnx += ";Min Pool Size=100;Max Pool Size=400";

			sCnx = sCnx.Replace("{Servidor}", sServidor);
			sCnx = sCnx.Replace("{BD}", sBd);
			sCnx = sCnx.Replace("{Usuario}", sUsuario);
			sCnx = sCnx.Replace("{Clave}", sClave);
			sCnx = sCnx.Replace("{TimeOut}", sTimeOut);
			return sCnx;
		}
		#endregion Connext of Base de datos ------------------------------------------------
		//------------------------------------------------------------------------------------
		#region Templades------------------------------------------------------------------
		#region GET ------
		public virtual string Templade_Get_ForSqlServer(string sBd, string sql) {
			string strT = @"select {BD}.dbo.FN_JSon(I) from ( {SQL} ) I for json path";
			strT = strT.Replace("{BD}", sBd);
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		public virtual string Templade_Get_ForSqlServer(string sql) {
			// Without a database prefix, FN_JSon resolves in the connection's current database.
			string strT = "select dbo.FN_JSon(I) from ( {SQL} ) I for json path";
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		public virtual string Templade_Get_StringJsonAuto_ForSql(string sql) {
			// The query becomes CTE I, and the whole result set comes back as one JSON auto value
			// in column J.
			string strT = "with I as ( {SQL} ) Select (select * from I for Json auto) as J";
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		public virtual string Templade_Get_StringJsonPath_ForSql(string sql) {
			// This matches the JSON auto template but uses json path, still returning a single
			// column J.
			string strT = "with I as ( {SQL} ) select (select * from I for json path) J";
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		#endregion GET ----
		#region TRAN ------
		public virtual string Templade_Tran_Sql(string sBd, string sql) {
			string T = THelper.Random(1 == 1);
			string strT = "exec {BD}.dbo.DEV_SP_SQLManipuleJson_Ra '{SQLEXE}', 1";
			strT = strT.Replace("{BD}", sBd);
			// Doubling single quotes lets the query sit inside the quoted literal, so where n='a'
			// becomes where n=''a''.
			strT = strT.Replace("{SQLEXE}", sql.Replace("'", "''"));
			// The {SQL} token is absent from the template here, so this replacement changes
			// nothing; the sql argument is placed through {SQLEXE} above.
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		public virtual string Templade_Tran_Sql(string sql) {
			string T = THelper.Random(1 == 1);
			string strT = "exec dbo.SP_SQLManipuleJson_Ra '{SQLEXE}', 1";
			// The procedure here has no database prefix and no DEV_ prefix, and it takes the same
			// fixed second argument 1.
			strT = strT.Replace("{SQLEXE}", sql.Replace("'", "''"));
			// The template holds no {SQL} token; sql is placed in the returned string through {SQLEXE}.
			strT = strT.Replace("{SQL}", sql);
			return strT;
		}
		#endregion TRAN ------
		#endregion Templades---------------------------------------------------------------
		//------------------------------------------------------------------------------------
		#region VerificarConexionSqlServer-------------------------------------------------
		public virtual bool VerificarConexionSqlServer(string sCnx) {
			if (THelperValidate.TIsNullOrEmpty(sCnx)) {
				Exception ex = THelperInfoEstatus.ArgumentNull("sCnx");
			}
			// The status is set to OK before the attempt, and each failure path below replaces it
			// with an error.
			OK();
			bool VER = true;
			ITDbManager DM = new TDbManager(DataProvider.SqlServer);
			try {
				DM.ConnectionString = sCnx;
				DM.Open(NumIntentosDeConex);
				// A nonzero DM.Error reports a failed open without an exception, so both this
				// branch and the catch set VER to false.
				if (DM.Error != 0) {
					VER = false;
					InternalServerError(DM.Error, "sCnx", TTypeError.Data, DM.Exception);
				}
			} catch (Exception exception) {
				VER = false;
				InternalServerError("TBase_Exec_DAL.VerificarConexionSqlServer(string sCnx)", TTypeError.Exception, exception.Message);
			} finally {
				// The manager is disposed whether Open succeeded or threw, so the connection is
				// only tested and never kept.
				DM.Dispose();
				DM = null;
			}
			return VER;
		}
		public virtual bool VerificarConexionSqlServer(string sServidor, string sBd, string sUsuario, string sClave, string sTimeOut = "30") {
			// Builds the string with CnxStringSqlServer and then delegates the check to the string
			// overload.
			string sCnx = CnxStringSqlServer(sServidor, sBd, sUsuario, sClave, sTimeOut);
			return VerificarConexionSqlServer(sCnx);
		}
		#endregion VerificarConexionSqlServer-----------------------------------------------
		//------------------------------------------------------------------------------------
		#region TRAZAS
		public void OnTrazaSQL(string sMensaje) {
			// Nothing is traced unless THelper.TrazaSQL is set, so inside this branch the "SQL "
			// prefix is always added.
			if (THelper.TrazaSQL) {
				OnTraza((THelper.TrazaSQL ? "SQL " : "") + sMensaje);
			}
		}
		#endregion TRAZAS
		#region IDisposable
		public void Dispose() {
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		// Implementation of Dispose pattern.
		private bool isDisposed = false;
		/// <summary>
		/// Only the flag is set here, so a second call returns early and no resources are released.
		/// </summary>
		private void Dispose(bool disposing) {
			if (isDisposed) {
				return;
			}
			isDisposed = true;
		}

		/// <summary>
		/// The finalizer passes false, and Dispose(bool) still only sets the flag.
		/// </summary>
		~TBase_Exec_DAL() {
			// Dispose of unmanaged resources.
			Dispose(false);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable
	}
	#endregion TBase_Exec_DAL
}
