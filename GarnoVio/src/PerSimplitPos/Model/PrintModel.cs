using System.Collections.Generic;

namespace GarnoVio.PerSimplitPos.Model
{
    public class LImp
    {
        public string id { get; set; }
        public string descrip { get; set; }
        public bool act { get; set; }
    }
    public class ConfigModel
    {
        public int Fabricante { get; set; }
        public string Puerto { get; set; }
        public int Model { get; set; }
        public string sModel { get; set; }
        public bool UpFirm { get; set; }
        public bool Supervisar { get; set; }
        public bool CMDGen { get; set; }
        /// <summary>
        /// The printer list shares its name with its element type LImp.
        /// </summary>
        public List<LImp> LImp { get; set; }
        public bool Copia { get; set; }
        public int MaxItSt { get; set; }
        public int Decim { get; set; }
        /// <summary>
        /// The iPag type comes from the GarnoVio.Spooler.DTO namespace and is not one of the models
        /// declared here.
        /// </summary>
        public GarnoVio.Spooler.DTO.iPag iPag { get; set; }
    }
}
