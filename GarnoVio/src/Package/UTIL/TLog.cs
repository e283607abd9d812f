/*
 * Writes text log lines to files. LogWrite with bIsFinDelLog buffers messages in LogArr and writes
 * them all when a call passes true. The six-argument LogWrite and LogWriteObject write one message
 * at once. Both paths go through ProcessDir, which turns Dir from a folder into a full file path,
 * and LogWriteDirect, which appends one line. Because ProcessDir overwrites Dir, every caller
 * saves and then restores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GarnoVio.CorpusCDA.Model;

namespace GarnoVio.Package.UTIL
{
    public sealed class TLog : ITLog, IDisposable
    {
        private string _NombreArchivo = "";
        private bool _AddFechaHoraAlNombreDelArchivo = false;
        private string _Dir = "";
        private string _Ext = EncodedStrings.Get(17966);
        private List<string> LogArr = new List<string>();


        public TLog()
        {

        }

        public string NombreArchivo
        {
            get { return _NombreArchivo; }
            set { _NombreArchivo = value; }
        }

        public string Dir
        {
            get { return _Dir; }
            set { _Dir = value; }
        }

        public bool AddFechaHoraAlNombreDelArchivo
        {
            get { return _AddFechaHoraAlNombreDelArchivo; }
            set { _AddFechaHoraAlNombreDelArchivo = value; }
        }

        public string Ext
        {
            get { return _Ext; }
            set { _Ext = value; }
        }

        /// <summary>
        /// Builds the log file path in Dir. An empty Dir falls back to THelper.DirectorioRaiz, a
        /// subfolder is appended and created if missing, and then a separator, NombreArchivo and
        /// _Ext are added.
        /// </summary>
        private void ProcessDir()
        {
            if (THelperValidate.TIsNullOrEmpty(NombreArchivo))
                THelperInfoEstatus.ArgumentNull(EncodedStrings.Get(3576488));

            if (THelperValidate.TIsNullOrEmpty(Dir))
                Dir = THelper.DirectorioRaiz;

            // Dir changes in place, so a second call without restoring it would nest the subfolder
            // again.
            Dir = Dir + EncodedStrings.Get(3576542);

            if (!Directory.Exists(Dir))
            {
                DirectoryInfo di = Directory.CreateDirectory(Dir);
            }

            // The timestamp becomes part of NombreArchivo itself, placed before the extension.
            if (AddFechaHoraAlNombreDelArchivo)
                NombreArchivo += DateTime.Now.ToString(EncodedStrings.Get(3576567));

            Dir = Dir + EncodedStrings.Get(19810) + NombreArchivo + _Ext;
        }

        public void LogWriteDirect(string sDir, string sMensaje)
        {
            if (THelperValidate.TIsNullOrEmpty(sDir))
            {
                Exception ex = THelperInfoEstatus.ArgumentNull(EncodedStrings.Get(3576479));
            }

            if (THelperValidate.TIsNullOrEmpty(sMensaje))
                THelperInfoEstatus.ArgumentNull(EncodedStrings.Get(3576606));

            // FileMode.Append creates the file when it is absent and adds each message as a new
            // line; the file is opened and closed for every message.
            using (FileStream fs = new FileStream(sDir, FileMode.Append, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(sMensaje);
                sw.Close();
                fs.Close();
            }
        }

        public void LogWrite(string sMensaje, bool bIsAddFechaHora = false, bool bIsFinDelLog = false)
        {
            if (bIsAddFechaHora)
                sMensaje += EncodedStrings.Get(56360) + DateTime.Now.ToString(EncodedStrings.Get(3576567));

            LogArr.Add(sMensaje);

            // Until a call passes true, messages only pile up in LogArr. The final call writes the
            // whole buffer in order and then starts a new empty list.
            if (bIsFinDelLog)
            {
                // Saved because ProcessDir replaces Dir with the file path. Restoring it lets the
                // next flush start from the folder again.
                string sDirBase = Dir;
                ProcessDir();
                foreach (string s in LogArr)
                    LogWriteDirect(Dir, s);
                Dir = sDirBase;

                LogArr = new List<string>();
            }
        }

        /// <summary>
        /// Overwrites NombreArchivo, AddFechaHoraAlNombreDelArchivo, Dir and Ext with the
        /// arguments. Only Dir is reset afterwards, so a later buffered flush uses the other new
        /// values.
        /// </summary>
        public void LogWrite(string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            NombreArchivo = sNombreArc;
            AddFechaHoraAlNombreDelArchivo = bIsAddFechaHoraAlNombreDelArchivo;
            Dir = sDir;
            Ext = sExt;
            if (bIsAddFechaHoraAlMensaje)
                sMensaje += EncodedStrings.Get(56360) + DateTime.Now.ToString(EncodedStrings.Get(3576567));

            ProcessDir();
            LogWriteDirect(Dir, sMensaje);
            Dir = sDir;
        }

        public void LogWriteObject(object obj, string sNombreArc, string sMensaje, bool bIsAddFechaHoraAlNombreDelArchivo = false, bool bIsAddFechaHoraAlMensaje = false, string sDir = "", string sExt = ".txt")
        {
            // Serializes obj through TSerializeObjectOrDefault with an encoded fallback and writes
            // the result as the message. An empty file name is replaced by an encoded default.
            if (THelperValidate.TIsNullOrEmpty(sNombreArc))
                sNombreArc = EncodedStrings.Get(3576623);
            LogWrite(sNombreArc, obj.TSerializeObjectOrDefault(EncodedStrings.Get(17089)), bIsAddFechaHoraAlNombreDelArchivo, bIsAddFechaHoraAlMensaje, sDir, sExt);
        }

        bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~TLog()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the flag, because every file stream is already closed inside LogWriteDirect.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed) { return; }

            disposed = true;
        }
    }
}
