namespace GarnoVio.Project.Model
{
    /// <summary>Licence data of a master sync request (TOffline_Controller.SyncMasterSP): serial number and licence GUID.</summary>
    public class TinMasterSP_Forsync_DTO
    {
        public string Sno { get; set; }
        public string cGUIDLicense { get; set; }
    }
}
