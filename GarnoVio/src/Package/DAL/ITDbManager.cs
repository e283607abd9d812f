/*
 * Contract for running commands against a database chosen by ProviderType and ConnectionString. A
 * caller opens the connection, may begin a transaction, sizes the parameter set with
 * CreateParameters and fills it by index through AddParameters, then runs an Execute method. Error
 * and Exception report a failure as a number and a string.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace GarnoVio.Package.DAL
{
	public interface ITDbManager
	{
		#region Propiedades.
		DataProvider ProviderType { get; set; }
		string ConnectionString   { get; set; }
        IDbConnection Connection  { get; }
		IDbTransaction Transaction   { get; }
		IDataReader DataReader       { get; }
		IDbCommand Command           { get; }
		IDbDataParameter[] Parameters { get; }
		string Exception             { get; }
		int	   Error			     { get; }
		int    TimeOut			     { get; set; }
        #endregion

        #region Metodos.
        /// <summary>
        /// ExecuteReader takes the command text before the command type, the reverse of every other
        /// Execute method.
        /// </summary>
        IDataReader ExecuteReader(string sCommandText, CommandType oCommandType);
		DataSet ExecuteDataSet(CommandType oCommandType, string sCommandText);
		List<T> ExecuteList<T>(CommandType oCommandType, string sCommandText) where T : class;
		T ExecuteObject<T>(CommandType oCommandType, string sCommandText) where T : class;
		T ExecuteObjectAnonymous<T>(CommandType oCommandType, string sCommandText, T objAnonymous, bool bIsUnicoReg = false);
		object ExecuteScalar(CommandType oCommandType, string sCommandText);
		int    ExecuteNonQuery(CommandType oCommandType, string sCommandText);
		/// <summary>
		/// A bare Open() binds here, but Open(3) binds to the int timeout overload, since an int
		/// literal matches int exactly; pass a short variable or a cast to reach this one.
		/// </summary>
		void   Open(short nNumIntentosDeConex = 1);
		void   Open(int timeout);
		void   BeginTransaction();
		void   CommitTransaction();
		void   CreateParameters(int nParamsCount);
		void   AddParameters(int nIndex, string sParamName, object objValue);
		void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize); 
		void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize, DbType oDbType, byte byPresion);
        void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, DbType oDbType);
        void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, SqlDbType oSqlDbType);
        void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection);
        void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, SqlDbType oSqlDbType, int nSize);
		void   AddParameters(int nIndex, string sParamName, object objValue, ParameterDirection oDirection, int nSize, DbType oDbType, byte byPresion, byte byScale);
		void   CloseReader();
		void   Close();
		/// <summary>
		/// ITDbManager does not extend IDisposable, so a using statement cannot take this type;
		/// call Dispose directly.
		/// </summary>
		void   Dispose();
		#endregion
	}
}
