using Microsoft.AspNetCore.Mvc;
using System;

namespace API.BasicAuth.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BasicAuthorizeAttribute : TypeFilterAttribute
    {
        /// <summary>
        /// The realm is passed to the BasicAuthorizeFilter constructor through Arguments; no realm
        /// goes as "" (the filter factory cannot take a null argument).
        /// </summary>
        public BasicAuthorizeAttribute(string realm = null) : base(typeof(BasicAuthorizeFilter))
        {
            Arguments = new object[] { realm ?? "" };
        }
    }
}
