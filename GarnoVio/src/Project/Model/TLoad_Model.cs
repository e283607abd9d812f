/*
 * Carries a user code, station id, file name and json text as unchecked strings, plus a
 * DateRecords timestamp that fills itself in at creation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace GarnoVio.Project.Model
{
    public class TLoad_Model
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_codUser;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_stationId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_fileName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_json;

        /// <summary>
        /// Set from DateTime.Now as the object is constructed, so it holds the local machine time
        /// of creation rather than of any later use, unless the setter overwrites it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime m_DateRecords = DateTime.Now;



        public TLoad_Model()
        {

        }

        public string codUser 
        {
            get => m_codUser;
            set => m_codUser = value;
        }

        public string stationId
        {
            get => m_stationId;
            set => m_stationId = value;
        }

        public string fileName
        {
            get => m_fileName;
            set => m_fileName = value;
        }

        public string json
        {
            get => m_json;
            set => m_json = value;
        }



        /// <summary>
        /// Being a DateTime value, this property never reads null, unlike the string ones.
        /// </summary>
        public DateTime DateRecords
        {
            get => m_DateRecords;
            set => m_DateRecords = value;
        }



        ~TLoad_Model()
        {
            
        }




    }
}
