namespace GarnoVio.Project
{
    /// <summary>
    /// Texts of the fiscal-printer types BLL (TPrintIF_BLL), read by number. The values are hidden
    /// and are not decoded here: every member returns "" (see README, "Hidden values").
    /// </summary>
    public static class TMsg_Api
    {
        public static string o_56923 { get { return ""; } }
        public static string o_2677576 { get { return ""; } }
        public static string o_3508568 { get { return ""; } }
        public static string o_3508573 { get { return ""; } }
        public static string o_4008672 { get { return ""; } }
        public static string o_4008725 { get { return ""; } }
        public static string o_4008766 { get { return ""; } }
        public static string o_4008789 { get { return ""; } }
        public static string o_4008806 { get { return ""; } }
        public static string o_4008817 { get { return ""; } }
        public static string o_4008890 { get { return ""; } }
        public static string o_4008957 { get { return ""; } }
    }
}
