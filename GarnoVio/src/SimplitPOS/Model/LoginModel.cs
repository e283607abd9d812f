/*
 * Groups login data shapes as nested classes: a user id to check, a credential pair with
 * validation attributes, company details with its office list, and a PIN.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.SimplitPOS.Model
{
    public class LoginModel
    {
        public class ValidateUser
        {
            public string userId { get; set; }                        
        }

        public class GetLogin
        {
            /// <summary>
            /// These attributes only act where DataAnnotations validation runs, capping the user id
            /// at 10 characters and the password at 60.
            /// </summary>
            [Required]
            [MaxLength(10)]
            public string userId { get; set; }
            [Required]
            [MaxLength(60)]
            public string password { get; set; }
        }

        public class GetCompany
        {
            public string companyId { get; set; }
            [MaxLength(60)]
            public string companyName { get; set; }            
            public List<officeList> officeList { get; set; }            
            public DateTime dateVenc { get; set; }
            public int days { get; set; }
        }

        public class officeList
        {
            public string id { get; set; }
            [MaxLength(60)]
            public string name { get; set; }
        }

        public class PinModel
        {
            public string Pin { get; set; }
        }
    }
}
