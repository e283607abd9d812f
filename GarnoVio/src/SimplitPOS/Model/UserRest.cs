using System.Collections.Generic;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>Restaurant side of a user (User.PostUser/PostUserRest.UserRest): the politics the user may run and the PIN row read back for checks.</summary>
    public class UserRest
    {
        /// <summary>Politics of a restaurant user, kept encrypted with the user.</summary>
        public class PostUserRest
        {
            public List<PoliticsUserRest> RestPolitics { get; set; } = new List<PoliticsUserRest>();
        }

        /// <summary>One politic: whether it is allowed, and whether it asks for the password.</summary>
        public class PoliticsUserRest
        {
            public int id { get; set; }
            public string name { get; set; }
            public bool active { get; set; }
            public bool pass { get; set; }
            public bool usePassword { get; set; }
        }

        /// <summary>PIN and politic id a restaurant user authorizes with.</summary>
        public class RestPIN
        {
            public string PIN { get; set; }
            public int Id { get; set; }
        }

        /// <summary>PIN a restaurant user logs in with.</summary>
        public class LoginPIN
        {
            public string PIN { get; set; }
        }

        /// <summary>User row of the PIN check (UserDAL.VerificatePIN); the PIN is stored encrypted.</summary>
        public class GetUser
        {
            public string id { get; set; }
            public string name { get; set; }
            public string PIN { get; set; }
            // Columns of the user rows UserDAL reads (ERP user with its POS data): Key holds the encrypted
            // SAINT level, Politics the encrypted restaurant politics (PostUserRest).
            public string Id { get; set; }
            public string CodSucu { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string sellerId { get; set; }
            public bool Active { get; set; }
            public int? TipoUser { get; set; }
            public string Key { get; set; }
            public string Politics { get; set; }
        }
    }
}
