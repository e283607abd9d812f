namespace GarnoVio.SimplitPOS.Util
{
    /// <summary>
    /// Texts that say where a controller error happened: layer (CTRL, DAL ...), controller, action
    /// and HTTP verb, e.g. "CTRL/Pin/PostPin (post)". They go into the developer detail of the
    /// answer (sMensajeDev), not into the message the user sees.
    /// </summary>
    public static class THelperErrorController
    {
        /// <summary>Where an error happened: "layer/controller/action (verb)".</summary>
        public static string TError(string sLayer, string sController, string sAction, string sVerb)
        {
            string sWhere = Join(sLayer, sController, sAction);
            return string.IsNullOrEmpty(sVerb) ? sWhere : sWhere + " (" + sVerb + ")";
        }

        /// <summary>
        /// Message for a request body that is missing or has no properties:
        /// "layer/controller/action: the request body is empty" (with the body type when it is known).
        /// </summary>
        public static string TErrorPropiedades(string sLayer, string sController, string sAction, object obj)
        {
            string sWhere = Join(sLayer, sController, sAction);
            string sWhat = obj == null ? "the request body is empty" : "the request body " + obj.GetType().Name + " lacks required properties";
            return sWhere + ": " + sWhat;
        }

        static string Join(string sLayer, string sController, string sAction)
        {
            return (sLayer ?? "") + "/" + (sController ?? "") + "/" + (sAction ?? "");
        }
    }
}
