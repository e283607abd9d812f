/*
 * Supports setting up a local certificate and its settings. It reads the machine's IPv4 addresses
 * and the installed PowerShell major version, and stores a password or domain by filling SQL
 * templates that are passed to SqliteHelper. It generates certificate files by filling
 * placeholders in a PowerShell script template and running that script in-process. ExistsCert then
 * opens the resulting .pfx with the password that GetPass returns and checks whether a given
 * address appears in its Subject Alternative Name extension. SqliteHelper.ConfigType picks the
 * certificate file name for both generating and checking. Every public method calls OK() first and
 * reports failures through InternalServerError from the TInfoEstatus_DTO base, and some of them
 * also rethrow.
 */
using System;
using System.Collections.Generic;
using GarnoVio.ConfPelvavexPos.DTO;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.IO;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using EmbeddedResources;

namespace GarnoVio.ConfSimplitPos.Controller
{
    public class CertificateBLL : TInfoEstatus_DTO
    {
        public object X509Certificate2UI { get; private set; }
        /// <summary>
        /// Cleared at the start of each ExistsCert call and set to the certificate's subject name
        /// once the .pfx imports; it stays empty when the file is missing or the import fails.
        /// </summary>
        public string currentIPCertificate = "";

        /// <summary>
        /// Returns the first IPv4 address in the host's DNS entry, in the order the resolver lists
        /// them. It returns an empty string when there is none or when the lookup fails; a failure
        /// is recorded through InternalServerError rather than thrown.
        /// </summary>
        public string GetLocalIPAddress()
        {
            OK();
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
            }
            return "";
        }

        /// <summary>
        /// Uses the same filter as GetLocalIPAddress but collects every IPv4 address. Unlike that
        /// method, a lookup failure is recorded and then rethrown, so callers get either the full
        /// list (possibly empty) or an exception.
        /// </summary>
        public List<string> LGetLocalIPAddress()
        {
            List<string> lIps = new List<string>();
            OK();
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        lIps.Add(ip.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw(ex);
            }
            return lIps;
        }

        /// <summary>
        /// Runs $PSVersionTable.PSVersion in an in-process PowerShell and returns the major number:
        /// for example, output "5.1.19041.1" splits on '.' to "5", which gives 5. It returns 0 when
        /// the script or the parse fails, with the error recorded.
        /// </summary>
        public int GetVersionPs()
        {
            OK();
            string script = "$PSVersionTable.PSVersion";
            string output = "";
            int iVersion = 0;
            try
            {
                using (PowerShell PowerShellInst = PowerShell.Create())
                {
                    PowerShellInst.AddScript(script);

                    foreach (PSObject result in PowerShellInst.Invoke())
                    {
                        if (result != null)
                        {
                            Console.WriteLine(result.BaseObject.GetType().FullName);
                            // All non-null results are concatenated, so only the text before the
                            // first dot of the combined string is parsed.
                            output += result.BaseObject.ToString();
                        }
                    }
                }
                string[] lIn = output.Split(new char[] { '.' });
                iVersion = Convert.ToInt32(lIn[0]);
            }
            catch(Exception ex)
            {
                InternalServerError(ex);
            }
            return iVersion;
        }

        /// <summary>
        /// Puts the password, with single quotes doubled, into the JADBCfgPluginT template in place
        /// of XXPASSWORD_XX. It hands the text to SqliteHelper.TestConnection with the data
        /// directory and returns that integer result; errors are recorded and rethrown.
        /// </summary>
        public int SavePass (string pwd)
        {
            OK();
            int iRes = 0;
            try
            {
                string file = ConstantesSimplit.JADBCfgPluginT.Replace(ConstantesSimplit.XXPASSWORD_XX, EscapeSqlValue(pwd));
                iRes = SqliteHelper.TestConnection(file, SqliteHelper.DataDirectory);
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw(ex);
            }
            return iRes;
        }

        /// <summary>
        /// Follows the same flow as SavePass, using the JADBCfgPluginDom template and its
        /// XXDOMAIN_XX placeholder.
        /// </summary>
        public int SaveDomain(string currentDomain)
        {
            OK();
            int iRes = 0;
            try
            {
                string file = ConstantesSimplit.JADBCfgPluginDom.Replace(ConstantesSimplit.XXDOMAIN_XX, EscapeSqlValue(currentDomain));
                iRes = SqliteHelper.TestConnection(file, SqliteHelper.DataDirectory);
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw (ex);
            }
            return iRes;
        }

        /// <summary>
        /// Checks whether the certificate file lists dirIp in its Subject Alternative Name. It
        /// returns KISuccess on a match, KIwww when the file exists but no entry matches, and
        /// KIError when the file is missing or opening or reading it throws. With the default empty
        /// dirIp, only an entry whose trimmed value is empty would match.
        /// </summary>
        public int ExistsCert(string dirIp = "")
        {
            OK();
            currentIPCertificate = "";
            // The path is the base directory with KEBin removed, plus KACertificates and
            // Certificado.pfx; ConfigType 1 switches to CertificadoSp.pfx. For ConfigType 0 and 1,
            // these are the names GenerateCert writes.
            string pathDefCert = AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + "Certificado.pfx";
            if (SqliteHelper.ConfigType == 1)
            {
                pathDefCert = AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + "CertificadoSp.pfx";
            }
            Traza(pathDefCert);
            try
            {
                if (File.Exists(pathDefCert))
                {

                    bool tiene = false;
                    var cert = new X509Certificate2();
                    // The password comes from GetPass. A password that does not open the file
                    // makes Import throw, which ends in KIError.
                    cert.Import(pathDefCert, GetPass(), X509KeyStorageFlags.PersistKeySet);
                    currentIPCertificate = cert.SubjectName.Name;
                    X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        X509Extension extension = enumerator.Current;
                        AsnEncodedData asndata = new AsnEncodedData(extension.Oid, extension.RawData);
                        Traza("extension.Oid=>" + asndata.Oid.Value.ToString());
                        if (asndata.Oid.Value.ToString() == "2.5.29.17")
                        {
                            string[] slIps = asndata.Format(false).ToString().Split(new char[] { ',' });
                            Traza("slIps=>" + slIps[0].ToString());
                            Traza("dirIp=>" + dirIp);

                            foreach (string sIp in slIps)
                            {
                                string sVal = sIp.Substring(sIp.IndexOfAny(new char[] { '=', ':' }) + 1).Trim();
                                // The loop keeps going over every entry and extension, but one hit
                                // is enough to set tiene.
                                if (dirIp.Trim() == sVal)
                                {
                                    tiene = true;
                                }
                            }
                        }
                    }
                    if (tiene)
                    {
                        return ConstantesConfigurador.KISuccess;
                    }
                    else
                    {
                        return ConstantesSimConfigurador.KIwww;
                    }
                }
                else
                {
                    return ConstantesConfigurador.KIError;
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
            }
            return ConstantesConfigurador.KIError;
    	}

        /// <summary>
        /// Returns what SqliteHelper.QueryFirstColumn gives for GKlb_Value against the data
        /// directory. It returns an empty string if the query fails, with the error recorded but
        /// not thrown.
        /// </summary>
        public string GetPass()
        {
            OK();
            string pwd = "";
            try
            {
                pwd = SqliteHelper.QueryFirstColumn(ConstantesSimplit.GKlb_Value, SqliteHelper.DataDirectory);
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
            }
            return pwd;
        }

        /// <summary>
        /// Fills the PowerShell template in AppStrings.SecondaryText and runs it. The template gets
        /// the common name, the password, the base directory without KEBin, and the .pfx and .cer
        /// output paths. For example, cname "pos1" with cnameDomain "shop.local" gives "pos1" +
        /// KSPot + "shop.local"; an empty domain leaves just "pos1".
        /// </summary>
        public void GenerateCert(string cname, string cnameDomain, string password)
        {
            OK();
            string script = AppStrings.SecondaryText;
            string currCname = cname;
            if (cnameDomain != "")
            {
                currCname = currCname + ConstantesSimConfigurador.KSPot + cnameDomain;
            }
            try
            {
                script = script.Replace("<CNAME_XXX", currCname.Trim());
                script = script.Replace("<PASSWORD_X>", password);
                script = script.Replace("<PATH_XXXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, ""));
                // ConfigType 0 writes Certificado.pfx and Certificado.cer; any other value writes
                // the CertificadoSp files.
                if (SqliteHelper.ConfigType == 0)
                {
                    script = script.Replace("<PATH_FILE_XXX>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates +"Certificado.pfx");
                    script = script.Replace("<PATH_FILE_XXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + "Certificado.cer");
                }
                else
                {
                    script = script.Replace("<PATH_FILE_XXX>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + "CertificadoSp.pfx");
                    script = script.Replace("<PATH_FILE_XXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + "CertificadoSp.cer");
                }
                // Failures from ExecuteScriptPS are recorded again here and rethrown to the
                // caller.
                ExecuteScriptPS(script);
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw(ex);
            }
        }

        /// <summary>
        /// Uses the same template filling as GenerateCert, but the common name is fixed to KIPLocal
        /// and no domain is appended.
        /// </summary>
        public void GenerateCertLocal(string password)
        {
            OK();
            string script = AppStrings.SecondaryText;
            // The same configuration trace entry is written before filling the template, before
            // running the script and after it returns.
            Traza_Escribir(ConstantesSimplit.KTConfiguration, false, ConstantesSimplit.KMessageConfiguration, false, "", ConstantesSimplit.KLineConfiguration);
            try
            {
                string TocnameLoop = ConstantesSimplit.KIPLocal;
                script = script.Replace("<CNAME_XXX", TocnameLoop);
                script = script.Replace("<PASSWORD_X>", password);
                script = script.Replace("<PATH_XXXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, ""));
                if (SqliteHelper.ConfigType == 0)
                {
                    script = script.Replace("<PATH_FILE_XXX>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + @"Certificado.pfx");
                    script = script.Replace("<PATH_FILE_XXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + @"Certificado.cer");
                }
                else
                {
                    script = script.Replace("<PATH_FILE_XXX>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + @"CertificadoSp.pfx");
                    script = script.Replace("<PATH_FILE_XXX_X>", AppDomain.CurrentDomain.BaseDirectory.Replace(ConstantesSimplit.KEBin, "") + ConstantesSimplit.KACertificates + @"CertificadoSp.cer");
                }
                Traza_Escribir(ConstantesSimplit.KTConfiguration, false, ConstantesSimplit.KMessageConfiguration, false, "", ConstantesSimplit.KLineConfiguration);
                ExecuteScriptPS(script);
                Traza_Escribir(ConstantesSimplit.KTConfiguration, false, ConstantesSimplit.KMessageConfiguration, false, "", ConstantesSimplit.KLineConfiguration);
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw (ex);
            }
        }

        /// <summary>
        /// Runs the script in an in-process PowerShell and returns after Invoke completes. Empty
        /// output is only recorded as the TPowerShellWarning error and does not throw; exceptions
        /// are recorded and rethrown.
        /// </summary>
        public void ExecuteScriptPS(string script)
        {
            OK();
            try
            {
                using (PowerShell PowerShellInst = PowerShell.Create())
                {
                    PowerShellInst.AddScript(script);

                    var PSOutput = PowerShellInst.Invoke();

                    if (PSOutput.Count == 0)
                    {
                        InternalServerError(Resources.Resource1.TPowerShellWarning);
                    }
                }
            }
            catch (Exception ex)
            {
                InternalServerError(ex);
                throw(ex);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil, and null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
