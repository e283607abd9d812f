/*
 * Plain property bags with no behaviour, each property reading and writing its own private field.
 * AuthTranModel is a header of codParm, modulo and parametro that owns a list of
 * AuthTranModelDetail entries. GetAuthTranWithGroup flattens one header together with one detail's
 * fields into a single record. The two login classes pair the header keys with user and password.
 * Nothing is validated, so unset strings stay null, unset ints stay 0 and unset bools stay false.
 */
using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    public class AuthTranModel
    {
        public AuthTranModel() { }

        private string _codParm;
        public string codParm
        {
            get { return _codParm; }
            set { _codParm = value; }
        }

        private int _modulo;
        public int modulo
        {
            get { return _modulo; }
            set { _modulo = value; }
        }

        private int _parametro;
        public int parametro
        {
            get { return _parametro; }
            set { _parametro = value; }
        }

        /// <summary>
        /// The constructor never creates this list, so detail is null until a caller assigns one.
        /// Code that iterates it or adds to it must first check for null or create a new list.
        /// </summary>
        private List<AuthTranModelDetail> _detail;
        public List<AuthTranModelDetail> detail
        {
            get { return _detail; }
            set { _detail = value; }
        }
    }

    /// <summary>
    /// This holds codParm again beside codParmSp, so each entry carries its own code. Nothing in
    /// these classes makes it match the codParm of the owning AuthTranModel.
    /// </summary>
    public class AuthTranModelDetail
    {
        public AuthTranModelDetail() { }

        private string _codParm;
        public string codParm
        {
            get { return _codParm; }
            set { _codParm = value; }
        }

        private int _codParmSp;
        public int codParmSp
        {
            get { return _codParmSp; }
            set { _codParmSp = value; }
        }
    }

    /// <summary>
    /// This repeats AuthTranModel's codParm, modulo and parametro as separate properties instead of
    /// inheriting them. Filling one class from the other therefore means copying each field by
    /// hand.
    /// </summary>
    public class AuthTranModelLogin
    {
        public AuthTranModelLogin() { }

        private string _codParm;
        public string codParm
        {
            get { return _codParm; }
            set { _codParm = value; }
        }

        private int _modulo;
        public int modulo
        {
            get { return _modulo; }
            set { _modulo = value; }
        }

        private int _parametro;
        public int parametro
        {
            get { return _parametro; }
            set { _parametro = value; }
        }

        private string _user;
        public string user
        {
            get { return _user; }
            set { _user = value; }
        }

        private string _password;
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
    }

    /// <summary>
    /// This is one flat row that mixes the header fields with detail fields. codParmdet is a second
    /// code string kept beside codParm, and codParmSp also appears in AuthTranModelDetail.
    /// Rebuilding an AuthTranModel from several of these rows means grouping them and filling its
    /// detail list yourself.
    /// </summary>
    public class GetAuthTranWithGroup
    {
        public GetAuthTranWithGroup() { }

        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _codParm;
        public string codParm
        {
            get { return _codParm; }
            set { _codParm = value; }
        }

        private int _modulo;
        public int modulo
        {
            get { return _modulo; }
            set { _modulo = value; }
        }

        private int _parametro;
        public int parametro
        {
            get { return _parametro; }
            set { _parametro = value; }
        }

        /// <summary>
        /// Because activo is a plain bool, an unset value reads as false. It cannot be told apart
        /// from a row that was explicitly set to inactive.
        /// </summary>
        private bool _activo;
        public bool activo
        {
            get { return _activo; }
            set { _activo = value; }
        }

        private string _codParmdet;
        public string codParmdet
        {
            get { return _codParmdet; }
            set { _codParmdet = value; }
        }

        private int _codParmSp;
        public int codParmSp
        {
            get { return _codParmSp; }
            set { _codParmSp = value; }
        }
    }

    /// <summary>
    /// This has exactly the same five members as AuthTranModelLogin, but the two types are
    /// unrelated. An instance of one cannot be cast or passed as the other, and its values must be
    /// copied property by property.
    /// </summary>
    public class AuthTranModelLoginOffline
    {
        public AuthTranModelLoginOffline() { }

        private string _codParm;
        public string codParm
        {
            get { return _codParm; }
            set { _codParm = value; }
        }

        private int _modulo;
        public int modulo
        {
            get { return _modulo; }
            set { _modulo = value; }
        }

        private int _parametro;
        public int parametro
        {
            get { return _parametro; }
            set { _parametro = value; }
        }

        private string _user;
        public string user
        {
            get { return _user; }
            set { _user = value; }
        }

        private string _password;
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
    }
}
