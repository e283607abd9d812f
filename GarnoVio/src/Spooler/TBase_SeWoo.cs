/*
 * Abstract TBase_IF subclass that forwards its three constructors to the base class and supplies a
 * default ActMetodosDePago for derived classes to override.
 */
using System.Data.Common;
using System.IO.Ports;
using GarnoVio.Package.DAL;
using GarnoVio.Package.DTO;
using TFH = GarnoVio.Package.THelper;

namespace GarnoVio.Spooler
{
    public abstract class TBase_SeWoo : TBase_IF
    {
        public TBase_SeWoo(string sPais) : base(sPais) { }
        public TBase_SeWoo(string sPais, DTO.TConf oConfig, DTO.SAFACT oFact) : base(sPais, oConfig, oFact) { }
        public TBase_SeWoo(string sPais, DTO.TConf oConfig) : base(sPais, oConfig){ }
       
        /// <summary>
        /// Resets the status with OK. The finally block replaces Mensaje with a fixed text whenever
        /// IsOK is false on exit, and it runs even if the try body throws.
        /// </summary>
        public virtual void ActMetodosDePago()
        {
            OK();
            try
            {
                
            }
            finally
            {
                if (!IsOK)
                {
                    Mensaje = "Ha Errado el Proceso ActMetodosDePago";
                }
            }
        }
        
        ~TBase_SeWoo()
        {
        }
    }
    
}
