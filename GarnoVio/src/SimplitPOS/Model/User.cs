/*
 * Defines request shapes for user data, nested in an otherwise empty User class: PostUser and
 * PostUserRest carry the same fields, defaults and DataAnnotations rules, while LoginSP carries
 * only a user and a password. The rules take effect only where something validates these
 * attributes; the setters accept any value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GarnoVio.Project.Model;

namespace GarnoVio.SimplitPOS.Model
{
    public class User
    {
        public User()
        {
        }

        public class PostUser
        {
            private string _id;
            private string _name;
            private string _password;
            private string _passwordCheck;
            private string _email;
            private string _phone;
            private UserLevel_Model _saintLevel;
            private string _sellerId;
            private bool _Active;
            private int? _TipoUser;
            private UserRest.PostUserRest _UserRest;

            /// <summary>
            /// Fills the optional fields with empty strings and a fresh level object so a new
            /// instance has no nulls there; id and name stay null, so their Required checks fail
            /// until set.
            /// </summary>
            public PostUser()
            {
                _password = "";
                _passwordCheck = "";
                _email = "";
                _phone = "";
                _saintLevel = new UserLevel_Model();
                _sellerId = "";
                this._Active = false;
                // The user type defaults to the numeric value of UsuarioEnum.Seller; being
                // nullable, it can still be cleared.
                this._TipoUser = Convert.ToInt32(UsuarioEnum.Seller);
            }

            /// <summary>
            /// Required rejects null, empty and all-whitespace values, and StringLength caps the id
            /// at ten characters.
            /// </summary>
            [StringLength(10)]
            [Required]
            public string id { get => _id; set => _id = value; }

            [Required]
            [StringLength(50)]
            public string name { get => _name; set => _name = value; }
            public string password { get => _password; set => _password = value; }

            /// <summary>
            /// Compare fails unless this equals password; both start empty, so a fresh object
            /// passes.
            /// </summary>
            [Compare("password")]
            public string passwordCheck { get => _passwordCheck; set => _passwordCheck = value; }

            /// <summary>
            /// Accepts letters, digits, underscore, plus or hyphen in dot-joined runs, then @, then
            /// labels ending in a dot and two or more letters; a domain with no dot, or a last part
            /// of one letter, fails. Null or empty values skip the pattern.
            /// </summary>
            [RegularExpression(@"^[_a-zA-Z0-9+-]+(\.[_a-zA-Z0-9+-]+)*@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*(\.[a-zA-Z]{2,})$")]
            [StringLength(50)]
            public string email { get => _email; set => _email = value; }

            [StringLength(50)]
            public string phone { get => _phone; set => _phone = value; }
            public UserLevel_Model saintLevel { get => _saintLevel; set => _saintLevel = value; }
            public string sellerId { get => _sellerId; set => _sellerId = value; }
            public bool Active { get => _Active; set => _Active = value; }
            public Nullable<int> TipoUser { get => _TipoUser; set => _TipoUser = value; }

            /// <summary>
            /// This is the PostUserRest nested in UserRest, a different type from
            /// User.PostUserRest; it starts as null.
            /// </summary>
            public UserRest.PostUserRest UserRest { get => _UserRest; set => _UserRest = value; }
        }


        /// <summary>
        /// Holds login credentials with no validation attributes, so nothing here rejects null or
        /// empty values.
        /// </summary>
        public class LoginSP
        {
            string _user;
            private string _password;

            public LoginSP()
            {
            }

            public string user { get => _user; set => _user = value; }
            public string password { get => _password; set => _password = value; }
        }

        /// <summary>
        /// Mirrors PostUser field for field; both must change together to validate alike.
        /// </summary>
        public class PostUserRest
        {
            private string _id;
            private string _name;
            private string _password;
            private string _passwordCheck;
            private string _email;
            private string _phone;
            private UserLevel_Model _saintLevel;
            private string _sellerId;
            private bool _Active;
            private int? _TipoUser;
            private UserRest.PostUserRest _UserRest;

            public PostUserRest()
            {
                _password = "";
                _passwordCheck = "";
                _email = "";
                _phone = "";
                _saintLevel = new UserLevel_Model();
                _sellerId = "";
                this._Active = false;
                this._TipoUser = Convert.ToInt32(UsuarioEnum.Seller);
            }

            [StringLength(10)]
            [Required]
            public string id { get => _id; set => _id = value; }

            [StringLength(50)]
            [Required]
            public string name { get => _name; set => _name = value; }
            public string password { get => _password; set => _password = value; }

            [Compare("password")]
            public string passwordCheck { get => _passwordCheck; set => _passwordCheck = value; }

            /// <summary>
            /// The rules here are the same as PostUser.email: letters of either case, a plus sign
            /// allowed, an ending of two or more letters, and empty values allowed.
            /// </summary>
            [RegularExpression(@"^[_a-zA-Z0-9+-]+(\.[_a-zA-Z0-9+-]+)*@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*(\.[a-zA-Z]{2,})$")]
            [StringLength(50)]
            public string email { get => _email; set => _email = value; }

            [StringLength(50)]
            public string phone { get => _phone; set => _phone = value; }
            public UserLevel_Model saintLevel { get => _saintLevel; set => _saintLevel = value; }
            public string sellerId { get => _sellerId; set => _sellerId = value; }
            public bool Active { get => _Active; set => _Active = value; }
            public Nullable<int> TipoUser { get => _TipoUser; set => _TipoUser = value; }

            public UserRest.PostUserRest UserRest { get => _UserRest; set => _UserRest = value; }
        }
    }
}
