/*
 * Holds database connection details and keeps a SQL Server connection string in step with them. It
 * also defines two serializable records, one naming a database and one naming a table. The server,
 * database, user and password setters ignore empty or unchanged values. On a real change, each
 * calls SetDatosConex, which builds StringConex and stamps FechaReg only when all four values are
 * non-empty. As a result, the string appears only after the last missing value is supplied,
 * whatever order the values are set in.
 */
using System;

namespace GarnoVio.Package.DTO
{
    public partial class TDatosConex_DTO
    {
        /// <summary>
        /// Time of creation, refreshed every time SetDatosConex builds a connection string.
        /// </summary>
        DateTime m_FechaReg;
        string m_Server = "";
        string m_DB = "";
        string m_User = "";
        string m_Pass = "";
        /// <summary>
        /// Stays empty until all four credentials are non-empty; assigning it directly bypasses the
        /// rebuild done by the setters.
        /// </summary>
        string m_StringConex = "";

        public TDatosConex_DTO()
        {
            FechaReg = DateTime.Now;
        }

        /// <summary>
        /// The first three assignments each find a later field still empty, so they build nothing;
        /// the Pass assignment produces the string. For example, ("srv","db","u","p") leads to
        /// exactly one CnxStringSqlServer call.
        /// </summary>
        public TDatosConex_DTO(string sServer, string sDB, string sUser, string sPass, DataProvider oDataProvider = DataProvider.SqlServer)
        {
            Server = sServer;
            DB = sDB;
            User = sUser;
            Pass = sPass;
            FechaReg = DateTime.Now;
        }

        public string Server
        {
            get
            {
                return m_Server;
            }

            set
            {
                // Null or empty values are dropped silently, so a field cannot be cleared once it
                // has been set.
                if (!THelperValidate.TIsNullOrEmpty(value))
                {
                    // Assigning the value already held skips the rebuild and leaves FechaReg
                    // unchanged.
                    if (m_Server != value)
                    {
                        m_Server = value;
                        SetDatosConex(m_Server, DB, User, Pass, DataProvider.SqlServer);
                    }

                }
            }
        }

        public string DB
        {
            get
            {
                return m_DB;
            }

            set
            {
                if (!THelperValidate.TIsNullOrEmpty(value))
                {
                    if (m_DB != value)
                    {
                        m_DB = value;
                        SetDatosConex(Server, m_DB, User, Pass, DataProvider.SqlServer);
                    }

                }
            }
        }

        public string User
        {
            get
            {
                return m_User;
            }

            set
            {
                if (!THelperValidate.TIsNullOrEmpty(value))
                {
                    if (m_User != value)
                    {
                        m_User = value;
                        SetDatosConex(Server, DB, m_User, Pass, DataProvider.SqlServer);
                    }

                }
            }
        }

        public string Pass
        {
            get
            {
                return m_Pass;
            }

            set
            {
                if (!THelperValidate.TIsNullOrEmpty(value))
                {
                    if (m_Pass != value)
                    {
                        m_Pass = value;
                        SetDatosConex(Server, DB, User, m_Pass, DataProvider.SqlServer);
                    }

                }
            }
        }

        public string StringConex
        {
            get
            {
                return m_StringConex;
            }

            set
            {
                m_StringConex = value;
            }
        }

        public DateTime FechaReg
        {
            get
            {
                return m_FechaReg;
            }

            set
            {
                m_FechaReg = value;
            }
        }

        public void SetDatosConex(string sServer, string sDB, string sUser, string sPass, DataProvider oDataProvider = DataProvider.SqlServer)
        {
            // Any empty argument makes the call do nothing, keeping the previous StringConex and
            // FechaReg.
            if (!THelperValidate.TIsNullOrEmpty(sServer))
                if (!THelperValidate.TIsNullOrEmpty(sDB))
                    if (!THelperValidate.TIsNullOrEmpty(sUser) && !THelperValidate.TIsNullOrEmpty(sPass))
                    {
                        FechaReg = DateTime.Now;
                        // Any other provider is reported through NotImplemented and leaves
                        // StringConex and the already refreshed FechaReg as they are.
                        if (oDataProvider == DataProvider.SqlServer)
                        {
                            StringConex = THelper.CnxStringSqlServer(sServer, sDB, sUser, sPass, "");
                        }
                        else
                            THelperInfoEstatus.NotImplemented("Proveedor de datos no implementado.");
                    }
        }

        ~TDatosConex_DTO()
        {
        }
    }


    /// <summary>
    /// Clase info de base datos
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TInfoBd_DTO
    {
        /// <summary>
        /// Defaults to 0; it is optional in the contract, so a payload without it deserializes with
        /// Id 0.
        /// </summary>
        int m_Id = 0;
        string m_Bd;
        string m_GuId;
        
        public TInfoBd_DTO()
        {
            
        }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public int Id
        {
            get
            {
                return m_Id;
            }

            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// IsRequired = true makes DataContractSerializer reject a payload that lacks Bd.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public string Bd
        {
            get
            {
                return m_Bd;
            }

            set
            {
                m_Bd = value;
            }
        }

        /// <summary>
        /// Optional in the contract; it stays null when absent from the payload.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public string GuId
        {
            get { return m_GuId; }

            set { m_GuId = value; }
        }

        ~TInfoBd_DTO()
        {
        }
    }


    /// <summary>
    /// Clase info de tabla
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TInfoTable_DTO
    {
        /// <summary>
        /// Defaults to 0 and is optional in the contract, so a missing value reads as 0.
        /// </summary>
        int m_Id = 0;
        string m_Table;

        public TInfoTable_DTO()
        {

        }

        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        public int Id
        {
            get
            {
                return m_Id;
            }

            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// Required member: deserializing a payload without Table fails.
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        public string Table
        {
            get
            {
                return m_Table;
            }

            set
            {
                m_Table = value;
            }
        }

        ~TInfoTable_DTO()
        {
        }
    }
}
