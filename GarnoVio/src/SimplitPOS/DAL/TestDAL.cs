using System.Reflection;
using GarnoVio.Package;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using GarnoVio.SimplitPOS.Model;
using System;

namespace GarnoVio.SimplitPOS.DAL
{

    public class TestDAL : TBase_ExecScript_DAL
    {
        public TestDAL()
        {

        }
        public TInfoEstatus_DTO functionName<T>(T obje, string sparams)
        {
            TInfoEstatus_DTO obj1 = new TInfoEstatus_DTO();
            
            try
            {
                Type objType = obje.GetType();

                PropertyInfo propInfo = objType.GetType().GetProperty(objType.Name);

            }
            catch (Exception)
            {
                throw;
            }

            return obj1;
        }

        public Tuple<int, string> functionName(string sparams)
        {
                
            return Tuple.Create(0, "Codigo Error");
        }

        /// <summary>
        /// Verificar conexion a la DB
        /// </summary>
        /// <returns>0 Ok no hay error reintentar la consulta, 2 Error Conexion hosts, 1 Error Base de datos</returns>
        public int CheckConex()
        {
            ConfigDBDAL _cnx = new ConfigDBDAL();
            int _return = 0;
            try
            {
                // Result blocks until the configuration load finishes; an exception thrown inside
                // it arrives wrapped and is caught below as code 2.
                TConexDB_DTO tConexDB_DTO = _cnx.GetConfigDB("DB").Result.Data;
                // A missing configuration or an empty server name returns 1 without trying to
                // connect.
                if (THelperValidate.TIsNull(tConexDB_DTO) || THelperValidate.TIsNullOrEmpty(tConexDB_DTO.Server))
                {
                    _return = 1; ///<--- No Intentar
                }
                else
                {
                    // The test connects to the master database, so it checks only that the server
                    // and login can be reached, not the configured database.
                    var result = base.VerificarConexionSqlServer(THelper.CnxStringSqlServer(tConexDB_DTO.Server, tConexDB_DTO.DB, tConexDB_DTO.User, tConexDB_DTO.Pass, "master")); //"master"
                    // When the check fails, _return is set to 2, the host connection error code.
                    if (base.IsOK)
                    {
                        _return = 0; ///<--- Se reintenta la conexion   
                    }
                    else
                    {
                        _return = 2; ///<--- No Intentar
                    }
                }
            }
            catch (Exception)
            {
                _return = 2; ///<--- No Intentar
            }

            return _return;
            
        }
    }
}
