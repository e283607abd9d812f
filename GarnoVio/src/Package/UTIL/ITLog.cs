/*
 * Contract for a text-file log: properties hold a default file name, directory, extension and
 * date-in-name flag, and the LogWrite overloads either rely on them or take the same parts per
 * call.
 */
using System;

namespace GarnoVio.Package.UTIL
{
    public interface ITLog : IDisposable
    {
        string NombreArchivo { get; set; }
        string Dir { get; set; }
        bool AddFechaHoraAlNombreDelArchivo { get; set; }
        string Ext { get; set; }

        void LogWriteDirect(string sDir, string sMensaje);
        void LogWrite(string sMensaje, bool bIsAddFechaHora = false, bool bIsFinDelLog = false);
        /// <summary>
        /// sExt defaults to ".txt" here and in LogWriteObject.
        /// </summary>
        void LogWrite(string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt");
        void LogWriteObject(object obj, string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false,bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt");
        void Dispose();
    }
}
