/*
 * Contract for reading a text file as one string or as an array, either from a single sDir
 * argument or from separate name, directory and extension.
 */
using System;

namespace GarnoVio.Package.UTIL
{
    public interface ITFile : IDisposable
    {
        string NombreArchivo { get; set; }
        string Dir           { get; set; }
        string Ext           { get; set; }

        string FileRead(string sDir);
        string FileRead(string sNombreArc, string sDir, string sExt);
        string[] FileReadArray(string sNombreArc, string sDir, string sExt);
        string[] FileReadArray(string sDir);
        void Dispose();
    }
}
