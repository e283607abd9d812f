/*
 * Captures a fingerprint from an Xperix scanner, extracts its template and checks it against
 * stored templates, either for one customer or against every enrolled print to catch duplicates.
 * Cap leaves the extracted template in the shared _oTemplate field. Post and GetValidate call Cap
 * first and then pass that template to Validate2 or Validate3, which compare it with templates
 * loaded from SQL Server (GetClie, GetALL) or, offline, from a local SQLite file. The public
 * operations run as started tasks that rebuild the inherited _oResp field and return it, so the
 * response object belongs to the instance rather than to a single call. The class also implements
 * ISynchronizeInvoke by hand, so the scanner manager can be handed this object; calls arriving
 * from a thread other than the one captured at construction are queued instead of run.
 */
using Xperix;
using System;
using System.Collections.Generic;
using System.Linq;
using BraneNix;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Package.LINQ;
using System.Data;
using Newtonsoft.Json;
using GarnoVio.Project.Model;
using GarnoVio.Package.UTIL;
using System.Web;
using GarnoVio.Package.SQLite;
using GarnoVio.SimplitPOS;
using GarnoVio.SimplitPOS.DAL;
using GarnoVio.SimplitPOS.Model;
using P = GarnoVio.SimplitPOS;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Acts as its own ISynchronizeInvoke: the thread recorded in mainthread counts as the owner,
    /// and Cap hands this instance to each scanner manager it creates.
    /// </summary>
    public class TFingerprintCap_BLL : TBase_GarnoVioProject, ISynchronizeInvoke
    {
        #region ATTRIBUTES AND CONSTRUCTORS

        #region ATTRIBUTES PRIVATE
        /// <summary>
        /// Assigned only in the constructor that takes just a key; InvokeRequired compares the
        /// calling thread's id against this thread's id.
        /// </summary>
        private System.Threading.Thread mainthread;
        /// <summary>
        /// Size limit passed to ExtractEx; the array that receives the template is allocated
        /// separately with TFingerprintCap_Model.SIZE_BUFFERS bytes.
        /// </summary>
        private const int MAX_TEMPLATE_SIZE = 1024;
        private const int QUALITY_THRESHOLD = 40;

        /// <summary>
        /// Created anew on every Cap call and uninitialized again in Cap's finally block. The
        /// finally blocks of the Validate methods and Post only call Uninit when the field is still
        /// set.
        /// </summary>
        private Xperix.UFScannerManager _ufsManager;
        private Xperix.UFS_STATUS _statusUfScanner;
        private Xperix.UFScanner _ufsScanner;
        /// <summary>
        /// Index of the scanner Cap uses. This private field is never assigned in the class, so it
        /// keeps its default of 0 and Cap always takes the first scanner the manager lists.
        /// </summary>
        private int _nRT;
        /// <summary>
        /// Holds the results of calls that BeginInvoke received from a non-owner thread; every
        /// access locks the queue object itself.
        /// </summary>
        private Queue<AsyncResult> callQueue = new Queue<AsyncResult>();
        /// <summary>
        /// Last template extracted by Cap. It is replaced only by a capture whose quality passes,
        /// so after a failed Cap it still holds the previous template; Post and GetValidate read it
        /// only after Cap returned COD_OK.
        /// </summary>
        Model.TValidateCH _oTemplate = new Model.TValidateCH();
        #endregion ATTRIBUTES PRIVATE

        #region CONSTRUCTORS
        public TFingerprintCap_BLL() : base() { }
        public TFingerprintCap_BLL(string sKey) : base(sKey)
        {
            mainthread = Thread.CurrentThread;
        }
        public TFingerprintCap_BLL(string sKey, string sLang) : base(sKey, sLang) { }
        #endregion CONSTRUCTORS

        #endregion ATTRIBUTES AND CONSTRUCTORS

        #region DELEGATES AND BOOLEANS TO INVOKE
        // TRUE if the caller is not the owner of the Control

        public bool InvokeRequired {
            // True whenever the current thread's managed id differs from that of the thread stored
            // in mainthread.
            get { return this.mainthread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId ? false : true; }
        }
        /// <summary>
        /// Packs the delegate, its arguments and an unsignalled ManualResetEvent into one result.
        /// On the owner thread it runs the call at once and marks it as completed synchronously. On
        /// any other thread it only enqueues the result and returns it still uncompleted.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            AsyncResult result = new AsyncResult() {
                method = method,
                args = args,
                IsCompleted = false,
                manualResetEvent = new ManualResetEvent(false)
            };

            if (InvokeRequired)
            {
                lock (callQueue)
                {
                    // Locking keeps concurrent callers from enqueuing into the queue at the same
                    // time.
                    callQueue.Enqueue(result);
                }
            }

            else
            {
                result.Invoke();
                result.CompletedSynchronously = true;
            }

            return result;
        }
        /// <summary>
        /// Blocks on the result's wait handle while IsCompleted is false, then hands back
        /// AsyncState as the call's return value.
        /// </summary>
        public object EndInvoke(IAsyncResult result)
        {
            if (result.IsCompleted == false)
            {
                result.AsyncWaitHandle.WaitOne();
            }
            return result.AsyncState;
        }
        /// <summary>
        /// Off the owner thread this is BeginInvoke followed by EndInvoke, so the caller blocks
        /// until the queued call completes. On the owner thread the delegate is run directly
        /// through DynamicInvoke.
        /// </summary>
        public object Invoke(Delegate method, object[] args)
        {
            if (InvokeRequired)
            {
                IAsyncResult result = BeginInvoke(method, args);
                return EndInvoke(result);
            }
            else
                return method.DynamicInvoke(args);
        }
        #endregion DELEGATES AND BOOLEANS TO INVOKE
        /// <summary>
        /// CAPTURA HUELLA DACTILAR
        /// </summary>
        public (int code, string message) Cap(Boolean resetCap = true)
        {
            // Result starts as success. Each failing branch below overwrites code and message, and
            // the finally block reads code to decide how to release the manager.
            int code = TConstant.COD_OK;
            string message = "";
            // CaptureSingleImage and ExtractEx both reassign dwResult before it is compared, so
            // this starting value is never tested.
            UFS_STATUS dwResult = (UFS_STATUS)TConstant.TRUE;

            try
            {
                #region Fingerprint
                // A new manager is created on every call and given this object as its
                // synchronizing target. Init must return OK before any scanner is read from it.
                this._ufsManager = new Xperix.UFScannerManager(this);
                this._statusUfScanner = this._ufsManager.Init();

                if (this._statusUfScanner == UFS_STATUS.OK)
                {
                    // Takes the scanner at index _nRT, which stays 0, from the initialized
                    // manager.
                    this._ufsScanner = this._ufsManager.Scanners[this._nRT];

                    if (this._ufsScanner != null)
                    {
                        // Clears any earlier image so capture and extraction work on the new one.
                        // The template type is set to the same THelperUFScanner.KEY_TEMPLATE_TYPE
                        // that the matchers in this class use.
                        this._ufsScanner.ClearCaptureImageBuffer();

                        this._ufsScanner.nTemplateType = THelperUFScanner.KEY_TEMPLATE_TYPE;
                        dwResult = this._ufsScanner.CaptureSingleImage();

                        if (dwResult == UFS_STATUS.OK)
                        {
                            int nQuality;
                            byte[] byTemplate = new byte[TFingerprintCap_Model.SIZE_BUFFERS];
                            int nTemplateSize;
                            // ExtractEx fills byTemplate and reports the number of bytes used and
                            // a quality score. Only the first nTemplateSize bytes form the
                            // template, which is why the size travels with the array into every
                            // Verify and Identify call.
                            dwResult = this._ufsScanner.ExtractEx(MAX_TEMPLATE_SIZE, byTemplate, out nTemplateSize, out nQuality);

                            if (dwResult == UFS_STATUS.OK)
                            {
                                // Quality is compared with a literal 40 here. A score of 35
                                // returns COD_ERROR with the capture-again message and leaves
                                // _oTemplate unchanged; a score of 40 or more stores the new
                                // template and keeps code at COD_OK.
                                if (nQuality < 40) {

                                    (code, message) = (TConstant.COD_ERROR, "          "+ THelperUFScanner.MSG_CAPTURE_AGAIN);
                                }
                                else {
                                    // Stores the capture for later steps: the whole buffer is kept
                                    // and TemplateSize marks the used part. Key is filled with the
                                    // text form of TConstant.COD_ERROR.
                                    _oTemplate = new Model.TValidateCH();
                                    _oTemplate.Key = TConstant.COD_ERROR.ToString();
                                    _oTemplate.Template = byTemplate;
                                    _oTemplate.TemplateSize = nTemplateSize;
                                    _oTemplate.EnrollQuality = nQuality;
                                }
                            }
                            else {
                                (code, message) = (TConstant.COD_ERROR, "          " + THelperUFScanner.MSG_ERROR_CAPTURE);
                            }
                        }

                        else
                        {
                            (code, message) = (TConstant.COD_ERROR, "          " + THelperUFScanner.MSG_ERROR_CAPTURE);
                        }

                    }
                    else
                    {
                        (code, message) = (TConstant.COD_ERROR, "          " + THelperUFScanner.MSG_NOT_CONNECTION);
                    }

                }
                else
                {
                    (code, message) = (TConstant.COD_ERROR, "          " + THelperUFScanner.MSG_NOT_CONNECTION + ", POR FAVOR !!!");
                }

                #endregion Fingerprint
            }
            catch (System.Exception ex)
            {
                (code, message) = (TConstant.COD_ERROR, ex.Message);
            }
            finally
            {
                try
                {
                    // Everything in this finally block sits in a try with an empty catch, so no
                    // exception from logging or uninitializing escapes Cap or changes its return
                    // value.
                    Log(string.Format("finally - this._statusUfScanner: {0}, _ufsManager: {1}", code, _ufsManager.ToString()));

                    // On failure the manager is uninitialized and dropped. On success it is kept
                    // and uninitialized by the next check. Either way the device is released when
                    // Cap returns, and only the success path leaves _ufsManager set.
                    if (this._ufsManager != null && code != TConstant.COD_OK) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                        this._ufsManager = null;
                    }


                    if (this._ufsManager != null) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                    }
                }
                catch { }
            }
            return (code, message);
        }
        /// <summary>
        /// Compares two raw templates one-to-one with a new matcher, each passed with its used
        /// length. code reports whether the comparison could run; isMatch reports whether the
        /// prints agree.
        /// </summary>
        public (int code, string message, bool isMatch) Validate(byte[] byTemplate1, int nTemplateSize1, byte[] byTemplate2, int nTemplateSize2)
        {
            int code = TConstant.COD_OK;
            string message = "";
            bool isMatch = TConstant.FALSE_BOOL;

            // Local helper that records an outcome and, for any non-OK code, forces isMatch to
            // false, so a match is never returned together with an error.
            void SetResult(int iCode, string sMessage)
            {
                code = iCode;
                message = sMessage;
                if (iCode != TConstant.COD_OK)
                {
                    isMatch = TConstant.FALSE_BOOL;
                }
            }

            try
            {

                Xperix.UFMatcher ufMatcher = new Xperix.UFMatcher(); //UFMatcher
                // InitResult tells whether the matcher could start; any status other than OK is
                // reported with the not-connected message.
                if (ufMatcher.InitResult == UFM_STATUS.OK)
                {
                    ufMatcher.nTemplateType = THelperUFScanner.KEY_TEMPLATE_TYPE;
                    // Verify writes the match flag straight into isMatch through the out argument;
                    // a non-OK status then clears it through SetResult.
                    UFM_STATUS nRet = ufMatcher.Verify(byTemplate1, nTemplateSize1, byTemplate2, nTemplateSize2, out isMatch);
                    if (nRet != UFM_STATUS.OK)
                    {
                        SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH);
                    }
                }
                else
                {
                    SetResult(TConstant.COD_ERROR, TConstant.MSG_CAP_FINGER_NOT_CONNECTION);
                }
            }
            catch (Exception ex)
            {
                SetResult(TConstant.COD_ERROR, ex.Message);
            }
            finally
            {
                try
                {
                    // Releases a manager left set by an earlier successful Cap; this method never
                    // creates one.
                    if (this._ufsManager != null) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                    }
                }
                catch { }
            }
            return (code, message, isMatch);
        }

        /// <summary>
        /// Walks oList in order and stops at the first matching template or the first matcher
        /// error. Without sValidateCodClie, the matched entry's codClie is returned. With it, a
        /// match on a different customer becomes an error, while a match on that same customer
        /// returns isMatch true with an empty codClie.
        /// </summary>
        public (int code, string message, bool isMatch, string codClie) Validate2(byte[] byTemplate1, int nTemplateSize1, List<TValidateFingerprintCap_Model> oList, string sValidateCodClie = "")
        {
            int code = TConstant.COD_OK;
            string message = "";
            bool isMatch = TConstant.FALSE_BOOL;
            string codClie = "";

            // Same as the helper in Validate, but an error also clears codClie.
            void SetResult(int iCode, string sMessage)
            {
                code = iCode;
                message = sMessage;
                if (iCode != TConstant.COD_OK)
                {
                    isMatch = TConstant.FALSE_BOOL;
                    codClie = "";
                }
            }

            try
            {
                // A single matcher is created and shared by the whole loop.
                Xperix.UFMatcher ufMatcher = new Xperix.UFMatcher(); //UFMatcher
                if (ufMatcher.InitResult == UFM_STATUS.OK)
                {
                    foreach (TValidateFingerprintCap_Model item in oList)
                    {


                        // isMatch is overwritten on each pass, so after a full loop without a hit
                        // it is false. For an empty list the loop never runs and the result is
                        // COD_OK with isMatch false.
                        UFM_STATUS nRet = ufMatcher.Verify(byTemplate1, nTemplateSize1, item.template, item.templateSize, out isMatch);

                        if (nRet != UFM_STATUS.OK)
                        {
                            SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH);
                            break;
                        }

                        // Example: with sValidateCodClie "C1" and a list C2, C1, C3 where C2's
                        // print matches, the loop stops at C2 and returns COD_ERROR with the
                        // other-id message. Had C1's print matched instead, the result would be
                        // OK, isMatch true and codClie empty.
                        if (isMatch)
                        {
                            #region Manual
                            if (!THelperValidate.TIsNullOrEmpty(sValidateCodClie))
                            {
                                if (sValidateCodClie != item.codClie)
                                {
                                    SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH_OTHER_ID);
                                }
                            }
                            #endregion Manual
                            else codClie = item.codClie;
                            // Breaks on any match, so later entries, including one belonging to
                            // the expected customer, are never compared.
                            break;
                        }
                    }
                }
                else
                {
                    SetResult(TConstant.COD_ERROR, TConstant.MSG_CAP_FINGER_NOT_CONNECTION);
                }
            }
            catch (Exception ex)
            {
                SetResult(TConstant.COD_ERROR, ex.Message);
            }
            finally
            {
                try
                {
                    if (this._ufsManager != null) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                    }
                }
                catch { }
            }
            return (code, message, isMatch, codClie);
        }

        /// <summary>
        /// One-to-one variant that creates and initializes a fresh matcher for every entry of
        /// oList. It stops at the first match, whose codClie it returns, or at the first Verify
        /// error; an empty list returns COD_OK with no match.
        /// </summary>
        public (int code, string message, bool isMatch, string codClie) Validate1(byte[] byTemplate1, int nTemplateSize1, List<TValidateFingerprintCap_Model> oList)
        {
            int code = TConstant.COD_OK;
            string message = "";
            bool isMatch = TConstant.FALSE_BOOL;
            string codClie = "";

            void SetResult(int iCode, string sMessage)
            {
                code = iCode;
                message = sMessage;
                if (iCode != TConstant.COD_OK)
                {
                    isMatch = TConstant.FALSE_BOOL;
                    codClie = "";
                }
            }

            try
            {
                foreach (TValidateFingerprintCap_Model item in oList)
                {
                    // The matcher is rebuilt for each item. When its initialization fails, the
                    // not-connected error is recorded and the loop moves on to the next item.
                    Xperix.UFMatcher ufMatcher = new Xperix.UFMatcher(); //UFMatcher
                    if (ufMatcher.InitResult == UFM_STATUS.OK)
                    {
                        ufMatcher.nTemplateType = THelperUFScanner.KEY_TEMPLATE_TYPE;
                        UFM_STATUS nRet = ufMatcher.Verify(byTemplate1, nTemplateSize1, item.template, item.templateSize, out isMatch);

                        if (nRet != UFM_STATUS.OK)
                        {
                            SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH);
                            break;
                        }

                        if (isMatch)
                        {
                            codClie = item.codClie;
                            break;
                        }

                    }
                    else
                    {
                        SetResult(TConstant.COD_ERROR, TConstant.MSG_CAP_FINGER_NOT_CONNECTION);
                    }
                }
            }
            catch (Exception ex)
            {
                SetResult(TConstant.COD_ERROR, ex.Message);
            }
            finally
            {
                try
                {
                    if (this._ufsManager != null) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                    }
                }
                catch { }
            }
            return (code, message, isMatch, codClie);
        }

        /// <summary>
        /// One-to-many variant: hands every candidate template to the matcher's Identify in a
        /// single call instead of looping over Verify. The sValidateCodClie rule of Validate2
        /// applies here too, and when sValidateCodClie is given, an unmatched print is also an
        /// error.
        /// </summary>
        public (int code, string message, bool isMatch, string codClie) Validate3(byte[] byTemplate1, int nTemplateSize1, List<TValidateFingerprintCap_Model> oList, string sValidateCodClie = "") {
            int code = TConstant.COD_OK;
            string message = "";
            bool isMatch = TConstant.FALSE_BOOL;
            string codClie = "";

            void SetResult(int iCode, string sMessage)
            {
                code = iCode;
                message = sMessage;
                if (iCode != TConstant.COD_OK)
                {
                    isMatch = TConstant.FALSE_BOOL;
                    codClie = "";
                }
            }

            try
            {
                Log("var ufMatcher = new Xperix.UFMatcher();....");
                Xperix.UFMatcher ufMatcher = new Xperix.UFMatcher(); //UFMatcher
                if (ufMatcher.InitResult == UFM_STATUS.OK)
                {
                    ufMatcher.nTemplateType = THelperUFScanner.KEY_TEMPLATE_TYPE;
                    int nReturnIdx;
                    int nSensLevel = 2;
                    UFM_STATUS nRet;
                    int nCount = oList.Count;
                    // Parallel arrays: entry i of byTemplate and entry i of nTemplateSize both
                    // come from oList[i], so the index Identify returns maps straight back into
                    // oList.
                    int[] nTemplateSize = new int[nCount];
                    byte[][] byTemplate = new byte[nCount][];
                    #region Code No Manual Mas Rapidez....
                    for (int i = 0; i < nCount; i++)
                    {
                        TValidateFingerprintCap_Model item = oList[i];
                        var byTemp = item.template;
                        byTemplate[i] = byTemp;
                        nTemplateSize[i] = item.templateSize;
                    }
                    #endregion Code No Manual Mas Rapidez....
                    // nReturnIdx receives the position of the matching template, or -1 when none
                    // matches.
                    nRet = ufMatcher.Identify(byTemplate1, nTemplateSize1, byTemplate, nTemplateSize, nCount, nSensLevel, out nReturnIdx);
                    if (nRet != UFM_STATUS.OK)
                    {
                        SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_ERROR_VALIDATE);
                    }
                    else
                    {
                        // Without sValidateCodClie a miss is not an error: code stays OK and the
                        // caller decides from isMatch false.
                        if (nReturnIdx == -1)
                        {

                            isMatch = TConstant.FALSE_BOOL;
                            if (!THelperValidate.TIsNullOrEmpty(sValidateCodClie))
                            {
                                SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                            }
                        }
                        else
                        {
                            isMatch = TConstant.TRUE_BOOL;
                            // Example: with three candidates and nReturnIdx 2, oList[2] is
                            // selected. Its codClie is returned unless sValidateCodClie is set, in
                            // which case it is only compared with it.
                            TValidateFingerprintCap_Model item = oList[nReturnIdx];
                            #region Manual Validar que el codigo relacionado es el mismo
                            if (!THelperValidate.TIsNullOrEmpty(sValidateCodClie))
                            {
                                if (sValidateCodClie != item.codClie)
                                {
                                    SetResult(TConstant.COD_ERROR, THelperUFScanner.MSG_FINGERPRINT_MATCH_OTHER_ID);
                                }
                            }
                            else
                            {
                                codClie = item.codClie;
                            }
                            #endregion Manual Validar que el codigo relacionado es el mismo
                        }
                    }
                }
                else
                {
                    SetResult(TConstant.COD_ERROR, TConstant.MSG_CAP_FINGER_NOT_CONNECTION);
                }
            }
            catch (Exception ex)
            {
                // Writes the exception text to the log before it becomes the returned message.
                Log("try catch (Exception ex)...." + TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                SetResult(TConstant.COD_ERROR, ex.Message);
            }
            finally
            {
                try
                {
                    if (this._ufsManager != null) {
                        this._statusUfScanner = this._ufsManager.Uninit();
                    }
                }
                catch { }
            }
            return (code, message, isMatch, codClie);
        }

        /// <summary>
        /// Single comparison used by ValidateCP. Null inputs are reported through the inherited
        /// status (base.InternalServerError), while matcher problems go to _oResp. A caller must
        /// therefore check both base.IsOK and _oResp.IsOK, as ValidateCP does.
        /// </summary>
        public bool Validate(TFingerprintCap_Model objUsu, TValidateFingerprintCap_Model objData)
        {
            bool isMatch = TConstant.FALSE_BOOL;
            // Resets the inherited status, so an error left by an earlier call does not stop
            // ValidateCP's loop at the next item.
            base.OK();
            try
            {
                if (THelperValidate.TIsNull(objUsu))
                {
                    isMatch = TConstant.FALSE_BOOL;
                    base.InternalServerError(TConstant.MSG_USER_NON_EXISTS);
                }
                else if (THelperValidate.TIsNull(objData))
                {
                    isMatch = TConstant.FALSE_BOOL;
                    base.InternalServerError(TConstant.MSG_EMPTY_PARAMETERS);
                }
                else
                {
                    Xperix.UFMatcher ufMatcher = new Xperix.UFMatcher(); //UFMatcher
                    if (ufMatcher.InitResult == UFM_STATUS.OK)
                    {
                        ufMatcher.nTemplateType = THelperUFScanner.KEY_TEMPLATE_TYPE;
                        // Compares the user's template, passed first, with one stored record; a
                        // non-OK status marks _oResp with the validate error.
                        UFM_STATUS dwResult = ufMatcher.Verify(objUsu.template, objUsu.templateSize, objData.template, objData.templateSize, out isMatch);
                        if (dwResult != UFM_STATUS.OK)
                        {
                            _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, TConstant.MSG_ERROR_VALIDATE);
                        }
                    }
                    else
                    {
                        _oResp.InternalServerError_EN(TConstant.MSG_CAP_FINGER_VALIDATE, "NECESITO SER CONECTADO AL COMPUTADOR");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded on _oResp and force a false result.
                _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                isMatch = TConstant.FALSE_BOOL;
            }

            return isMatch;
        }

        /// <summary>
        /// Metodo para validar la captura huella dactilar la cual obtiene lista BD
        /// </summary>
        public TInfo_Anonymous_DTO ValidateCP(TFingerprintCap_Model objUsu, DataSet oData, Boolean bIsRegister = true)
        {
            // Starts from a fresh response that Validate then writes matcher errors into; this
            // same object is what the method returns.
            _oResp = new TInfo_Anonymous_DTO();
            try
            {
                _oResp.OK();
                if (THelperValidate.TIsNull(objUsu))
                {
                    base.InternalServerError(TConstant.MSG_USER_NON_EXISTS);
                    _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, TConstant.MSG_USER_NON_EXISTS);
                }
                else if (THelperValidate.TIsNullOrEmptyDataSet(oData))
                {
                    base.InternalServerError(TConstant.MSG_EMPTY_PARAMETERS);
                    _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, TConstant.MSG_EMPTY_PARAMETERS);
                }
                else
                {
                    // Only the first table of oData is read and turned into candidate records.
                    List<TValidateFingerprintCap_Model> oList = THelperJson.TDeserializeListObjectOrDefault<TValidateFingerprintCap_Model>(oData.Tables[0]);
                    int cont = 1;
                    foreach (TValidateFingerprintCap_Model item in oList)
                    {
                        cont++;
                        // Resets the response before each comparison, so the state after the loop
                        // comes from the last item examined.
                        _oResp.OK();
                        #region Manual Validar seguido de las huellas con todos los clientes....
                        bool success = Validate(objUsu, item);
                        // Stops at the first item whose comparison could not run. When
                        // registering, a match with any stored print rejects the capture as
                        // belonging to another id, and a miss moves on, so the response stays OK
                        // only if every item was compared without a match. When not registering,
                        // the first item compared decides the outcome either way.
                        if (base.IsOK && _oResp.IsOK)
                            if (bIsRegister)
                            {
                                if (success)
                                {
                                    #region Manual Obligarlo a que use la misma huella
                                    _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, THelperUFScanner.MSG_FINGERPRINT_MATCH_OTHER_ID);
                                    #endregion Manual Obligarlo a que use la misma huella
                                    break;
                                }
                                else
                                    continue;
                            }
                            else
                            {
                                if (success)
                                {
                                    _oResp.OK_EN(TConstant.MSG_CAP_FINGER_PRINT_MATCH);
                                    break;
                                }
                                else
                                {
                                    _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_VALIDATE, TConstant.MSG_CAP_FINGER_PRINT_NOT_MATCH);
                                    break;
                                }
                            }
                        else
                            break;
                        #endregion Manual Validar seguido de las huellas con todos los clientes....
                    }
                }
            }
            catch (Exception ex)
            {
                _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
            }
            finally { }
            return _oResp;
        }

        /// <summary>
        /// Runs the query over all stored fingerprints on SQL Server; Post uses it to look for
        /// duplicates among every enrolled customer.
        /// </summary>
        public DataSet GetALL()
        {
            return Get_DataSet_SqlServer(THelperApp.TSelectALL_GarnoVioFingerprintCap());
        }
        /// <summary>
        /// Loads only one customer's stored prints. Callers check the inherited IsOK afterwards to
        /// tell a failed query from an empty result.
        /// </summary>
        public DataSet GetClie(string sCodClie)
        {
            return Get_DataSet_SqlServer(THelperApp.TSelect_GarnoVioFingerprintCap(sCodClie));
        }
        /// <summary>
        /// Reports whether a customer has stored prints without capturing anything: NotFound when
        /// the query returns no rows, OK with a success message otherwise.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Get(string sCodClie)
        {
            // The task is created cold and started before it is returned, so the work is already
            // queued on the current task scheduler when the caller receives it.
            var oTask = new Task<TInfo_Anonymous_DTO>(delegate
            {
                // Replaces the instance's _oResp; the value returned at the end is that field.
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    _oResp.OK();
                    // An empty code marks an error, and the IsOK check below then skips the query.
                    if (THelperValidate.TIsNullOrEmpty(sCodClie))
                    {
                        _oResp.InternalServerError_EN(THelperMessage.MSG_EMPTY_PARAMETERS);
                    }
                    //Valido que hay conexion a la BD
                    if (_oResp.IsOK)
                    {
                        DataSet oData = GetClie(sCodClie);
                        // If the query failed, the response reports a connection error no matter
                        // what oData holds.
                        if (IsOK)
                            if (oData.Tables[0].Rows.Count == 0)
                            {
                                _oResp.NotFound_EN(TConstant.MSG_CLIENT_NOT_EXIST);
                            }
                            else
                            {
                                _oResp.OK_EN(THelperMessage.MSG_SUCCESS);
                            }
                        else
                            _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + THelperMessage.MSG_ERROR_CONNECTION);
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                }
                finally
                {

                }
                return _oResp;
            });

            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Metodo para obtener informacion de las huellas modificadas desde la fecha indicada y guardarlas en la BD offline
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetFingerPrintsOffline(string sDate = "1900-01-01")
        {
            var oTask = new Task<TInfo_Anonymous_DTO>(delegate
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    _oResp.OK();
                    // Convert.ToDateTime parses sDate under the current culture, and the result is
                    // reformatted as yyyy-MM-dd for the query text. An unparsable date throws and
                    // is reported by the catch below.
                    DateTime dt = Convert.ToDateTime(sDate);
                    string sSql = THelperApp.GarnoVio_TGR_FingerPrints(dt.ToString("yyyy-MM-dd"));
                    List<P.Model.TblFingerPrint> oList;

                    // Reads the prints from SQL Server through BD into TblFingerPrint records.
                    oList = base.Get_List_SqlServer<P.Model.TblFingerPrint>(BD, sSql, true, false);

                    // With no rows, the local file is left as it was and the response stays OK
                    // without a message.
                    if (oList.Count > 0)
                    {
                        TIDBMSQLite objDBMSQLiteC = new TDBMSQLite();
                        // Path of the offline SQLite file for this Key; GetValidate and Post read
                        // from the same path.
                        string sPathDBE = TFuncSP.PathOfflineDB(Key, TConstant.POS_OFFLINE); //BDE

                        bool b1 = objDBMSQLiteC.CreateBD(sPathDBE, false, ExtBDSqlite.SQLITE_DB);

                        // The table is dropped and recreated before inserting, so the local copy
                        // holds exactly the rows just fetched rather than a merge with older ones.
                        bool b2 = objDBMSQLiteC.DropTableAndCreateTable<P.Model.TblFingerPrint>(sPathDBE, false, ExtBDSqlite.SQLITE_DB);

                        int iNumRowsInserted = objDBMSQLiteC.InsertAll(sPathDBE, oList, true, ExtBDSqlite.SQLITE_DB);

                        // The SQLite helper reports errors through its Error flag and Mensaje text
                        // rather than by throwing.
                        if (objDBMSQLiteC.Error != TConstant.FALSE)
                            _oResp.InternalServerError(objDBMSQLiteC.Mensaje);
                        else
                            _oResp.OK_EN(THelperMessage.MSG_SUCCESS);
                    }
                }
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                }
                finally
                {
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }

        /// <summary>
        /// Works out which customer a fresh capture belongs to, checking only that customer's
        /// stored prints; on success _oResp.Data carries cod with the matched code. Offline it
        /// reads the local SQLite copy; online it queries SQL Server through GetClie.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> GetValidate(string customerId, bool isOffline = false) {
            var oTask = new Task<TInfo_Anonymous_DTO>(delegate
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    _oResp.OK();
                    //Captura la huella dactilar
                    if (_oResp.IsOK) {
                        (int code, string message) = Cap();
                        // Cap must succeed first, because the comparisons below read the template
                        // it left in _oTemplate.
                        if (code != TConstant.COD_OK)
                        {
                            _oResp.InternalServerError_EN(code ,message);
                        }
                    }
                    if (_oResp.IsOK)
                    {
                        if (isOffline)
                        {
                            TIDBMSQLite db = new TDBMSQLite();
                            var path = TFuncSP.PathOfflineDB(Key, TConstant.POS_OFFLINE);
                            // Loads every local print and filters in memory below; the filter
                            // lower-cases both codes, so the customer match is case-insensitive.
                            List<P.Model.TblFingerPrint> listFingerPintSql = db.GetList<P.Model.TblFingerPrint>(path, true);
                            // An empty local table is reported under COD_DIGITAL with the
                            // empty-parameters message.
                            if (listFingerPintSql.Count == 0) {
                                _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_EMPTY_PARAMETERS);
                            } else
                            {
                                // Checks only that the customer has at least one local print. The
                                // identification below runs over this customer's local prints only.
                                List<P.Model.TblFingerPrint> objs = THelperLinq.TToList(THelperLinq.TWhereIf(listFingerPintSql, x => x.CodClie.ToLower() == customerId.ToLower()));
                                if (!THelperValidate.TIsNullOrEmpty(objs))
                                {
                                    // Stored templates are Base64 text in SQLite and are decoded
                                    // back to bytes before matching; a malformed value throws and
                                    // ends in the catch.
                                    List<TValidateFingerprintCap_Model> generics = objs.Select(x => new TValidateFingerprintCap_Model()
                                    {
                                        codClie = x.CodClie,
                                        template = Convert.FromBase64String(x.Template),
                                        templateSize = x.TemplateSize,
                                        enrollQuality = x.EnrollQuality,
                                        isRegister = false
                                    }).ToList();

                                    bool isMatch = TConstant.FALSE_BOOL;
                                    (int code, string message, bool isMatch2, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, generics);
                                    // Validate3 is called without an expected code, so a miss
                                    // comes back as OK with isMatch false and is turned into the
                                    // not-matched error here.
                                    isMatch = isMatch2;
                                    if (code != TConstant.COD_OK)
                                    {
                                        _oResp.InternalServerError_EN(code, message);
                                    }
                                    else if (!isMatch)
                                    {
                                        _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL,
                                           THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                                    }
                                    else
                                    {
                                        _oResp.Data = new { cod = codClie };
                                    }
                                }
                                else {
                                    _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL,
                                      THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                                }
                            }
                        }
                        else
                        {
                            //Valido que hay conexion a la BD
                            DataSet oData = GetClie(customerId);
                            if (IsOK)
                            {
                                // A null DataSet or an empty first table means the customer has no
                                // stored prints online.
                                if ((oData is null) || oData.Tables[0].Rows.Count == 0)
                                {
                                    _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_CLIENT_NOT_EXIST);
                                }
                                else
                                {
                                    bool isMatch = TConstant.FALSE_BOOL;
                                    (int code, string message, bool isMatch2, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, THelperJson.TDeserializeListObjectOrDefault<TValidateFingerprintCap_Model>(oData.Tables[0]));
                                    isMatch = isMatch2;
                                    if (code != TConstant.COD_OK)
                                    {
                                        _oResp.InternalServerError_EN(code, message);
                                    }
                                    else if (!isMatch)
                                    {
                                        _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                                    }
                                    else
                                    {
                                        // Same success payload as the offline branch: an anonymous
                                        // object whose cod is the matched customer's code.
                                        _oResp.Data = new { cod = codClie };
                                    }
                                }


                            }
                            else
                            {
                                _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL,
                                   TConstant.MSG_ERROR_CONNECTION);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the task is reported under COD_DIGITAL with the exception
                    // prefix.
                    _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                }
                return _oResp;
            });
            oTask.Start();
            return oTask;
        }


        /// <summary>
        /// Enrolls (isRegister true) or verifies (isRegister false) a customer's fingerprint from a
        /// fresh capture. Input is checked first, then Cap runs, then obj.isOffline picks the local
        /// or the online branch. Each step runs only while _oResp is still OK, so the first failure
        /// decides the response.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> Post(TFingerprintCap_Model obj)
        {

            var oTask = new Task<TInfo_Anonymous_DTO>(delegate
            {
                _oResp = new TInfo_Anonymous_DTO();
                try
                {
                    // Numbered log lines show in the log file how far a call got.
                    Log("1. If (THelperValidate.TIsNull(obj) || THelperValidate.TIsNullOrEmpty(obj.codClie) || THelperValidate.TIsNullOrEmpty(obj.template)) ");
                    _oResp.OK();

                    // A null obj and an empty codClie are the only input checks; the template
                    // fields are filled from the capture later rather than taken from the caller.
                    if (THelperValidate.TIsNull(obj))
                    {
                        _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_REGISTER, TConstant.MSG_EXIST_EMPTY_PARAMETERS);
                    }
                    else if (THelperValidate.TIsNullOrEmpty(obj.codClie))
                    {
                        _oResp.InternalServerError_EN(TConstant.MSG_FINGERPRINT_CAP_REGISTER, TConstant.MSG_EMPTY_PARAMETERS);
                    }
                    //Captura la huella dactilar
                    if (_oResp.IsOK)
                    {
                        Log("2. (code, message) = _oFP.Cap();");
                        (int code, string message) = Cap();
                        if (code != TConstant.COD_OK)
                        {
                            _oResp.InternalServerError_EN(code, message);
                        }
                    }
                    //Verifica si está desconectado
                    if (_oResp.IsOK)
                    {
                        Log("3. if (objToken.IsOffline)");
                        if (obj.isOffline)
                        {
                            #region SQLITE LOCAL EN EL COMPUTADOR
                            // The offline branch works from all local prints, of every customer,
                            // for both enrollment and verification.
                            TIDBMSQLite db = new TDBMSQLite();
                            var path = TFuncSP.PathOfflineDB(Key, TConstant.POS_OFFLINE);
                            List<P.Model.TblFingerPrint> listFingerPintSql = db.GetList<P.Model.TblFingerPrint>(path, true);

                            // The caller's object is overwritten with the captured template, size
                            // and quality, so any template it carried in is ignored.
                            obj.template = _oTemplate.Template;
                            obj.templateSize = _oTemplate.TemplateSize;
                            obj.enrollQuality = _oTemplate.EnrollQuality;
                            // Offline, a verification (isRegister false) matches the print against the local copies, as online does against the server's.
                            if (obj.isRegister)
                            {
                                // Local candidates for the duplicate check, converted from Base64
                                // as in GetValidate.
                                var users = listFingerPintSql.Select(x => new TValidateFingerprintCap_Model()
                                {
                                    codClie = x.CodClie,
                                    template = Convert.FromBase64String(x.Template),
                                    templateSize = x.TemplateSize,
                                    enrollQuality = x.EnrollQuality,
                                    isRegister = false
                                }).ToList();

                                bool isMatch = TConstant.FALSE_BOOL;
                                // An empty local table sets isMatch true, so the print is saved.
                                // A successful Validate3 call sets isMatch true only when no
                                // template matched.
                                if (listFingerPintSql.Count == 0)
                                {
                                    isMatch = TConstant.TRUE_BOOL;
                                }
                                else
                                {
                                    Log("7. (int code, string message, bool isMatch, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, users);");
                                    (int code, string message, bool isMatch2, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, users);
                                    // Example: if the capture matches the local print of any
                                    // customer, this one included, enrollment is refused with the
                                    // other-id message; only a clean miss lets it proceed.
                                    if (code != TConstant.COD_OK)
                                    {
                                        _oResp.InternalServerError_EN(code, message);
                                    }
                                    else if (isMatch2)
                                    {
                                        _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, THelperUFScanner.MSG_FINGERPRINT_MATCH_OTHER_ID);
                                    }
                                    else
                                    {
                                        isMatch = TConstant.TRUE_BOOL;
                                    }
                                }

                                if (isMatch)
                                {
                                    // Even offline, the enrollment is first saved through the DAL
                                    // into BD; the local SQLite insert happens only after that
                                    // save succeeds.
                                    TFingerprintCap_DAL oDAL = new TFingerprintCap_DAL();
                                    oDAL.Save(BD, THelperApp.TInsert_GarnoVioFingerprintCap, obj);
                                    if (oDAL.IsOK == false)
                                    {
                                        _oResp.InternalServerError_EN(oDAL.Mensaje);
                                    }
                                    else
                                    {
                                        //create - Inserta registros
                                        _oResp.OK_EN(TConstant.MSG_RESOURCE_CREATED);
                                        // Builds the local row: the template is stored as Base64
                                        // text, the form the offline readers decode, DateRecords
                                        // gets the current time, and id is set from
                                        // TConstant.COD_OK.
                                        var oData = new P.Model.TblFingerPrint();
                                        oData.id = TConstant.COD_OK;
                                        oData.Template = Convert.ToBase64String(obj.template);
                                        oData.TemplateSize = obj.templateSize;
                                        oData.EnrollQuality = obj.enrollQuality;
                                        oData.DateRecords = DateTime.Now;
                                        oData.CodClie = obj.codClie;
                                        // Local insert failures are swallowed, so the response
                                        // stays resource-created even when the SQLite copy was not
                                        // written; GetFingerPrintsOffline rebuilds that table from
                                        // the server.
                                        try
                                        {
                                            db.Insert<P.Model.TblFingerPrint>(path, oData, true, ExtBDSqlite.SQLITE_DB);
                                        }
                                        catch (System.Exception)
                                        { }
                                    }
                                }
                            }
                            else
                            {
                                (int code, string message, bool isMatch, string codClie) = Validate2(_oTemplate.Template, _oTemplate.TemplateSize, listFingerPintSql.Select(x => new TValidateFingerprintCap_Model()
                                {
                                    codClie = x.CodClie,
                                    template = Convert.FromBase64String(x.Template),
                                    templateSize = x.TemplateSize,
                                    enrollQuality = x.EnrollQuality
                                }).ToList(), obj.codClie);
                                // The first local print that matches decides: another customer's
                                // print gives the other-id error, this customer's gives OK, and no
                                // match at all gives the not-matched error.
                                if (code != TConstant.COD_OK)
                                {
                                    _oResp.InternalServerError_EN(code, message);
                                }
                                else if (!isMatch)
                                {
                                    _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                                }
                                else
                                {
                                    _oResp.OK_EN(TConstant.MSG_CAP_FINGER_PRINT_MATCH);
                                }
                            }
                            #endregion SQLITE LOCAL EN EL COMPUTADOR
                        }
                        else
                        {
                            #region ONLINE DB

                            // Loads this customer's prints; the inherited IsOK tells a failed
                            // query apart from an empty one.
                            DataSet oData = GetClie(obj.codClie);
                            if (IsOK)
                            {
                                if (oData is null)
                                {
                                    _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + THelperMessage.MSG_ERROR_CONNECTION);
                                }
                                else
                                {

                                    obj.template = _oTemplate.Template;
                                    obj.templateSize = _oTemplate.TemplateSize;
                                    obj.enrollQuality = _oTemplate.EnrollQuality;
                                    if (obj.isRegister)
                                    {//Registrar huella en BD

                                        // Online enrollment is allowed only for a customer with no
                                        // stored print. A customer who already has one gets the
                                        // add-or-validate message and nothing is saved.
                                        bool isMatch = TConstant.FALSE_BOOL;
                                        //verificar si el cliente ya tiene registros de huella
                                        if (oData.Tables[0].Rows.Count == 0)
                                        {
                                            Log("Cant. FingerPrint GarnoVioFingerprintCap: 0");
                                            //verifica si esta o no la huella ya en la BD
                                            oData = GetALL();
                                            // This second query covers every stored print, so a
                                            // finger already enrolled under another code is
                                            // refused.
                                            if (IsOK)
                                            {
                                                // An empty table sets isMatch true, so the very
                                                // first enrollment in an empty database is saved.
                                                if (oData.Tables[0].Rows.Count == 0)
                                                {
                                                    isMatch = TConstant.TRUE_BOOL;
                                                }
                                                else
                                                {
                                                    List<TValidateFingerprintCap_Model> usuarios = THelperJson.TDeserializeListObjectOrDefault<TValidateFingerprintCap_Model>(oData.Tables[0]);
                                                    Log("7. (int code, string message, bool isMatch, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, users);");
                                                    (int code, string message, bool isMatch2, string codClie) = Validate3(_oTemplate.Template, _oTemplate.TemplateSize, usuarios);
                                                    if (code != TConstant.COD_OK)
                                                    {
                                                        _oResp.InternalServerError_EN(code, message);
                                                    }
                                                    else if (isMatch2)
                                                    {
                                                        _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, THelperUFScanner.MSG_FINGERPRINT_MATCH_OTHER_ID);
                                                    }
                                                    else
                                                    {
                                                        // isMatch here means the duplicate check ran without
                                                        // error and found no print already stored for
                                                        // another customer.
                                                        isMatch = TConstant.TRUE_BOOL;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                isMatch = TConstant.FALSE_BOOL;
                                                _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_PREFIX_EXCEPTION + THelperMessage.MSG_ERROR_CONNECTION);
                                            }

                                        }
                                        else
                                        {
                                            _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_CAP_FINGER_PRINT_ADD_OR_VALIDATE);
                                        }

                                        if (isMatch)
                                        {
                                            #region REGISTRO CON RESPECTO A LA HUELLAS EXISTENTES EN LA BD
                                            // The insert statement comes from THelperApp; the DAL
                                            // reports success through IsOK and the reason for a
                                            // failure through Mensaje.
                                            TFingerprintCap_DAL oDAL = new TFingerprintCap_DAL();
                                            oDAL.Save(BD, THelperApp.TInsert_GarnoVioFingerprintCap, obj);
                                            if (oDAL.IsOK == false)
                                            {
                                                _oResp.InternalServerError_EN(oDAL.Mensaje);
                                            }
                                            else
                                            {
                                                //create - Inserta registros
                                                _oResp.OK_EN(TConstant.MSG_RESOURCE_CREATED);
                                            }
                                            #endregion REGISTRO CON RESPECTO A LA HUELLAS EXISTENTES EN LA BD

                                        }

                                    }
                                    else
                                    {
                                        //verificar si el cliente ya tiene registros de huella
                                        if (oData.Tables[0].Rows.Count == 0)
                                        {
                                            // Verification needs at least one stored print for the
                                            // customer; otherwise the response is NotFound.
                                            _oResp.NotFound_EN(TConstant.MSG_CLIENT_NOT_EXIST);
                                        }
                                        else
                                        {
                                            // Verification then compares against all stored
                                            // prints, not only this customer's, and Validate2's
                                            // expected-code rule turns a hit on another customer
                                            // into an error.
                                            oData = GetALL();
                                            bool isMatch = TConstant.FALSE_BOOL;
                                            List<TValidateFingerprintCap_Model> usuarios = THelperJson.TDeserializeListObjectOrDefault<TValidateFingerprintCap_Model>(oData.Tables[0]);
                                            
                                            (int code, string message, bool isMatch2, string codClie) = Validate2(_oTemplate.Template, _oTemplate.TemplateSize, usuarios, obj.codClie);
                                            isMatch = isMatch2;
                                            if (code != TConstant.COD_OK)
                                            {
                                                _oResp.InternalServerError_EN(code, message);
                                            }
                                            else if (!isMatch)
                                            {
                                                _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, THelperUFScanner.MSG_FINGERPRINT_MATCH_NOT);
                                            }
                                            else
                                            {
                                                _oResp.OK_EN(TConstant.MSG_CAP_FINGER_PRINT_MATCH);
                                            }
                                            
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _oResp.InternalServerError_EN(TConstant.MSG_PREFIX_EXCEPTION + THelperMessage.MSG_ERROR_CONNECTION);
                            }

                            #endregion ONLINE DB
                        }
                    }
                }
                #region XPERIX
                catch (Exception ex)
                {
                    _oResp.InternalServerError_EN(TFingerprintCap_Model.COD_DIGITAL, TConstant.MSG_PREFIX_EXCEPTION + ex.Message);
                }
                finally
                {
                    try
                    {
                        // Releases the manager that a successful Cap leaves set.
                        if (this._ufsManager != null) {
                            this._statusUfScanner = this._ufsManager.Uninit();
                        }
                    }
                    catch { }
                }
                #endregion XPERIX
                return _oResp;
            });

            oTask.Start();
            return oTask;
        }
        /// <summary>
        /// Writes one entry: the text, the current time appended directly after it, then a
        /// separator line. Any failure while logging is swallowed, so logging never interrupts
        /// capture or matching.
        /// </summary>
        private void Log(string sLinea)
        {
            try
            {
                string Log = sLinea;
                Log += DateTime.Now.ToString("yyy-MM-dd HH:mm:ss");
                Log += "\n-----------------------------------------------------------------------------------------\n";
                THelperLog.LogWrite(TConstant.FILELOG, Log, true, true);
            }
            catch { }
        }
        ~TFingerprintCap_BLL()
        {
        }
    }
}
