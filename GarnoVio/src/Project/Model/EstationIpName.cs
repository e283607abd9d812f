/*
 * Groups two nested data shapes. One is a station record with a long id, name, IP and active flag,
 * whose name and ip are required under DataAnnotations validation. The other is an encrypt-list
 * row pairing an Int32 id with a station id and a key string.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.Project.Model
{
    public class EstationIpName
    {
        public EstationIpName()
        {

        }


        public class GetStationIpName
        {
            private long _id;
            private string _name;
            private string _ip;
            private bool _active;

            public GetStationIpName()
            {
                // active starts true only when R_Kernel.DEFICIENT_VALUE is nonzero, and any later
                // set of active overrides it.
                _active = R_Kernel.DEFICIENT_VALUE != 0;
            }

            public long id { get { return _id; } set { _id = value; } }
            /// <summary>
            /// Required also rejects an empty string here, because AllowEmptyStrings defaults to
            /// false.
            /// </summary>
            [Required]
            public String name { get { return _name; } set { _name = value; } }
            [Required]
            public String ip { get { return _ip; } set { _ip = value; } }
            public bool active { get { return _active; } set { _active = value; } }
        }

        public class GetStationListEncrypt
        {
            private Int32 _id;
            private String _idStation;
            private String _key;

            public GetStationListEncrypt()
            {
                
            }

            public Int32 id { get { return _id; } set { _id = value; } }
            public String idStation { get { return _idStation; } set { _idStation = value; } }
            public String key { get { return _key; } set { _key = value; } }
        }
    }
}
