/*
 * Holds two plain models, one for a per-process resource reading and one for sync state; each
 * constructor copies the offline-database setting from App.Flag.Config.
 */
using SQLite;

namespace GarnoVio.Project.Model
{
    public class TStationResources_DTO
    {
        public class TStationResources_Model
        {
            /// <summary>
            /// The flag is read once here, so changing BasedeDatos_OffLine later leaves existing
            /// instances unchanged.
            /// </summary>
            public TStationResources_Model()
            {
                isOffline = App.Flag.Config.BasedeDatos_OffLine;
            }

            public string processId { get; set; }
            public string processName { get; set; }
            public string dateReg { get; set; }
            public decimal memoryUsage { get; set; }
            public decimal cpuUsage { get; set; }
            public int priorityLvl { get; set; }
            public bool highConsume { get; set; }
            public bool isOffline { get; set; }
            public string stationId { get; set; }
        }

        public class TStationResourcesSync_Model
        {
            public TStationResourcesSync_Model()
            {
                // isSync starts equal to the offline flag, the same value isOffline receives
                // above.
                isSync = App.Flag.Config.BasedeDatos_OffLine;
            }
            public bool isSync { get; set; }
        }

    }
}
