/*
 * Plain data holders with no logic. AuthorizationModel only groups two nested classes:
 * Authorization carries id, facType, codUsu and a valid flag, and GetAuth carries the valid flag
 * alone. Every property reads and writes its private field directly, so nothing is checked or
 * converted.
 */
namespace GarnoVio.SimplitPOS.Model
{
    public class AuthorizationModel
    {
        public AuthorizationModel() { }

        /// <summary>
        /// The empty constructor sets nothing, so the strings stay null and valid stays false until
        /// they are assigned.
        /// </summary>
        public class Authorization
        {
            public Authorization() { }

            private string _id;
            public string id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _facType;
            public string facType
            {
                get { return _facType; }
                set { _facType = value; }
            }

            private string _codUsu;
            public string codUsu
            {
                get { return _codUsu; }
                set { _codUsu = value; }
            }

            private bool _valid;
            public bool valid
            {
                get { return _valid; }
                set { _valid = value; }
            }
        }

        public class GetAuth
        {
            public GetAuth() { }

            private bool _valid;
            public bool valid
            {
                get { return _valid; }
                set { _valid = value; }
            }
        }
    }
}
