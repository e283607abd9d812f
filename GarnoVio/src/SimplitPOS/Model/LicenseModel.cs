/*
 * Plain property bags for licence activation: PostLicense and PostLicenseCode carry the same two
 * string fields to send a key, and LicenseResp or the smaller LicenseRespV2 receive the result,
 * with StationList and Addons as list items.
 */
using System;
using System.Collections.Generic;
using BraneNix.DTO;

namespace GarnoVio.SimplitPOS.Model
{
    /// <summary>
    /// The outer class has no members of its own and only groups the nested types, so callers name
    /// them as LicenseModel.PostLicense and so on.
    /// </summary>
    public class LicenseModel
    {        
        public class PostLicense
        {
            public string keyLic { get; set; }
            public string codAliCom { get; set; }
        }

        public class PostLicenseCode
        {            
            public string codAliCom { get; set; }
            // Licence key being activated.
            public string keyLic { get; set; }
        }

        public class LicenseResp
        {
            public int licDays { get; set; }
            public DateTime vencDate { get; set; }
            public List<TSucursalDTO> office { get; set; }
            public string license { get; set; }
            public string codSucu { get; set; }
            public string nameSucu { get; set; }
            public int stationQty { get; set; }
            public List<StationList> stationList { get; set; }
            public List<Addons> addons { get; set; }
        }

        /// <summary>
        /// Holds only the first four fields of LicenseResp, with no station or add-on data.
        /// </summary>
        public class LicenseRespV2
        {
            public int licDays { get; set; }
            public DateTime vencDate { get; set; }
            public List<TSucursalDTO> office { get; set; }
            public string license { get; set; }
        }

        public class StationList
        {
            public string stationId { get; set; }
            public int status { get; set; }
        }

        public class Addons
        {            
            public string id { get; set; }
            public int name { get; set; }
            public int status { get; set; }
        }
        
    }
    
}
