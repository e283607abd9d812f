namespace GarnoVio.SimplitPOS
{
    /// <summary>Defaults of a new station's configuration (ConfigStationModel).</summary>
    public static class TInternalConfig
    {
        public static int Config_station_daysAutoLogin = 0;
        public static int Config_station_useDigitalKeyBoard = 0;
        public static bool Config_station_requestQtyOnRead = false;
        public static int Config_station_typePrintConsig = 0;
        public static int Config_station_opencashDrawer = 0;
        public static int Config_station_formulaControl = 0;
    }
}
