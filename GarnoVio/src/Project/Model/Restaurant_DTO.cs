/*
 * Groups settings shapes and table request shapes as classes nested inside Restaurant_DTO. Each is
 * a set of public get/set properties over private fields with no behavior of its own. Environments
 * owns a list of RestTable, and it and both general-settings classes read starting values through
 * Utilities.Settings.GetValue when constructed. The request classes carry only ids, user strings
 * and small arrays. No class validates or cross-links its values; callers fill and read them
 * directly.
 */
using System.Collections.Generic;
using GarnoVio.Project.Model;

namespace GarnoVio.Project.Model
{
/// <summary>
/// Has no members of its own and only scopes the nested types, which are therefore referenced as
/// Restaurant_DTO.Environments, Restaurant_DTO.PutTableMerge and so on.
/// </summary>
public class Restaurant_DTO
{
    #region Environments

    public class Environments
    {
        private int _id;
        private string _name;
        private int _capacity;
        private int _amountTable;
        private string _user;
        private bool _status;
        private List<RestTable> _tables;
        /// <summary>
        /// status is true when the "enableEnvironment" lookup is nonzero, and tables starts as an
        /// empty list so it can be enumerated without a null check. amountTable and capacity are
        /// independent ints and are never derived from tables.Count or from the tables' capacities.
        /// </summary>
        public Environments()
        {
            _status = Utilities.Settings.GetValue("enableEnvironment") != 0;
            _tables = new List<RestTable>();
        }

        public int id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public int capacity { get => _capacity; set => _capacity = value; }
        public int amountTable { get => _amountTable; set => _amountTable = value; }
        public string user { get => _user; set => _user = value; }
        public bool status { get => _status; set => _status = value; }
        public List<RestTable> tables { get => _tables; set => _tables = value; }
    }
    #endregion

    #region RestGeneralSettints
    public class RestGeneralSettings
    {
        private bool _useServ;
        private decimal _perc;
        private bool _isExempt;
        private bool _tablePerWaiter;
        private bool _personalizeTable;
        private int _defaultEnvironment;
        /// <summary>
        /// The initializer runs on every instantiation before the constructor body, so logoutSec
        /// reflects the "tableLogoutSec" value at that moment. Later changes to that value do not
        /// reach an existing instance.
        /// </summary>
        private int _logoutSec = Utilities.Settings.GetValue("tableLogoutSec");

        public RestGeneralSettings()
        {
        }

        public bool useServ { get => _useServ; set => _useServ = value; }
        public decimal perc { get => _perc; set => _perc = value; }
        public bool isExempt { get => _isExempt; set => _isExempt = value; }
        public bool tablePerWaiter { get => _tablePerWaiter; set => _tablePerWaiter = value; }
        public bool personalizeTable { get => _personalizeTable; set => _personalizeTable = value; }
        public int defaultEnvironment { get => _defaultEnvironment; set => _defaultEnvironment = value; }
        public int logoutSec { get => _logoutSec; set => _logoutSec = value; }
    }
    public class LoginRestGeneralSettings
    {
        /// <summary>
        /// Starts as an empty string, not null. Unlike RestGeneralSettings, this shape has no
        /// useServ or isExempt flags.
        /// </summary>
        private string _codServRest = "";
        private decimal _perc;
        private bool _tablePerWaiter;
        private bool _personalizeTable;
        private int _defaultEnvironment;
        /// <summary>
        /// Seeded from the same "tableLogoutSec" lookup as RestGeneralSettings, so both shapes
        /// start with the same value when built at the same time.
        /// </summary>
        private int _logoutSec = Utilities.Settings.GetValue("tableLogoutSec");

        public LoginRestGeneralSettings()
        {
        }
        public string codServRest { get => _codServRest; set => _codServRest = value; }
        public decimal perc { get => _perc; set => _perc = value; }
        public bool tablePerWaiter { get => _tablePerWaiter; set => _tablePerWaiter = value; }
        public bool personalizeTable { get => _personalizeTable; set => _personalizeTable = value; }
        public int defaultEnvironment { get => _defaultEnvironment; set => _defaultEnvironment = value; }
        public int logoutSec { get => _logoutSec; set => _logoutSec = value; }
    }
    #endregion
    #region RestPoliciesSettings

    public class RestPoliticsSettings
    {
        /// <summary>
        /// Null until assigned, because the empty constructor creates no list.
        /// </summary>
        private List<RestPolitics> _politics;
        public RestPoliticsSettings()
        {
        }

        public List<RestPolitics> politics { get => _politics; set => _politics = value; }
    }
    public class RestPolitics
    {
        private int _id;
        private string _name;
        private bool _active;
        private bool _pass;
        private bool _usePassword;
        /// <summary>
        /// Null by default. Entries are whatever strings the caller supplies, with no deduplication
        /// or format check.
        /// </summary>
        private string[] _users;
        public RestPolitics()
        {
        }

        public int id { get => _id; set => _id = value; }
        public string name { get => _name; set => _name = value; }
        public bool active { get => _active; set => _active = value; }
        public bool pass { get => _pass; set => _pass = value; }
        public bool usePassword { get => _usePassword; set => _usePassword = value; }
        public string[] users { get => _users; set => _users = value; }
    }

    #endregion
    #region PutTableState
    public class PutTableState
    {
        private int _idTable;
        private string _user;
        private string _userName;
        /// <summary>
        /// Defaults to an empty string, while user and userName stay null until set.
        /// </summary>
        private string _nameTable = "";
        public PutTableState()
        {
        }

        public int idTable { get => _idTable; set => _idTable = value; }
        public string user { get => _user; set => _user = value; }
        public string userName { get => _userName; set => _userName = value; }
        public string nameTable { get => _nameTable; set => _nameTable = value; }
    }
    #endregion
    #region

    public class PutTableMerge
    {
        /// <summary>
        /// An array of table ids that is null when unassigned. Nothing checks its length or
        /// uniqueness, so empty, single-element or duplicate arrays pass through unchanged.
        /// </summary>
        private int[] _idTable;
        private string _user;
        public PutTableMerge()
        {
        }

        public int[] idTable { get => _idTable; set => _idTable = value; }
        public string user { get => _user; set => _user = value; }
    }
    #endregion
    #region

    public class PostTranferTable
    {
        /// <summary>
        /// Both ids default to 0, and nothing here prevents the source and destination from being
        /// equal.
        /// </summary>
        private int _tableIdFrom;
        private int _tableIdTo;
        private string _userId;
        private string _stationId;
        public PostTranferTable() { }
        public int tableIdFrom { get => _tableIdFrom; set => _tableIdFrom = value; }
        public int tableIdTo { get => _tableIdTo; set => _tableIdTo = value; }
        public string userId { get => _userId; set => _userId = value; }
        public string stationId { get => _stationId; set => _stationId = value; }
    }
    #endregion
    #region

    public class PostTableCommand
    {
        private string _codUser;
        /// <summary>
        /// An int array that is null until assigned. idTable defaults to 0 and comment defaults to
        /// null.
        /// </summary>
        private int[] _command;
        private int _idTable;
        private string _comment;

        public PostTableCommand()
        {
        }

        public string codUser { get => _codUser; set => _codUser = value; }
        public int[] command { get => _command; set => _command = value; }
        public int idTable { get => _idTable; set => _idTable = value; }
        public string comment { get => _comment; set => _comment = value; }
    }
    #endregion
    #region

    public class PosTableTemp
    {
        /// <summary>
        /// capacity and envId default to 0, and the three strings stay null until set. No check
        /// ties envId to an existing Environments id.
        /// </summary>
        private int _capacity;
        private int _envId;
        private string _userId;
        private string _nameTable;
        private string _userName;

        public PosTableTemp() { }

        public int capacity { get => _capacity; set => _capacity = value; }
        public int envId { get => _envId; set => _envId = value; }
        public string userId { get => _userId; set => _userId = value; }
        public string nameTable { get => _nameTable; set => _nameTable = value; }
        public string userName { get => _userName; set => _userName = value; }
    }
    #endregion

}
}
