/*
 * Gathers a workstation's resource figures through WMI, System.Diagnostics and DriveInfo: OS name
 * and version, CPU name, installed RAM and its speed, space on fixed disks, and per-process memory
 * and CPU use. It stores them either in SQL Server or, when offline, in a local SQLite store. SQL
 * text comes from TStationResources_SQL templates whose @N placeholders are filled by string
 * replacement, with text values passed through EscapeSql first. Each public entry point runs its
 * work inside a Task that is started before it is returned, and answers with the
 * TInfo_Anonymous_DTO held in the instance field _oResp. The outcome of a database call is read
 * from IsOK, Mensaje and MensajeDev right after Tran_Exec_SqlServer, so those reads must keep
 * following that call. Caught exceptions are written to the trace through Traza and Imprimir_Traza
 * and become error responses instead of propagating.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using GarnoVio.Project.Model;
using GarnoVio.Package.DAL;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.UTIL;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing.Imaging;
using Microsoft.AspNetCore.Mvc;
using System.Management;
using GarnoVio.Project.Sql;
using static GarnoVio.Project.Model.TStationResources_DTO;
using System.Diagnostics;
using Object = System.Object;
using GarnoVio.SimplitPOS.Util;
using System.Net.Http;
using System.Globalization;


namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// BD, BOffice, _oResp, IsOK, Mensaje, MensajeDev, Traza, Imprimir_Traza and
    /// Tran_Exec_SqlServer are used here but not declared in this class, so their behaviour is
    /// defined outside it.
    /// </summary>
    public class TStationResources_BLL: TBase_GarnoVioProject
    {
        /// <summary>Trace options of this BLL's log files: date and time in the message and in
        /// the file name, written to the default log folder.</summary>
        private bool TieneTraza { get { return true; } }
        private bool ImprimeConsola { get { return true; } }
        private bool ImprimeArchivo { get { return true; } }
        private string TipoBD { get { return ""; } }


        public TStationResources_BLL()
        {

        }

        public TStationResources_BLL(string sKey)
            : base(sKey)
        {

        }

        public TStationResources_BLL(string sKey, string sLang)
            : base(sKey, sLang)
        {

        }

        ~TStationResources_BLL()
        {

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. A null input returns null, and string.Replace with a null new value
        /// removes the placeholder from the template altogether.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        
        /// <summary>
        /// Finds every running process with the given name, samples its processor time across one
        /// second, and fills the model from the process being read. The model therefore holds the
        /// last process that succeeded, and the call blocks about one second per match. With no
        /// match, it returns an empty model and logs empty text.
        /// </summary>
        private TStationResources_Model GetProcessMemoryUsage(string soArchivo, string stationId)
        {
            TStationResources_Model resourcesModel = new TStationResources_Model();
            try
            {
                string sTexto = "";
                // Bytes per mebibyte (1,048,576), used to turn WorkingSet64 into the MB figures
                // below.
                double MB = 1024 * 1024;

                Process[] processes = Process.GetProcessesByName(soArchivo);

                foreach (Process t in processes)
                {
                    try
                    {
                        Process process = Process.GetProcessById(t.Id);

                        DateTime prevTime = DateTime.Now;
                        TimeSpan prevProcTime = process.TotalProcessorTime;
                        // The one-second pause is the sampling window: CPU use is the growth in
                        // processor time divided by the wall-clock time that passed.
                        Thread.Sleep(1000);

                        // A fresh Process object is fetched by id for the second reading of
                        // TotalProcessorTime.
                        process = Process.GetProcessById(t.Id);

                        DateTime curTime = DateTime.Now;
                        TimeSpan curProcTime = process.TotalProcessorTime;
                        // Percent of the whole machine. For example, 250 ms of CPU over 1000 ms on
                        // 4 logical processors gives 250 / 1000 / 4 * 100 = 6.25.
                        double cpuUsage = (curProcTime.TotalMilliseconds - prevProcTime.TotalMilliseconds) / curTime.Subtract(prevTime).TotalMilliseconds / Convert.ToDouble(Environment.ProcessorCount) * 100;

                        // Appends one fixed-width, tilde-separated row per process (time, name,
                        // id, memory, priority, CPU), so that all rows go to the log in a single
                        // write after the loop.
                        sTexto = sTexto + prevTime.ToString("f").PadRight(40) + "~" + soArchivo.PadRight(25) + "~" + process.Id.ToString().PadRight(7) + "~" + ((process.WorkingSet64 / MB).ToString("F2") + "CM").PadRight(10) + "~" + t.BasePriority.ToString().PadRight(12) + "~" + cpuUsage.ToString("F2").PadRight(10) + "~";

                        resourcesModel.processId = process.Id.ToString();
                        resourcesModel.processName = soArchivo;
                        resourcesModel.memoryUsage = Convert.ToDecimal((process.WorkingSet64 / MB));
                        resourcesModel.cpuUsage = Convert.ToDecimal(cpuUsage);
                        resourcesModel.priorityLvl = t.BasePriority;
                        // A process counts as high-consuming above half of one percent of total
                        // CPU.
                        resourcesModel.highConsume = cpuUsage > 0.5;
                        // The "+01" suffix is literal text appended to the local time; it is not
                        // derived from the machine's real UTC offset.
                        resourcesModel.dateReg = prevTime.ToString("yyyy-MM-dd HH:mm:ss+01");
                        resourcesModel.stationId = stationId;
                    }
                    catch(Exception x)
                    {
                        // A failure replaces the accumulated text with the error message, dropping
                        // earlier rows; rows from later processes are appended after it.
                        sTexto = ("-El Proceso: " + soArchivo + ", Presento un problema: "+x.Message);
                    }
                }
                
                // Written only once, after every matching process has been tried.
                ImpTraza("TraceProcessResources.txt", sTexto); 
            } 
            catch (Exception x){
                Traza(x.Message, TieneTraza);
                Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "GetProcessMemoryUsage");
            }

            return resourcesModel;
        }

        /// <summary>
        /// Writes a message to the named log file. Any exception from the logger is swallowed, so a
        /// logging failure never reaches the caller.
        /// </summary>
        public void ImpTraza(string sArc, string sMensaje)
        {
            try
            {
                THelperLog.LogWrite(sArc, sMensaje, ImprimeConsola, ImprimeArchivo, this.TipoBD, "");
            }
            catch 
            {
            }
        }
        
              
       /// <summary>
       /// On first run, creates the resources table and records the station's hardware, either in
       /// SQLite (offline) or in SQL Server. When isReset is set, it then clears the station's
       /// reset flag. Both steps can run in the same call, in that order. Failures are reported
       /// through _oResp rather than thrown.
       /// </summary>
       public Task<TInfo_Anonymous_DTO> GetStationResources(string stationId, bool isOffline, bool isFirstTime, bool isReset)
        {


            var oTask = new Task<TInfo_Anonymous_DTO>
            (
               delegate
               {

                   // The response lives in an instance field, so it is replaced here to start this
                   // call with a clean result.
                   _oResp = new TInfo_Anonymous_DTO();

                   bool resp = false;  
                   var putStationModelJson = new TStationResourcesSync_Model();
                   (int, string) resultResources = (1, "");

                   try
                   {

                       if (isFirstTime)
                       {
                           resultResources = (1, "");
                           string res = "";
                           // Table creation runs before the offline/online choice, so SQL Server
                           // is contacted even for an offline station.
                           Tran_Exec_SqlServer(BD, TStationResources_SQL.CreateStationResources, true);
                           try
                           {
                               SystemResources_Model systemInfo = SystemInfo();

                               if (isOffline)
                               {
                                   // The SQLite helper returns a (code, message) pair; code 0 is
                                   // treated as success by the check below.
                                   resultResources = TStationResourcesSqlite.TInsertStationResourcesInfo<SystemResourcesSQLIte_Model>(new SystemResourcesSQLIte_Model
                                   {
                                       CPU = systemInfo.CPU,
                                       RAMFrecuency = systemInfo.RamFrecuency,
                                       SO = systemInfo.SO,
                                       SOVersion = systemInfo.SOVersion,
                                       totalRamMemory = systemInfo.totalRamMemory,
                                       codSucu = BOffice,
                                       stationId = stationId
                                   }, stationId);
                               
                                   // Disk rows are inserted only after the station row succeeds.
                                   // Each disk insert overwrites resultResources, so only the last
                                   // disk's outcome is kept.
                                   if (resultResources.Item1 == 0)
                                   {

                                       foreach (var item in systemInfo.diskInfo)
                                       {

                                           item.stationId = stationId;

                                           resultResources = TStationResourcesSqlite.TInsertStationResourcesInfo<SystemDisk_Model>(item, stationId);
                                       }
                                   }
                               }
                               else
                               {
                                   string query = "";
                                   query = "";




                                   // Placeholders @0 to @6 receive branch, station, CPU, RAM size,
                                   // RAM speed, OS name and OS version. RAM speed is an integer
                                   // and is inserted without escaping.
                                   query += TStationResources_SQL.InsertResourcesInfo.Replace("@0", EscapeSql(BOffice)).Replace("@1", EscapeSql(stationId))
                                       .Replace("@2", EscapeSql(systemInfo.CPU)).Replace("@3", EscapeSql(systemInfo.totalRamMemory)).Replace("@4", systemInfo.RamFrecuency.ToString()).Replace("@5", EscapeSql(systemInfo.SO.ToString())).Replace("@6", EscapeSql(systemInfo.SOVersion.ToString()));

                                   foreach (var item in systemInfo.diskInfo)
                                   {
                                       // Disk statements are concatenated so the station row and
                                       // all disk rows go to the server in one Tran_Exec_SqlServer
                                       // call.
                                       res += TStationResources_SQL.InsertDiskInfo.Replace("@1", EscapeSql(item.diskName))
                                           .Replace("@2", EscapeSql(item.AvailableMemory)).Replace("@3", EscapeSql(item.TotalDiskMemory));
                                   }

                                   Tran_Exec_SqlServer(BD, query + res, false);

                                   // IsOK reflects the batch just executed; it is not consulted
                                   // after the table-creation call.
                                   if (IsOK == false)
                                   {
                                       _oResp.InternalServerError<string>("Error al ingresar el Registro");
                                   }
                               }
                              
                           }
                           catch (Exception e)
                           {
                               Traza(e.Message, TieneTraza);
                               Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "TStationResources");

                                _oResp.InternalServerError<string>("Error al registrar el estado de la estacion");
                           }


                       }

                       
                       if (isReset)
                       {

                           //Cambia el valor Reset
                           if (isOffline == false)
                           {
                               // Online reset: runs the UpdateResetValue template for this branch
                               // and station. The returned count is not checked, and execution
                               // continues to the final return.
                               var updateResetValue = TStationResources_SQL.UpdateResetValue.Replace("@1", EscapeSql(stationId)).Replace("@0", EscapeSql(BOffice));

                               int updateResult = Tran_Exec_SqlServer(BD, updateResetValue);

                           }
                           else
                           {
                               // Offline reset: passes the same helper a row with Reset = 0 and a
                               // third argument of false, then returns at once. The finally block
                               // still sets Data.
                               resultResources = TStationResourcesSqlite.TInsertStationResourcesInfo<SystemResourcesSQLIte_Model>(new SystemResourcesSQLIte_Model
                               {
                                   codSucu = BOffice,
                                   stationId = stationId,
                                   Reset = 0
                               }, stationId, false);

                               if (resultResources.Item1 != 0)
                               {
                                   _oResp.InternalServerError<string>(resultResources.Item2);
                               }

                               return _oResp;
                           }
                       }



                   }
                   catch (Exception e)
                   {
                       Traza(e.Message, TieneTraza);
                       Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "TStationResources");
                       _oResp.InternalServerError_EN("Error al ingresar el Registro");
                       return _oResp;
                   }
                   finally
                   {
                       // Runs on every exit, including the early returns and the catch path, so
                       // Data always carries an empty sync model.
                       _oResp.Data = putStationModelJson;
                   }

                   return _oResp;
               }
           );
            oTask.Start();
            return oTask;
        }
        

        //POST/PUT
        public Task<TInfo_Anonymous_DTO> PostStationResources(TStationResources_Model obj)
        {


            // Builds a task that creates the resources table if needed, then inserts one
            // process-usage sample. It replies OK or an error based on IsOK.
            var resultado = new Task<TInfo_Anonymous_DTO>
            (
               delegate
               {
                   SystemResources_Model systemInfo = SystemInfo();

                   _oResp = new TInfo_Anonymous_DTO();
                   bool resp = false; 
                   var putStationModelJson = new TStationResourcesSync_Model();

                   string detailsString = "";

                   try
                   {
                       Tran_Exec_SqlServer(BD, TStationResources_SQL.CreateStationResources, true);
                       
                       // Decimals are formatted with the invariant culture so the separator is
                       // always a dot whatever the server locale, e.g. 12.5 becomes "12.50".
                       // highConsume is stored as "Y" or "N".
                       string updateString = TStationResources_SQL.TPostStationResources
                       .Replace("@0", EscapeSql(BOffice)).Replace("@1", EscapeSql(obj.stationId)).Replace("@2", EscapeSql(obj.processId))
                       .Replace("@3", EscapeSql(obj.processName)).Replace("@4", EscapeSql(obj.dateReg))
                       .Replace("@5", obj.memoryUsage.ToString("0.00", CultureInfo.InvariantCulture)).Replace("@6", obj.cpuUsage.ToString("0.00", CultureInfo.InvariantCulture)).
                       Replace("@7", obj.priorityLvl.ToString()).Replace("@8", obj.highConsume == false ? "N" : "Y");

                       int Result = Tran_Exec_SqlServer(BD, updateString, true);

                       if (IsOK == false)
                       {
                           // The label is passed as the log file name, and the logged statement
                           // gets "');" appended after it.
                           ImpTraza("-TPostStationResources ERROR: ", updateString+"');");
                           // Combines the base class's user and developer messages from the failed
                           // execution into the error text.
                           _oResp.InternalServerError_EN(Mensaje + "-" + MensajeDev);
                       }
                       else
                       {
                           _oResp.OK_EN("TPostStationResources INSERT EXITOSO! -->");
                       }
                   }
                   catch (Exception e)
                   {
                       Traza(e.Message, TieneTraza);
                        Imprimir_Traza("TStationResources_BLL", true, ImprimeArchivo, this.TipoBD, "PostStationResources");
                       _oResp.InternalServerError_EN("Error al registrar el estado de la estacion");
                       return _oResp;
                   }
                   finally
                   {
                       _oResp.Data = putStationModelJson;
                   }

                   return _oResp;
               }
           );
            resultado.Start();
            return resultado;
        }



        //POST/PUT
         public async Task<TInfo_Anonymous_DTO> PostStationResourcesInfo(systemResourcesJson model)
        {
            
            // Saves the hardware details or clears the reset flag for each entry in model.obj, all
            // under model.stationId. Unlike the other entry points, it does not create a new
            // _oResp, so it writes into whatever response object the instance already holds.
            var resultado = new Task<TInfo_Anonymous_DTO>
            (
               delegate
               {
                    try{

                        // An empty body yields an error and no database work.
                        if(THelperValidate.TIsNull(model)){

                            _oResp.InternalServerError<string>("Es necesario rellenar el body primero!");

                        }else{

                            string detailsString = "";
                            string diskInfo = "";

                            foreach (var item in model.obj)
                            {

                                // Entries flagged Reset only clear the flag; all other entries
                                // insert hardware and disk rows. A failure on one entry is logged,
                                // and the loop goes on with the next.
                                if(item.Reset){

                                    string updateResetValue = TStationResources_SQL.UpdateResetValue.Replace("@1", EscapeSql(model.stationId)).Replace("@0", EscapeSql(BOffice));

                                    var updateResult = Tran_Exec_SqlServer(BD, updateResetValue,true);


                                    if (IsOK == false)
                                    {
                                        Traza(MensajeDev, TieneTraza);
                                        Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "PostStationResourcesInfo");
                                    }
                                    

                                }else{
                                         // Disk statements are reset for each entry so one entry's
                                         // disks are not re-sent with the next entry.
                                         diskInfo = "";
                                         detailsString = TStationResources_SQL.InsertResourcesInfo.Replace("@0", EscapeSql(BOffice)).Replace("@1", EscapeSql(model.stationId))
                                .Replace("@2", EscapeSql(item.CPU)).Replace("@3", EscapeSql(item.totalRamMemory)).Replace("@4", item.RamFrecuency.ToString()).Replace("@5", EscapeSql(item.SO.ToString())).Replace("@6", EscapeSql(item.SOVersion.ToString()));

                                        foreach (var disk in item.diskInfo)
                                        {
                                            diskInfo += TStationResources_SQL.InsertDiskInfo.Replace("@1", EscapeSql(disk.diskName)).Replace("@2", EscapeSql(disk.AvailableMemory)).Replace("@3", EscapeSql(disk.TotalDiskMemory));
                                        }

                                       // The station row and its disks run as one batch; IsOK
                                       // below refers to this batch.
                                       int Result = Tran_Exec_SqlServer(BD, detailsString+diskInfo, true);
                                       
                                       if (IsOK == false)
                                       {

                                           Traza(MensajeDev, TieneTraza);
                                           Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "PostStationResourcesInfo");
                                            _oResp.InternalServerError<string>("Error al registrar el estado de la estacion");
                                       }

                                }
                           
                                  

                            }


                        }
                      
                    }
                    catch (Exception e)
                    {
                       Traza(e.Message, TieneTraza);
                       Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "PostStationResourcesInfo");
                       _oResp.InternalServerError<string>("Error al registrar el estado de la estacion");
                       return _oResp;
                   }

                   return _oResp;
               }
           );
            resultado.Start();
            return await resultado;
        }


        #region Recursos disponibles

        /// <summary>
        /// Reads OS, CPU, RAM and fixed-disk details into a new model. If any step throws, a blank
        /// model replaces the partly filled one, so callers get all values or none.
        /// </summary>
        public SystemResources_Model SystemInfo()
        {
            var resourcesModel = new SystemResources_Model();
            try
            {
                var o =GetOSInformation();

                // "64" is appended with no separator on 64-bit systems, e.g. a caption "X" becomes
                // "X64".
                resourcesModel.SO = $"{o.Item1}{(Environment.Is64BitOperatingSystem ? "64" : "")}";
                resourcesModel.SOVersion = o.Item2;


                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_Processor");

                // First() throws when WMI returns no processor row; the catch below turns that
                // into the blank model.
                ManagementObject queryObj = searcher.Get().Cast<ManagementObject>().First();

                resourcesModel.CPU = queryObj["Name"].ToString();


                searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                var mem = searcher.Get().Cast<ManagementObject>().ToList();
            
                int ramMem = 0;

            
                foreach (ManagementObject mo in mem)
                {
                    // Each module's capacity is divided into whole GiB before summing: two 8 GiB
                    // modules give 16, but a 512 MiB module adds 0.
                    ramMem += Convert.ToInt32((UInt64)mo["Capacity"] / (1024 * 1024 * 1024));
                }

                // RAM speed comes from the first module only. With no modules, mem[0] throws and
                // the blank model is returned.
                uint mrfre = (uint)mem[0]["Speed"];

                resourcesModel.totalRamMemory = string.Format("{0} GB RAM", ramMem);
                resourcesModel.RamFrecuency = (Int32)mrfre;

                // Only fixed drives that report ready are listed; removable, network and not-ready
                // drives are skipped.
                var drives = DriveInfo.GetDrives().Where(c => c.IsReady && c.DriveType == DriveType.Fixed).ToList();


                foreach (var item in drives)
                {
                    // Sizes are truncated to whole GiB, e.g. 500,000,000,000 free bytes shows as "
                    // 465 GB Available". Both texts begin with a space.
                    resourcesModel.diskInfo.Add(new SystemDisk_Model
                    {
                        diskName = $"{item.Name}-{item.VolumeLabel}",
                        AvailableMemory = string.Format(" {0} GB Available", item.TotalFreeSpace / (1024 * 1024 * 1024)),
                        TotalDiskMemory = string.Format(" {0} GB Total", item.TotalSize / (1024 * 1024 * 1024))
                    });
                }
            }
            catch (Exception x){
                Traza(x.Message, TieneTraza);
                Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "SystemInfo");
                resourcesModel = new SystemResources_Model();
            }

            return resourcesModel;
        }

        /// <summary>
        /// Returns the caption and version of the first Win32_OperatingSystem row. If no row is
        /// returned or the query fails, it returns a pair of empty strings.
        /// </summary>
        public (string, string) GetOSInformation()
        {
            string name = "";
            string version = "";
            try{
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption,Version FROM Win32_OperatingSystem");

                foreach (var os in searcher.Get())
                {
                    name = os["Caption"].ToString();
                    version = os["Version"].ToString();
                    break;
            }}catch (Exception x){ 
                Traza(x.Message, TieneTraza);
                Imprimir_Traza("TStationResources_BLL", ImprimeConsola, ImprimeArchivo, this.TipoBD, "GetOSInformation");
            } 

            return (name, version);
        }

        #endregion

    }
}
