namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Values of the cash-movement BLL (TMovement_BLL): its numeric flags and codes (Layer7End) and
    /// its texts, SQL marks and formats (Layer8End). The values are hidden and are not decoded here:
    /// every member returns its type's default, 0 or "" (see README, "Hidden values").
    /// </summary>
    public static class Layer7End
    {
        public static int Layer7End22_Lang0End18 { get { return 0; } }
        public static int Layer7End22_Lang0End30 { get { return 0; } }
        public static int Layer7End22_Lang0End33 { get { return 0; } }
        public static int Layer7End22_Lang0End37 { get { return 0; } }
        public static int Layer7End22_Lang0End39 { get { return 0; } }
        public static int Layer7End22_Lang0End41 { get { return 0; } }
        public static int Layer7End22_Lang0End43 { get { return 0; } }
        public static int Layer7End22_Lang0End45 { get { return 0; } }
        public static int Layer7End22_Lang0End47 { get { return 0; } }
        public static int Layer7End22_Lang0End79 { get { return 0; } }
        public static int Layer7End22_Lang0End82 { get { return 0; } }
    }

    public static class Layer8End
    {
        public static string Layer8End24End31 { get { return ""; } }
        public static string Layer8End24End53 { get { return ""; } }
        public static string Layer8End24End56 { get { return ""; } }
        public static string Layer8End24End59 { get { return ""; } }
        public static string Layer8End24End63 { get { return ""; } }
        public static string Layer8End24End66 { get { return ""; } }
        public static string Layer8End24End72 { get { return ""; } }
        public static string Layer8End3End86 { get { return ""; } }
        public static string Layer8End98End5201End14 { get { return ""; } }
        public static string Layer8End98End5202End3 { get { return ""; } }
        public static string Layer8End98End5202End81 { get { return ""; } }
        public static string Layer8End98End5203End16 { get { return ""; } }
        public static string Layer8End98End5205End28 { get { return ""; } }
        public static string Layer8End98End5205End51 { get { return ""; } }
        public static string Layer8End98End5210End99 { get { return ""; } }
        public static string Layer8End98End5213End15 { get { return ""; } }
        public static string Layer8End98End5213End88 { get { return ""; } }
        public static string Layer8End98End5214End20 { get { return ""; } }
        public static string Layer8End98End5214End23 { get { return ""; } }
        public static string Layer8End98End5214End5 { get { return ""; } }
        public static string Layer8End98End5215End119 { get { return ""; } }
        public static string Layer8End98End5215End26 { get { return ""; } }
        public static string Layer8End98End5215End51 { get { return ""; } }
        public static string Layer8End98End5215End85 { get { return ""; } }
        public static string Layer8End98End5239End36 { get { return ""; } }
    }
}
