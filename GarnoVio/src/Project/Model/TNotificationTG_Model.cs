/*
 * Groups plain data holders as public nested classes under one outer class, which has no fields of
 * its own. Each nested class is only private backing fields behind get/set properties, with no
 * validation, so whatever a caller assigns is returned unchanged. Several classes repeat the same
 * members (codParm, modulo, parametro, userTG, token, tgid, data2, user) as separate declarations
 * with no shared base class, so a change to one copy never reaches the others. Nested types keep
 * no link to an outer instance and are created directly, for example new
 * TNotificationTG_Model.PostToken().
 */
namespace GarnoVio.Project.Model
{
    public class TNotificationTG_Model
    {
        public void SetKey()
        {
        }

        public void GetKey()
        {
        }

        ~TNotificationTG_Model()
        {
        }

        /// <summary>
        /// Three string properties with no initializers, so each reads null until a caller sets it.
        /// Note that stationId starts null here but starts as an empty string in SendNotification.
        /// </summary>
        public class PostToken
        {
            /// <summary>
            /// DebuggerBrowsable Never hides this backing field in the debugger's variable windows,
            /// so only the matching property shows there. The attribute does not change reading or
            /// writing at run time, and the same pattern applies to every backing field in this
            /// file.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _userTG;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _codUser;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _stationId;
            public string userTG
            {
                get
                {
                    return _userTG;
                }
                set
                {
                    _userTG = value;
                }
            }
            public string codUser
            {
                get
                {
                    return _codUser;
                }
                set
                {
                    _codUser = value;
                }
            }
            public string stationId
            {
                get
                {
                    return _stationId;
                }
                set
                {
                    _stationId = value;
                }
            }
        }

        /// <summary>
        /// Mixes starting states: id is 0, userTG and token are null, data1 and data2 are empty
        /// strings, and status, tgid and levelid take values computed by a call when each instance
        /// is constructed.
        /// </summary>
        public class GetUserToken
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _id;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _userTG;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _token;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _status = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83355);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _tgid = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83359);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _data1 = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _data2 = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _levelid = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83363);
            public int id
            {
                get
                {
                    return _id;
                }
                set
                {
                    _id = value;
                }
            }
            public string userTG
            {
                get
                {
                    return _userTG;
                }
                set
                {
                    _userTG = value;
                }
            }
            public string token
            {
                get
                {
                    return _token;
                }
                set
                {
                    _token = value;
                }
            }
            /// <summary>
            /// The setter accepts any int with no range check and overwrites the value computed at
            /// construction.
            /// </summary>
            public int status
            {
                get
                {
                    return _status;
                }
                set
                {
                    _status = value;
                }
            }
            public long tgid
            {
                get
                {
                    return _tgid;
                }
                set
                {
                    _tgid = value;
                }
            }
            public string data1
            {
                get
                {
                    return _data1;
                }
                set
                {
                    _data1 = value;
                }
            }
            public string data2
            {
                get
                {
                    return _data2;
                }
                set
                {
                    _data2 = value;
                }
            }
            /// <summary>
            /// levelid has no link to the Level class below. It is only an int that starts from its
            /// own computed value.
            /// </summary>
            public int levelid
            {
                get
                {
                    return _levelid;
                }
                set
                {
                    _levelid = value;
                }
            }
        }

        /// <summary>
        /// Holds the same userTG and token pair as GetUserToken, but as separate declarations. Both
        /// start null, and there is no conversion between the two classes.
        /// </summary>
        public class VerificateToken
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _userTG;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _token;
            public string userTG
            {
                get
                {
                    return _userTG;
                }
                set
                {
                    _userTG = value;
                }
            }
            public string token
            {
                get
                {
                    return _token;
                }
                set
                {
                    _token = value;
                }
            }
        }

        /// <summary>
        /// Carries only tgid, which defaults to 0, so a reader cannot tell an unset value from an
        /// explicit 0.
        /// </summary>
        public class ResponseVerificateToken
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _tgid = 0;

            public long tgid
            {
                get
                {
                    return _tgid;
                }
                set
                {
                    _tgid = value;
                }
            }
        }

        /// <summary>
        /// codParm starts null, while modulo and parametro start at 0. SendNotificationToApi starts
        /// its codParm at "", so a null check on codParm behaves differently between the two
        /// classes.
        /// </summary>
        public class Level
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _codParm;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _modulo = 0;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _parametro = 0;
            public string codParm
            {
                get
                {
                    return _codParm;
                }
                set
                {
                    _codParm = value;
                }
            }
            public int modulo
            {
                get
                {
                    return _modulo;
                }
                set
                {
                    _modulo = value;
                }
            }
            public int parametro
            {
                get
                {
                    return _parametro;
                }
                set
                {
                    _parametro = value;
                }
            }
        }

        /// <summary>
        /// Begins with the same three fields as Level, declared again rather than inherited. These
        /// are followed by identity, text and timing fields. Apart from codParm, every string field
        /// here starts as "".
        /// </summary>
        public class SendNotification
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _codParm;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _modulo = 0;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _parametro = 0;
            /// <summary>
            /// userId is a string here, whereas SendNotificationToApi holds user as a long. Moving
            /// a value between them needs an explicit conversion, and that conversion fails on
            /// non-numeric text.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _userId = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _stationId = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _source = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _message = "";
            /// <summary>
            /// templateType and timeRequest take their starting values from the same call with
            /// different arguments. Because field initializers run in declaration order,
            /// templateType is computed first on each construction.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _templateType = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83367);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _timeRequest = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83371);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _uniqueSpId = "";
            public string codParm
            {
                get
                {
                    return _codParm;
                }
                set
                {
                    _codParm = value;
                }
            }
            public int modulo
            {
                get
                {
                    return _modulo;
                }
                set
                {
                    _modulo = value;
                }
            }
            public int parametro
            {
                get
                {
                    return _parametro;
                }
                set
                {
                    _parametro = value;
                }
            }
            public string userId
            {
                get
                {
                    return _userId;
                }
                set
                {
                    _userId = value;
                }
            }
            public string stationId
            {
                get
                {
                    return _stationId;
                }
                set
                {
                    _stationId = value;
                }
            }
            public string source
            {
                get
                {
                    return _source;
                }
                set
                {
                    _source = value;
                }
            }
            public string message
            {
                get
                {
                    return _message;
                }
                set
                {
                    _message = value;
                }
            }
            public int templateType
            {
                get
                {
                    return _templateType;
                }
                set
                {
                    _templateType = value;
                }
            }
            public int timeRequest
            {
                get
                {
                    return _timeRequest;
                }
                set
                {
                    _timeRequest = value;
                }
            }
            /// <summary>
            /// uniqueSpId starts as "", so it reads empty rather than null until assigned.
            /// </summary>
            public string uniqueSpId
            {
                get
                {
                    return _uniqueSpId;
                }
                set
                {
                    _uniqueSpId = value;
                }
            }
        }

        /// <summary>
        /// Every string field here starts as "", so none of its string properties reads null unless
        /// null is assigned explicitly. This is unlike Level and SendNotification, whose codParm
        /// starts null.
        /// </summary>
        public class SendNotificationToApi
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _codParm = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _modulo = 0;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _parametro = 0;
            /// <summary>
            /// user is a long computed once per construction. Any later assignment replaces it with
            /// no check against tgid or other fields.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _user = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83375);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _stageId = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _source = "";
            /// <summary>
            /// The call's result is compared with 0, so any nonzero result makes withConfirm start
            /// true and 0 makes it start false. For example, a result of 3 gives true and a result
            /// of 0 gives false.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private bool _withConfirm = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83379) != 0;
            /// <summary>
            /// templateType here is a separate field from SendNotification.templateType and is
            /// seeded by a call with its own argument. The two classes can therefore start with
            /// different template values.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private int _templateType = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83383);
            /// <summary>
            /// tgid starts at literal 0 here, while GetUserToken and getPermissonTEMPORAL compute
            /// their starting tgid.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _tgid = 0;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _data2 = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _message = "";
            /// <summary>
            /// nroLot is stored as a string, so any leading zeros or non-digit characters are kept
            /// exactly as assigned.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _nroLot = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _boffice = "";
            public string codParm
            {
                get
                {
                    return _codParm;
                }
                set
                {
                    _codParm = value;
                }
            }
            public int modulo
            {
                get
                {
                    return _modulo;
                }
                set
                {
                    _modulo = value;
                }
            }
            public int parametro
            {
                get
                {
                    return _parametro;
                }
                set
                {
                    _parametro = value;
                }
            }
            public long user
            {
                get
                {
                    return _user;
                }
                set
                {
                    _user = value;
                }
            }
            public string stageId
            {
                get
                {
                    return _stageId;
                }
                set
                {
                    _stageId = value;
                }
            }
            public string source
            {
                get
                {
                    return _source;
                }
                set
                {
                    _source = value;
                }
            }
            public bool withConfirm
            {
                get
                {
                    return _withConfirm;
                }
                set
                {
                    _withConfirm = value;
                }
            }
            public int templateType
            {
                get
                {
                    return _templateType;
                }
                set
                {
                    _templateType = value;
                }
            }
            public long tgid
            {
                get
                {
                    return _tgid;
                }
                set
                {
                    _tgid = value;
                }
            }
            public string data2
            {
                get
                {
                    return _data2;
                }
                set
                {
                    _data2 = value;
                }
            }
            public string message
            {
                get
                {
                    return _message;
                }
                set
                {
                    _message = value;
                }
            }
            public string nroLot
            {
                get
                {
                    return _nroLot;
                }
                set
                {
                    _nroLot = value;
                }
            }
            public string boffice
            {
                get
                {
                    return _boffice;
                }
                set
                {
                    _boffice = value;
                }
            }
        }

        /// <summary>
        /// Pairs a long user, computed at construction, with an empty data2 string. It has no tgid,
        /// unlike getPermissonTEMPORAL.
        /// </summary>
        public class GetUsersAuthorize
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _user = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83387);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _data2 = "";
            public long user
            {
                get
                {
                    return _user;
                }
                set
                {
                    _user = value;
                }
            }
            public string data2
            {
                get
                {
                    return _data2;
                }
                set
                {
                    _data2 = value;
                }
            }
        }

        /// <summary>
        /// Has the same data2 and user members as GetUsersAuthorize plus tgid. user and tgid are
        /// each computed once per construction, with distinct call arguments.
        /// </summary>
        public class getPermissonTEMPORAL
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private string _data2 = "";
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _user = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83391);
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private long _tgid = A.cf4f07f3745f88504fdb5d5cb65397a24.c71869971c6ecf7bddc416cb2b436a334(83395);
            public string data2
            {
                get
                {
                    return _data2;
                }
                set
                {
                    _data2 = value;
                }
            }
            public long user
            {
                get
                {
                    return _user;
                }
                set
                {
                    _user = value;
                }
            }
            public long tgid
            {
                get
                {
                    return _tgid;
                }
                set
                {
                    _tgid = value;
                }
            }
        }
    }
}
