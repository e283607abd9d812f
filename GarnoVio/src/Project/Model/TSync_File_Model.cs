/*
 * Holds a function name, a numeric id, an expiration date and a list of json strings, all exposed
 * through settable properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace GarnoVio.Project.Model
{
    public class TSync_File_Model
    {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string m_Function;

  
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        long m_Id;

        /// <summary>
        /// Not initialized, so it stays DateTime.MinValue until assigned; likewise Id starts at 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime m_ExpirationDate;

        /// <summary>
        /// Starts as an empty list so callers can add items without a null check, though the setter
        /// can still replace it with null or another list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<string> m_Json = new List<string>();

        public TSync_File_Model()
        {

        }

        public string Function 
        {
            get => m_Function;
            set => m_Function = value;
        }

        public long Id
        {
            get => m_Id;
            set => m_Id = value;
        }

        public DateTime ExpirationDate
        {
            get => m_ExpirationDate;
            set => m_ExpirationDate = value;
        }

        public List<string> Json
        {
            get => m_Json;
            set => m_Json = value;
        }

        ~TSync_File_Model()
        {
            
        }
    }
}
