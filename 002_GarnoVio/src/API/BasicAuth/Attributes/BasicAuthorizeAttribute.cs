using Microsoft.AspNetCore.Mvc;
using System;

namespace API.BasicAuth.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BasicAuthorizeAttribute : TypeFilterAttribute
    {
        /// <summary>
        /// The realm is passed to the BasicAuthorizeFilter constructor through Arguments; null
        /// means no realm.
        /// </summary>
        public BasicAuthorizeAttribute(string realm = null) : base(typeof(BasicAuthorizeFilter))
        {
            Arguments = new object[] { realm };
        }
    }
}
