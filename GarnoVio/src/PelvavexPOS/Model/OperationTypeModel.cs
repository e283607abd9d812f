/*
 * Wraps GetOperationType, a flat record of five string properties (id, name, tclass, opType,
 * range) with no parsing or validation.
 */
namespace GarnoVio.PelvavexPOS.Model
{
    public class OperationTypeModel
    {
        public class GetOperationType
        {
            private string _sid;
            private string _sname;
            private string _stclass;
            private string _soptype;
            private string _srange;

            public GetOperationType()
            {
            }
            public string id { get => _sid; set => _sid = value; }
            public string name { get => _sname; set => _sname = value; }
            public string tclass { get => _stclass; set => _stclass = value; }
            public string opType { get => _soptype; set => _soptype = value; }
            /// <summary>
            /// range is stored as a plain string, so nothing here parses or checks its format;
            /// unset properties read null.
            /// </summary>
            public string range { get => _srange; set => _srange = value; }
        }
    }
}
