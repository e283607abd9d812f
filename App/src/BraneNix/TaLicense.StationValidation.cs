/*
 * Validates the license for one station. It loads a license record from a database query when
 * online, or from a delimited file under the data folder when offline. It then decodes the stored
 * activation code and checks its slices against the current key, branch, station number and
 * FechaControl, and checks the validity period. Every flag, index, length and threshold comes from
 * PayloadReader.ReadInt, and every message comes from StringResources.ReadString. Failures go
 * through SetError and usually end with HasError or IsClose set and an early return. On success
 * the method fills StationList, Addons, DiasLicencia, FechaVenc, StationQty, IsDemo and the
 * AppId-dependent flags.
 */
using App.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BraneNix.DTO;

namespace BraneNix
{
    public partial class TaLicense
    {
        /// <summary>
        /// ESTACION must equal the station number sliced from the decoded code. FechaControl feeds
        /// BuildLicenseNotice in online mode and must also equal three decoded slices.
        /// OnlyValidateOffline changes what happens when the period check fails: the count
        /// thresholds are applied instead of RunLicenseCheck. Results are left in fields rather
        /// than returned.
        /// </summary>
        private void ValidateLicense(int ESTACION, string FechaControl, bool OnlyValidateOffline = false)
        {
            // These flags are reset from PayloadReader values on every call, so a previous
            // validation does not carry over. Later, specific AppId values may overwrite them.
            IsServiceEnabled = PayloadReader.ReadInt(1468) != 0;
            connectionFailed = PayloadReader.ReadInt(1472) != 0;
            IsSimplitEnabled = PayloadReader.ReadInt(1476) != 0;
            // ReadOk starts at a PayloadReader value and is reassigned only after a record has
            // been read in full. If no record is read, this start value alone decides between the
            // validation branch and the closing error.
            bool ReadOk = PayloadReader.ReadInt(1480) != 0;
            // When ForceValidation is set, isSuspended keeps whatever value it had before this
            // call.
            if (!ForceValidation)
            {
                // isSuspended is true when CheckConnection's result, as 1 or 0, equals the stored
                // value. For example, a stored 0 and a false result give true.
                isSuspended = (CheckConnection() ? 1 : 0) == PayloadReader.ReadInt(1484);
            }
            if (DebugLogEnabled)
            {
                Logger.AppendLine(logSource, StringResources.ReadString(12550), PayloadReader.ReadInt(1488) != 0, "", StringResources.ReadString(23));
                Logger.AppendLine(logSource, StringResources.ReadString(12587) + Convert.ToString(isSuspended), PayloadReader.ReadInt(1492) != 0, "", StringResources.ReadString(23));
                Logger.AppendLine(logSource, StringResources.ReadString(12620) + LicenseKey, PayloadReader.ReadInt(1496) != 0, "", StringResources.ReadString(23));
                Logger.AppendLine(logSource, StringResources.ReadString(12641) + BranchCode, PayloadReader.ReadInt(1500) != 0, "", StringResources.ReadString(23));
                Logger.AppendLine(logSource, StringResources.ReadString(12660) + isOfflineMode.ToString(), PayloadReader.ReadInt(1504) != 0, "", StringResources.ReadString(23));
            }
            if (!isOfflineMode)
            {
                // The query script is built by BuildLicenseNotice from FechaControl. If
                // ExecScript.IsOk is false, no field changes and ReadOk keeps its start value.
                DataSet DataSetLicense = ExecScript.GetDataSet(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildLicenseNotice(FechaControl), PayloadReader.ReadInt(1508) != 0, PayloadReader.ReadInt(1512) != 0);
                if (ExecScript.IsOk)
                {
                    ReadOk = PayloadReader.ReadInt(1516) != 0;
                    // Each field is one cell, addressed by table, row and column indexes from
                    // PayloadReader. A missing table, row or column throws, and nothing in this
                    // method catches it.
                    activationCode = DataSetLicense.Tables[PayloadReader.ReadInt(1520)].Rows[PayloadReader.ReadInt(1524)][PayloadReader.ReadInt(1528)].ToString();
                    StoreCode = DataSetLicense.Tables[PayloadReader.ReadInt(1532)].Rows[PayloadReader.ReadInt(1536)][PayloadReader.ReadInt(1540)].ToString();
                    BranchCode = DataSetLicense.Tables[PayloadReader.ReadInt(1544)].Rows[PayloadReader.ReadInt(1548)][PayloadReader.ReadInt(1552)].ToString();
                    registrationDate = DataSetLicense.Tables[PayloadReader.ReadInt(1556)].Rows[PayloadReader.ReadInt(1560)][PayloadReader.ReadInt(1564)].ToString();
                    expirationDate = DataSetLicense.Tables[PayloadReader.ReadInt(1568)].Rows[PayloadReader.ReadInt(1572)][PayloadReader.ReadInt(1576)].ToString();
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException on unparsable text; that exception also leaves the method.
                    registrationDate2 = Convert.ToDateTime(DataSetLicense.Tables[PayloadReader.ReadInt(1580)].Rows[PayloadReader.ReadInt(1584)][PayloadReader.ReadInt(1588)].ToString());
                    licenseCountry = DataSetLicense.Tables[PayloadReader.ReadInt(1592)].Rows[PayloadReader.ReadInt(1596)][PayloadReader.ReadInt(1600)].ToString();
                    // CompanyId and RazonSocial are replaced only when LicenseStatus differs from
                    // this value; otherwise they keep their earlier values.
                    if (LicenseStatus != PayloadReader.ReadInt(1604))
                    {
                        CompanyId = DataSetLicense.Tables[PayloadReader.ReadInt(1608)].Rows[PayloadReader.ReadInt(1612)][PayloadReader.ReadInt(1616)].ToString();
                        RazonSocial = DataSetLicense.Tables[PayloadReader.ReadInt(1620)].Rows[PayloadReader.ReadInt(1624)][PayloadReader.ReadInt(1628)].ToString();
                    }
                }
            }
            else
            {
                // The file path joins the data folder, LicenseKey, AppId, BranchCode and ESTACION
                // with resource separators, so each combination has its own file. string.Concat
                // joins the slots in index order and treats any unfilled (null) slot as empty.
                string[] PathParts = new string[PayloadReader.ReadInt(1632)];
                PathParts[PayloadReader.ReadInt(1636)] = AppPaths.DataFolder;
                PathParts[PayloadReader.ReadInt(1640)] = StringResources.ReadString(12683);
                PathParts[PayloadReader.ReadInt(1644)] = LicenseKey;
                PathParts[PayloadReader.ReadInt(1648)] = StringResources.ReadString(12688);
                PathParts[PayloadReader.ReadInt(1652)] = AppId.ToString();
                PathParts[PayloadReader.ReadInt(1656)] = StringResources.ReadString(12688);
                PathParts[PayloadReader.ReadInt(1660)] = BranchCode.ToString();
                PathParts[PayloadReader.ReadInt(1664)] = StringResources.ReadString(12688);
                PathParts[PayloadReader.ReadInt(1668)] = ESTACION.ToString();
                PathParts[PayloadReader.ReadInt(1672)] = StringResources.ReadString(12691);
                string PathLicense = string.Concat(PathParts);
                // A missing file sets the error and IsClose and returns at once. This skips the
                // ReadOk-based closing error at the end.
                if (File.Exists(PathLicense))
                {
                    string DataFileLicense = File.ReadAllText(PathLicense);
                    // A file that TextChecks.IsEmpty rejects raises no error here. ReadOk keeps
                    // its start value and the final branch decides what happens.
                    if (!TextChecks.IsEmpty(DataFileLicense))
                    {
                        try
                        {
                            // The delimiter array's length comes from PayloadReader. Any slot not
                            // filled stays '\0' and would also split the text.
                            char[] delimiterChars = new char[PayloadReader.ReadInt(1676)];
                            delimiterChars[PayloadReader.ReadInt(1680)] = (char)PayloadReader.ReadInt(1684);
                            string[] Words = DataFileLicense.Split(delimiterChars);
                            // Too few words throws IndexOutOfRangeException, which the catch below
                            // handles. Fields assigned before the failing index keep their new
                            // values.
                            activationCode = Words[PayloadReader.ReadInt(1688)].ToString();
                            StoreCode = Words[PayloadReader.ReadInt(1692)].ToString();
                            BranchCode = Words[PayloadReader.ReadInt(1696)].ToString();
                            registrationDate = Words[PayloadReader.ReadInt(1700)].ToString();
                            expirationDate = Words[PayloadReader.ReadInt(1704)].ToString();
                            if (LicenseStatus != PayloadReader.ReadInt(1708))
                            {
                                CompanyId = Words[PayloadReader.ReadInt(1712)].ToString();
                                RazonSocial = Words[PayloadReader.ReadInt(1716)].ToString();
                            }
                            // ReadOk is set only after every word has been read, so a failure at
                            // any index leaves it at its start value.
                            ReadOk = PayloadReader.ReadInt(1720) != 0;
                        }
                        catch (Exception)
                        {
                            // The message includes StoreCode, which already holds the file's value
                            // if that word was read before the failure. There is no return here,
                            // so control continues to the ReadOk check.
                            SetError(PayloadReader.ReadInt(1724), StringResources.ReadString(12700) + StoreCode, PayloadReader.ReadInt(1728) != 0, "");
                            IsClose = PayloadReader.ReadInt(1732) != 0;
                        }
                    }
                }
                else
                {
                    SetError(PayloadReader.ReadInt(1736), StringResources.ReadString(12815), PayloadReader.ReadInt(1740) != 0, "");
                    IsClose = PayloadReader.ReadInt(1744) != 0;
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(12916) + Convert.ToString(PathLicense), PayloadReader.ReadInt(1748) != 0, "", StringResources.ReadString(23));
                    }
                    return;
                }
            }
            if (DebugLogEnabled)
            {
                Logger.AppendLine(logSource, StringResources.ReadString(12916) + Convert.ToString(ReadOk), PayloadReader.ReadInt(1752) != 0, "", StringResources.ReadString(23));
            }
            // Everything from here on needs a record to have been read (or ReadOk's start value to
            // be true). The else branch at the end reports the failure instead.
            if (ReadOk)
            {
                // Licencia and CodSucu copy the current LicenseKey and BranchCode; BranchCode may
                // just have been replaced by the record's value.
                Licencia = LicenseKey;
                CodSucu = BranchCode;
                if (DebugLogEnabled)
                {
                    Logger.AppendLine(logSource, StringResources.ReadString(12941) + activationCode, PayloadReader.ReadInt(1756) != 0, "", StringResources.ReadString(23));
                }
                // An activation code that is empty or equal to resource 12435 is not decoded. A
                // suspended station gets an error naming moduleName. Otherwise RunLicenseCheck
                // runs, and PostLicense follows only when LicenseType and ErrorCount both match
                // their PayloadReader values.
                if (activationCode == StringResources.ReadString(12435) || activationCode == "")
                {
                    if (isSuspended)
                    {
                        SetError(PayloadReader.ReadInt(1760), moduleName, PayloadReader.ReadInt(1764) != 0, moduleName);
                        return;
                    }
                    RunLicenseCheck(PayloadReader.ReadInt(1768) != 0, PayloadReader.ReadInt(1772) != 0, PayloadReader.ReadInt(1776) != 0);
                    if (LicenseType == PayloadReader.ReadInt(1780) && ErrorCount == PayloadReader.ReadInt(1784))
                    {
                        PostLicense(StringResources.ReadString(12952));
                    }
                    return;
                }
                if (DebugLogEnabled)
                {
                    Logger.AppendLine(logSource, StringResources.ReadString(12977), PayloadReader.ReadInt(1788) != 0, "", StringResources.ReadString(23));
                }
                // The code is decoded in two stages: UnprotectText, then DecodePayload. Every
                // later check slices Decoded by start/length pairs, and Substring throws
                // ArgumentOutOfRangeException when start plus length exceeds the length. For
                // example, a 20-character Decoded with Substring(18, 4) throws. Slicing before the
                // try below is not caught.
                string Decoded = StringTransforms.UnprotectText(activationCode);
                Decoded = DecodePayload(Decoded);
                // The StoreCode from the record must equal the LicenseKey in use; a mismatch is
                // logged with both values.
                if (StoreCode != LicenseKey)
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, string.Concat(StringResources.ReadString(13054), StoreCode, StringResources.ReadString(13097), LicenseKey), PayloadReader.ReadInt(1792) != 0, "", StringResources.ReadString(23));
                    }
                    SetError(PayloadReader.ReadInt(1796), StringResources.ReadString(13104), PayloadReader.ReadInt(1800) != 0, "");
                    return;
                }
                if (BranchCode != CodSucu)
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, string.Concat(StringResources.ReadString(13183), BranchCode, StringResources.ReadString(13097), CodSucu), PayloadReader.ReadInt(1804) != 0, "", StringResources.ReadString(23));
                    }
                    SetError(PayloadReader.ReadInt(1808), StringResources.ReadString(13228), PayloadReader.ReadInt(1812) != 0, "");
                    return;
                }
                // KeyPrefix is sliced before the station check, so a Decoded too short for this
                // slice throws here first.
                string KeyPrefix = Decoded.Substring(PayloadReader.ReadInt(1816), PayloadReader.ReadInt(1820));
                // Convert.ToInt32 accepts leading zeros, so "0007" matches station 7. Non-digit
                // text throws FormatException, which is not caught here.
                if (ESTACION != Convert.ToInt32(Decoded.Substring(PayloadReader.ReadInt(1824), PayloadReader.ReadInt(1828))))
                {
                    SetError(PayloadReader.ReadInt(1832), StringResources.ReadString(13307), PayloadReader.ReadInt(1836) != 0, "");
                    HasError = PayloadReader.ReadInt(1840) != 0;
                    return;
                }
                // LicenseKey must equal KeyPrefix followed by DecodeChunks applied to a second
                // slice of Decoded.
                if (LicenseKey != string.Concat(KeyPrefix, DecodeChunks(Decoded.Substring(PayloadReader.ReadInt(1844), PayloadReader.ReadInt(1848)))))
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(13380), PayloadReader.ReadInt(1852) != 0, "", StringResources.ReadString(23));
                    }
                    SetError(PayloadReader.ReadInt(1856), StringResources.ReadString(13437), PayloadReader.ReadInt(1860) != 0, "");
                    HasError = PayloadReader.ReadInt(1864) != 0;
                    return;
                }
                // FechaControl must equal three slices joined in this order. In online mode the
                // same FechaControl was used to build the query.
                if (FechaControl != string.Concat(Decoded.Substring(PayloadReader.ReadInt(1868), PayloadReader.ReadInt(1872)), Decoded.Substring(PayloadReader.ReadInt(1876), PayloadReader.ReadInt(1880)), Decoded.Substring(PayloadReader.ReadInt(1884), PayloadReader.ReadInt(1888))))
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(13476), PayloadReader.ReadInt(1892) != 0, "", StringResources.ReadString(23));
                    }
                    SetError(PayloadReader.ReadInt(1896), StringResources.ReadString(13549), PayloadReader.ReadInt(1900) != 0, "");
                    HasError = PayloadReader.ReadInt(1904) != 0;
                    return;
                }
                // Any exception while slicing the branch parts, such as a Decoded that is too
                // short, is logged and handed to RunLicenseCheck instead of raising an error.
                try
                {
                    string ValueCodSucu = BranchCode;
                    string[] BranchParts = new string[PayloadReader.ReadInt(1908)];
                    BranchParts[PayloadReader.ReadInt(1912)] = Decoded.Substring(PayloadReader.ReadInt(1916), PayloadReader.ReadInt(1920));
                    BranchParts[PayloadReader.ReadInt(1924)] = Decoded.Substring(PayloadReader.ReadInt(1928), PayloadReader.ReadInt(1932));
                    BranchParts[PayloadReader.ReadInt(1936)] = Decoded.Substring(PayloadReader.ReadInt(1940), PayloadReader.ReadInt(1944));
                    BranchParts[PayloadReader.ReadInt(1948)] = Decoded.Substring(PayloadReader.ReadInt(1952), PayloadReader.ReadInt(1956));
                    BranchParts[PayloadReader.ReadInt(1960)] = Decoded.Substring(PayloadReader.ReadInt(1964), PayloadReader.ReadInt(1968));
                    // The five slices, joined in index order, must reproduce BranchCode; otherwise
                    // HasError is set.
                    if (ValueCodSucu != string.Concat(BranchParts))
                    {
                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(13622), PayloadReader.ReadInt(1972) != 0, "", StringResources.ReadString(23));
                        }
                        SetError(PayloadReader.ReadInt(1976), StringResources.ReadString(13697), PayloadReader.ReadInt(1980) != 0, "");
                        HasError = PayloadReader.ReadInt(1984) != 0;
                        return;
                    }
                }
                catch (Exception)
                {
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(13736), PayloadReader.ReadInt(1988) != 0, "", StringResources.ReadString(23));
                    }
                    RunLicenseCheck(PayloadReader.ReadInt(1992) != 0, PayloadReader.ReadInt(1996) != 0, PayloadReader.ReadInt(2000) != 0);
                    return;
                }

                // The control date text is eight slices plus resource 13803 in two slots. Later it
                // is parsed with Convert.ToDateTime under the current culture, so slot order and
                // the separator must form a date that culture accepts.
                string[] ControlDateParts = new string[PayloadReader.ReadInt(2004)];
                ControlDateParts[PayloadReader.ReadInt(2008)] = Decoded.Substring(PayloadReader.ReadInt(2012), PayloadReader.ReadInt(2016));
                ControlDateParts[PayloadReader.ReadInt(2020)] = Decoded.Substring(PayloadReader.ReadInt(2024), PayloadReader.ReadInt(2028));
                ControlDateParts[PayloadReader.ReadInt(2032)] = Decoded.Substring(PayloadReader.ReadInt(2036), PayloadReader.ReadInt(2040));
                ControlDateParts[PayloadReader.ReadInt(2044)] = Decoded.Substring(PayloadReader.ReadInt(2048), PayloadReader.ReadInt(2052));
                ControlDateParts[PayloadReader.ReadInt(2056)] = StringResources.ReadString(13803);
                ControlDateParts[PayloadReader.ReadInt(2060)] = Decoded.Substring(PayloadReader.ReadInt(2064), PayloadReader.ReadInt(2068));
                ControlDateParts[PayloadReader.ReadInt(2072)] = Decoded.Substring(PayloadReader.ReadInt(2076), PayloadReader.ReadInt(2080));
                ControlDateParts[PayloadReader.ReadInt(2084)] = StringResources.ReadString(13803);
                ControlDateParts[PayloadReader.ReadInt(2088)] = Decoded.Substring(PayloadReader.ReadInt(2092), PayloadReader.ReadInt(2096));
                ControlDateParts[PayloadReader.ReadInt(2100)] = Decoded.Substring(PayloadReader.ReadInt(2104), PayloadReader.ReadInt(2108));
                string ControlDate = string.Concat(ControlDateParts);
                // The control time is two slices joined; it is combined with ControlDate only in
                // the comparisons below.
                string ControlTime = string.Concat(Decoded.Substring(PayloadReader.ReadInt(2112), PayloadReader.ReadInt(2116)), Decoded.Substring(PayloadReader.ReadInt(2120), PayloadReader.ReadInt(2124)));

                // The start date uses the same ten-slot pattern with its own slice positions.
                string[] StartDateParts = new string[PayloadReader.ReadInt(2128)];
                StartDateParts[PayloadReader.ReadInt(2132)] = Decoded.Substring(PayloadReader.ReadInt(2136), PayloadReader.ReadInt(2140));
                StartDateParts[PayloadReader.ReadInt(2144)] = Decoded.Substring(PayloadReader.ReadInt(2148), PayloadReader.ReadInt(2152));
                StartDateParts[PayloadReader.ReadInt(2156)] = Decoded.Substring(PayloadReader.ReadInt(2160), PayloadReader.ReadInt(2164));
                StartDateParts[PayloadReader.ReadInt(2168)] = Decoded.Substring(PayloadReader.ReadInt(2172), PayloadReader.ReadInt(2176));
                StartDateParts[PayloadReader.ReadInt(2180)] = StringResources.ReadString(13803);
                StartDateParts[PayloadReader.ReadInt(2184)] = Decoded.Substring(PayloadReader.ReadInt(2188), PayloadReader.ReadInt(2192));
                StartDateParts[PayloadReader.ReadInt(2196)] = Decoded.Substring(PayloadReader.ReadInt(2200), PayloadReader.ReadInt(2204));
                StartDateParts[PayloadReader.ReadInt(2208)] = StringResources.ReadString(13803);
                StartDateParts[PayloadReader.ReadInt(2212)] = Decoded.Substring(PayloadReader.ReadInt(2216), PayloadReader.ReadInt(2220));
                StartDateParts[PayloadReader.ReadInt(2224)] = Decoded.Substring(PayloadReader.ReadInt(2228), PayloadReader.ReadInt(2232));
                string StartDate = string.Concat(StartDateParts);

                // The end date uses the same pattern again; it drives DiasLicencia, FechaVenc and
                // the expiry test.
                string[] EndDateParts = new string[PayloadReader.ReadInt(2236)];
                EndDateParts[PayloadReader.ReadInt(2240)] = Decoded.Substring(PayloadReader.ReadInt(2244), PayloadReader.ReadInt(2248));
                EndDateParts[PayloadReader.ReadInt(2252)] = Decoded.Substring(PayloadReader.ReadInt(2256), PayloadReader.ReadInt(2260));
                EndDateParts[PayloadReader.ReadInt(2264)] = Decoded.Substring(PayloadReader.ReadInt(2268), PayloadReader.ReadInt(2272));
                EndDateParts[PayloadReader.ReadInt(2276)] = Decoded.Substring(PayloadReader.ReadInt(2280), PayloadReader.ReadInt(2284));
                EndDateParts[PayloadReader.ReadInt(2288)] = StringResources.ReadString(13803);
                EndDateParts[PayloadReader.ReadInt(2292)] = Decoded.Substring(PayloadReader.ReadInt(2296), PayloadReader.ReadInt(2300));
                EndDateParts[PayloadReader.ReadInt(2304)] = Decoded.Substring(PayloadReader.ReadInt(2308), PayloadReader.ReadInt(2312));
                EndDateParts[PayloadReader.ReadInt(2316)] = StringResources.ReadString(13803);
                EndDateParts[PayloadReader.ReadInt(2320)] = Decoded.Substring(PayloadReader.ReadInt(2324), PayloadReader.ReadInt(2328));
                EndDateParts[PayloadReader.ReadInt(2332)] = Decoded.Substring(PayloadReader.ReadInt(2336), PayloadReader.ReadInt(2340));
                string EndDate = string.Concat(EndDateParts);

                // The slice is parsed as an int and then as a bool: "0" gives false, and any
                // nonzero value such as "1" or "2" gives true.
                IsDemo = Convert.ToBoolean(Convert.ToInt32(Decoded.Substring(PayloadReader.ReadInt(2344), PayloadReader.ReadInt(2348))));
                string[] StationParts = new string[PayloadReader.ReadInt(2352)];
                StationParts[PayloadReader.ReadInt(2356)] = Decoded.Substring(PayloadReader.ReadInt(2360), PayloadReader.ReadInt(2364));
                StationParts[PayloadReader.ReadInt(2368)] = Decoded.Substring(PayloadReader.ReadInt(2372), PayloadReader.ReadInt(2376));
                StationParts[PayloadReader.ReadInt(2380)] = Decoded.Substring(PayloadReader.ReadInt(2384), PayloadReader.ReadInt(2388));
                StationParts[PayloadReader.ReadInt(2392)] = Decoded.Substring(PayloadReader.ReadInt(2396), PayloadReader.ReadInt(2400));
                StationParts[PayloadReader.ReadInt(2404)] = Decoded.Substring(PayloadReader.ReadInt(2408), PayloadReader.ReadInt(2412));
                // Five slices joined and parsed give the station count; for example
                // "0","0","0","1","5" gives "00015", which gives 15.
                StationQty = Convert.ToInt32(string.Concat(StationParts));

                // The control moment is ControlDate, resource 9404, ControlTime and resource 13806
                // joined and parsed. If the current UTC time is earlier, a BuildLicenseRequest
                // command is sent and the error is raised. DateTime comparison uses ticks and
                // ignores Kind, so both sides are compared as plain clock values.
                if (DateTime.Now.ToUniversalTime() < Convert.ToDateTime(string.Concat(ControlDate, StringResources.ReadString(9404), ControlTime, StringResources.ReadString(13806))))
                {
                    int val = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildLicenseRequest(StringResources.ReadString(12435), null, null), PayloadReader.ReadInt(2416) != 0);
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(13819), PayloadReader.ReadInt(2420) != 0, "", StringResources.ReadString(23));
                    }
                    int ErrorCode = PayloadReader.ReadInt(2424);
                    string ErrorMessage = StringResources.ReadString(13896);
                    int ShowError = PayloadReader.ReadInt(2428);
                    string Detail = StringResources.ReadString(14009);
                    // The detail text shows the current UTC time and the control moment side by
                    // side, both formatted with resource 14040. dateLocal re-parses the same
                    // string used in the comparison.
                    DateTime utcTime = DateTime.Now.ToUniversalTime();
                    string UtcText = utcTime.ToString(StringResources.ReadString(14040));
                    string DetailLocal = StringResources.ReadString(14079);
                    DateTime dateLocal = Convert.ToDateTime(string.Concat(ControlDate, StringResources.ReadString(9404), ControlTime, StringResources.ReadString(13806)));
                    SetError(ErrorCode, ErrorMessage, ShowError != 0, string.Concat(Detail, UtcText, DetailLocal, dateLocal.ToString(StringResources.ReadString(14040))));
                    HasError = PayloadReader.ReadInt(2432) != 0;
                    return;
                }
                // Convert.ToInt32 rounds TotalDays to the nearest integer, with halves going to
                // even: 2.5 gives 2 and 3.5 gives 4. A start date three days ahead gives -3. A
                // result below the threshold sends the same request and raises an error.
                TimeSpan minusDates = DateTime.Now.ToUniversalTime() - Convert.ToDateTime(StartDate).ToUniversalTime();
                if (Convert.ToInt32(minusDates.TotalDays) < PayloadReader.ReadInt(2436))
                {
                    int val2 = ExecScript.ExecuteCommand(ScriptName, DatabaseName, DatabaseUser, DatabasePassword, BuildLicenseRequest(StringResources.ReadString(12435), null, null), PayloadReader.ReadInt(2440) != 0);
                    if (DebugLogEnabled)
                    {
                        Logger.AppendLine(logSource, StringResources.ReadString(14114), PayloadReader.ReadInt(2444) != 0, "", StringResources.ReadString(23));
                    }
                    SetError(PayloadReader.ReadInt(2448), StringResources.ReadString(14203), PayloadReader.ReadInt(2452) != 0, "");
                    HasError = PayloadReader.ReadInt(2456) != 0;
                    return;
                }
                // DiasLicencia is the number of days left until EndDate, rounded the same way. For
                // example, 0.4 days left gives 0.
                minusDates = Convert.ToDateTime(EndDate).ToUniversalTime() - DateTime.Now.ToUniversalTime();
                DiasLicencia = Convert.ToInt32(minusDates.TotalDays);
                // value_days repeats the start-date calculation with a fresh clock reading.
                minusDates = DateTime.Now.ToUniversalTime() - Convert.ToDateTime(StartDate).ToUniversalTime();
                int value_days = Convert.ToInt32(minusDates.TotalDays);
                // FechaVenc keeps EndDate as parsed, without the UTC conversion used in the
                // comparisons.
                FechaVenc = Convert.ToDateTime(EndDate);
                // Being in period needs both counts at or above their thresholds and the current
                // time strictly before EndDate. The last test still catches expiry when rounding
                // hides it: -0.4 days rounds to 0.
                bool InPeriod = value_days >= PayloadReader.ReadInt(2460)
                    && DiasLicencia >= PayloadReader.ReadInt(2464)
                    && !(DateTime.Now.ToUniversalTime() >= Convert.ToDateTime(EndDate).ToUniversalTime());
                // Outside the period there are three cases. With OnlyValidateOffline, or with
                // ForceValidation, an error is raised only when a count is below its threshold.
                // Otherwise RunLicenseCheck runs, unless the station is suspended or offline. In
                // every other outcome control falls through to the rest of the method with no
                // error.
                if (!InPeriod)
                {
                    if (OnlyValidateOffline)
                    {
                        if (value_days < PayloadReader.ReadInt(2468) || DiasLicencia < PayloadReader.ReadInt(2472))
                        {
                            if (DebugLogEnabled)
                            {
                                Logger.AppendLine(logSource, StringResources.ReadString(14343), PayloadReader.ReadInt(2476) != 0, "", StringResources.ReadString(23));
                            }
                            SetError(PayloadReader.ReadInt(2480), StringResources.ReadString(14376), PayloadReader.ReadInt(2484) != 0, "");
                            HasError = PayloadReader.ReadInt(2488) != 0;
                            return;
                        }
                    }
                    else if (!ForceValidation)
                    {
                        if (!isSuspended && !isOfflineMode)
                        {
                            RunLicenseCheck(PayloadReader.ReadInt(2492) != 0, PayloadReader.ReadInt(2496) != 0, PayloadReader.ReadInt(2500) != 0);
                            return;
                        }
                    }
                    else if (value_days < PayloadReader.ReadInt(2504) || DiasLicencia < PayloadReader.ReadInt(2508))
                    {
                        if (DebugLogEnabled)
                        {
                            Logger.AppendLine(logSource, StringResources.ReadString(14343), PayloadReader.ReadInt(2512) != 0, "", StringResources.ReadString(23));
                        }
                        SetError(PayloadReader.ReadInt(2516), StringResources.ReadString(14376), PayloadReader.ReadInt(2520) != 0, "");
                        HasError = PayloadReader.ReadInt(2524) != 0;
                        return;
                    }
                }
                // No path in this method that reaches this line sets HasError, so a true value
                // here comes from the object's earlier state or from SetError.
                if (HasError)
                {
                    return;
                }
                // AppId is matched against resource strings, and each group adjusts different
                // flags. If none matches, the values reset at the start of the call stay as they
                // are.
                string rgxValidateLicense = AppId;
                if (rgxValidateLicense == StringResources.ReadString(14522))
                {
                    connectionFailed = PayloadReader.ReadInt(2564) != 0;
                    feValue = StringTransforms.EncodeString(AppId);
                }
                else if (rgxValidateLicense == StringResources.ReadString(14529)
                    || rgxValidateLicense == StringResources.ReadString(14536)
                    || rgxValidateLicense == StringResources.ReadString(14543)
                    || rgxValidateLicense == StringResources.ReadString(14550))
                {
                    IsSimplitEnabled = PayloadReader.ReadInt(2568) != 0;
                }
                else if (rgxValidateLicense == StringResources.ReadString(14557)
                    || rgxValidateLicense == StringResources.ReadString(14564))
                {
                    isLicensed = PayloadReader.ReadInt(2572) != 0;
                    canPostOffline = PayloadReader.ReadInt(2576) != 0;
                }
                // For these two LicenseStatus values the service flag is also set and NameSucu
                // takes BranchName.
                if (LicenseStatus == PayloadReader.ReadInt(2580) || LicenseStatus == PayloadReader.ReadInt(2584))
                {
                    IsServiceEnabled = PayloadReader.ReadInt(2588) != 0;
                    NameSucu = BranchName;
                }
                try
                {
                    // At this point registrationDate and expirationDate hold protected JSON for
                    // the station list and the addon list. Each is skipped when it equals resource
                    // 12435, which leaves the previous StationList or Addons in place. Exceptions
                    // from unprotecting or deserializing are rethrown with their stack trace
                    // intact.
                    if (registrationDate != StringResources.ReadString(12435))
                    {
                        StationList = JsonConvert.DeserializeObject<List<TStationDTO>>(StringTransforms.UnprotectText(registrationDate));
                    }
                    if (expirationDate != StringResources.ReadString(12435))
                    {
                        Addons = JsonConvert.DeserializeObject<List<TAddonsDTO>>(StringTransforms.UnprotectText(expirationDate));
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                // An Error equal to either of these values ends the method here. An Error of 0 is
                // set through SetError with the code and resource 11259 message, and any other
                // value is left as it is.
                if (Error == PayloadReader.ReadInt(2592) || Error == PayloadReader.ReadInt(2596))
                {
                    return;
                }
                if (Error == 0)
                {
                    SetError(PayloadReader.ReadInt(2600), StringResources.ReadString(11259), PayloadReader.ReadInt(2604) != 0, "");
                }
                if (DebugLogEnabled)
                {
                    Logger.AppendLine(logSource, StringResources.ReadString(14571), PayloadReader.ReadInt(2608) != 0, "", StringResources.ReadString(23));
                }
            }
            else
            {
                // Reached when ReadOk ends false. Whether that happens depends on the read steps
                // above and, if none succeeded, on ReadOk's start value. The message names AppName
                // and IsClose is set.
                SetError(PayloadReader.ReadInt(2612), StringResources.ReadString(14602) + AppName, PayloadReader.ReadInt(2616) != 0, "");
                IsClose = PayloadReader.ReadInt(2620) != 0;
            }
        }
    }
}
