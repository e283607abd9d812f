/*
 * Creates SqlClient connections, commands, adapters and parameters for TDbManager, chosen by
 * DataProvider. Only DataProvider.SqlServer is handled: for any other value, GetConnection,
 * GetCommand, GetDataAdapter and GetParameter return null. GetParameters builds SqlParameter
 * objects whatever the provider, and GetTransaction ignores the provider.
 */
using System.Data;
using System.Data.SqlClient;

namespace GarnoVio.Package.DAL
{
    public sealed class TDbManagerFactory
    {
        public TDbManagerFactory() { }

        public static IDbConnection GetConnection(DataProvider providerType)
        {
            if (providerType == DataProvider.SqlServer)
            {
                return new SqlConnection();
            }
            return null;
        }

        public static IDbCommand GetCommand(DataProvider providerType)
        {
            if (providerType == DataProvider.SqlServer)
            {
                return new SqlCommand();
            }
            return null;
        }

        public static IDbDataAdapter GetDataAdapter(DataProvider providerType)
        {
            if (providerType == DataProvider.SqlServer)
            {
                return new SqlDataAdapter();
            }
            return null;
        }

        /// <summary>
        /// Begins the transaction on the caller's open connection; a closed one throws.
        /// </summary>
        public static IDbTransaction GetTransaction(DataProvider providerType, IDbConnection oConn)
        {
            return oConn.BeginTransaction();
        }

        public static IDbDataParameter GetParameter(DataProvider providerType)
        {
            if (providerType == DataProvider.SqlServer)
            {
                return new SqlParameter();
            }
            return null;
        }

        public static IDbDataParameter[] GetParameters(DataProvider providerType, int paramsCount)
        {
            // A count of zero gives an empty array, and a negative count throws OverflowException
            // at allocation.
            IDbDataParameter[] objParams = new IDbDataParameter[paramsCount];

            for (int i = 0; i < paramsCount; i++)
            {
                objParams[i] = new SqlParameter();
            }
            return objParams;
        }

        ~TDbManagerFactory()
        {
        }
    }
}
