/*
 * Holds one dining table as a mutable record: position, capacity, environment, occupancy counters,
 * assigned waiters, timestamps and a master-table link. Each value sits behind a plain get/set
 * property over a private backing field. The constructor seeds three fields, and every other field
 * keeps its type default until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class RestTable
    {
        private int _id;
        private string _codTable;
        private int _capacity;
        private decimal _coordinatesX;
        private decimal _coordinatesY;
        private string _name;
        private int _idEnvironment;
        private int _states;
        private int _diners;
        private string _user;
        private string _username;
        private bool _status;
        private List<Waiter_Model> _waiters;
        private DateTime _date;
        private DateTime _DateLastOrder;
        private string _MasterTable;
        private bool _isTemp;

        /// <summary>
        /// _username starts as an empty string rather than null. _status is true whenever the
        /// "useTableService" lookup is nonzero, so 1 or -1 give true and 0 gives false.
        /// DateLastOrder is stamped with local time here, so a table never given an order time
        /// reports its creation time. The strings name, user, codTable and MasterTable stay null,
        /// and date stays DateTime.MinValue.
        /// </summary>
        public RestTable()
        {
            _username = "";
            _status = Utilities.Settings.GetValue("useTableService") != 0;
            _DateLastOrder = DateTime.Now;
        }

        public int id { get => _id; set => _id = value; }
        public string codTable { get => _codTable; set => _codTable = value; }
        public int capacity { get => _capacity; set => _capacity = value; }
        public decimal coordinatesX { get => _coordinatesX; set => _coordinatesX = value; }
        public decimal coordinatesY { get => _coordinatesY; set => _coordinatesY = value; }
        public string name { get => _name; set => _name = value; }
        public int idEnvironment { get => _idEnvironment; set => _idEnvironment = value; }
        public int states { get => _states; set => _states = value; }
        public int diners { get => _diners; set => _diners = value; }
        public string user { get => _user; set => _user = value; }
        public string username { get => _username; set => _username = value; }
        public bool status { get => _status; set => _status = value; }
        /// <summary>
        /// Waiters is null until assigned, because the constructor never creates a list, so callers
        /// must null-check before enumerating.
        /// </summary>
        public List<Waiter_Model> waiters { get => _waiters; set => _waiters = value; }
        public DateTime date { get => _date; set => _date = value; }
        public DateTime DateLastOrder { get => _DateLastOrder; set => _DateLastOrder = value; }
        public string MasterTable { get => _MasterTable; set => _MasterTable = value; }
        public bool isTemp { get => _isTemp; set => _isTemp = value; }
    }
}
