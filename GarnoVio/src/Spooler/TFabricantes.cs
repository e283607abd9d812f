namespace GarnoVio.Spooler
{
    // Printer makers and countries as TPublic and the drivers compare them. Config.Fabricante is
    // one number read under four names: the maker list (TFabricantes), the per-document switch
    // (TFabricante), the report switch (TModeloSpooler) and the integration switch (TTipoFactory);
    // each name stands for the same maker, so each has the same number. TPublic.ReportZ switches
    // were written with bare numbers (0 TheFactory, 2 Bematech, 3 SeWoo), which fixes them. The
    // countries are the Config.Pais codes the drivers check against their own (PaisInterno).

    public enum TFabricantes
    {
        Tomza = 0,
        GarnoVio = 1,
        Bematech = 2,
        Sewoo = 3,
        C4000 = 4,
        FiscalPrinter = 5
    }

    public enum TTipoFactory
    {
        fabsucre = (int)TFabricantes.Tomza,
        fabc4000 = (int)TFabricantes.C4000,
        fabfiscalprinter = (int)TFabricantes.FiscalPrinter
    }

    public enum TModeloSpooler : byte
    {
        THKA_V2 = (byte)TFabricantes.Tomza,
        BEMA_III = (byte)TFabricantes.Bematech,
        SE_WOO = (byte)TFabricantes.Sewoo
    }

    public static class TFabricante
    {
        public const int TFabActive = (int)TFabricantes.Tomza;
        public const int TFabBematech = (int)TFabricantes.Bematech;
        public const int TFabSeWoo = (int)TFabricantes.Sewoo;
    }

    public static class TPais
    {
        public const string Venezuela = "VE";
        public const string RepublicaDominicana = "DO";
        public const string Panamá = "PA";
    }

    /// <summary>
    /// Printer models as the printer reports them (ModeloImp).
    /// </summary>
    public static class THAS
    {
        public const string _51LZ = "51LZ";
        public const string _51L8 = "51L8";
        public const string _51LJ = "51LJ";
        public const string _80H8 = "80H8";
        public const string _80H7 = "80H7";
        public const string _80L1 = "80L1";
        public const string _E71 = "E71";
        public const string _E71Plus = "E71PLUS";
        public const string ECX7FA = "ECX7FA";
    }

    /// <summary>
    /// Protocols of the TheFactory (Active) printers (Config.Prot_Active); the default is the only one
    /// the print switch names.
    /// </summary>
    public static class TProtocolo_Active
    {
        public const int T2DF801 = 0;
    }
}
