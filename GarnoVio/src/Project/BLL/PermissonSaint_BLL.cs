/*
 * Turns a list of permission records into one SQL text and runs it in a single call, reporting the
 * outcome as a localized response. PutPermisson fills the update template for each record, then
 * the detail template for each of its detail rows. It collects the record statements and the
 * detail statements in two separate strings and sends them joined, all record statements first.
 * The work runs on a Task that the method starts before returning it, and the call is traced on
 * entry and on exit.
 */
using GarnoVio.Package.DTO;
using CalvoTia.GarnoVio.SimplitPOS.Message;
using static GarnoVio.SimplitPOS.Model.UserPermissionModel;
using static GarnoVio.Package.THelper;

namespace GarnoVio.Project.BLL
{
    public class PermissonSaint_BLL : TBase_GarnoVioProject
    {
        //------------------------------------------------------------------------------------
        // Contructor
        //------------------------------------------------------------------------------------
        public PermissonSaint_BLL() { }

        //------------------------------------------------------------------------------------
        // Contructor
        //------------------------------------------------------------------------------------
        public PermissonSaint_BLL(string sKey) : base(sKey) { }

        //------------------------------------------------------------------------------------
        // Contructor
        //------------------------------------------------------------------------------------
        public PermissonSaint_BLL(string sKey, string sLang) : base(sKey, sLang) { }

        //------------------------------------------------------------------------------------
        // Destructor
        //------------------------------------------------------------------------------------
        ~PermissonSaint_BLL() { }

        //------------------------------------------------------------------------------------
        // Escape a text value placed inside a SQL literal
        //------------------------------------------------------------------------------------
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example O'Brien becomes O''Brien; a null input gives null.
            return value?.Replace("'", "''");
        }

        //------------------------------------------------------------------------------------
        // Put permission
        //------------------------------------------------------------------------------------
        public System.Threading.Tasks.Task<TInfo_Anonymous_DTO> PutPermisson(System.Collections.Generic.List<GarnoVio.SimplitPOS.Model.UserPermissionModel.TGetPermissionV3> oList, string lang = "ES")
        {
            // The task is created unstarted and only started just before it is returned, so the
            // caller always receives a running task.
            System.Threading.Tasks.Task<TInfo_Anonymous_DTO> oTask = new System.Threading.Tasks.Task<TInfo_Anonymous_DTO>(() =>
            {
                TInfo_Anonymous_DTO oResp = new TInfo_Anonymous_DTO();

                OnTraza(THelperApp.TraceIn);
                try
                {
                    // s gathers the update statements for the records, s2 those for their detail
                    // rows, and s1 holds the statement being filled for the current record.
                    string s = "";
                    string s1 = "";
                    string s2 = "";
                    oList.ForEach(meto1 =>
                    {
                        s1 = THelperApp.TranUpdateSSPARM;
                        // The flags are compared with == true, so a null flag is written as 0 just
                        // like false.
                        s1 = s1.Replace("~p1~", meto1.active == true ? "1" : "0");
                        s1 = s1.Replace("~p2~", meto1.pass == true ? "1" : "0");
                        s1 = s1.Replace("~p3~", meto1.allow == true ? "1" : "0");
                        // Only the text code goes through SqlText; module and param are inserted
                        // through ToString as they are.
                        s1 = s1.Replace("~p4~", SqlText(meto1.codParam));
                        s1 = s1.Replace("~p5~", meto1.module.ToString());
                        s1 = s1.Replace("~p6~", meto1.param.ToString());

                        s += s1;

                        // Each detail statement gets its own placeholders first, then the parent
                        // record's code, module and param.
                        meto1.permDet.ForEach(det =>
                        {
                            string s3 = "";
                            s3 = THelperApp.TranUpdateSSPARD;
                            s3 = s3.Replace("~p1~", det.noData.ToString());
                            s3 = s3.Replace("~p2~", det.dataType.ToString());
                            s3 = s3.Replace("~p3~", det.dataType.ToString());
                            s3 = s3.Replace("~p4~", SqlText(det.sdata.ToString()));
                            s3 = s3.Replace("~p5~", det.fdata.ToString());

                            s3 = s3.Replace("~p4~", SqlText(meto1.codParam));
                            s3 = s3.Replace("~p5~", meto1.module.ToString());
                            s3 = s3.Replace("~p6~", meto1.param.ToString());

                            s2 = s2 + s3;
                        });
                    });

                    // Running s + s2 as one text puts every record update ahead of every detail
                    // update.
                    int iRowsAffected = Tran_Exec_SqlServer(s + s2);

                    // Success is read from the inherited IsOK flag, not from the row count
                    // returned here.
                    if (IsOK == true)
                    {
                        oResp.OK_EN(Message.UpdateSucces(lang));
                    }
                    else
                    {
                        oResp.InternalServerError_EN(Message.ErrorInUpdate(lang));
                    }
                }
                catch (System.Exception error)
                {
                    // The caller gets only the generic error text; the exception message goes to
                    // the trace.
                    oResp.InternalServerError_EN(ExceptionErrorMessage_EN);
                    OnTraza("DtException-->" + error.Message);
                }
                finally
                {
                    // Runs whether or not the update failed, so every TraceIn has a matching
                    // TraceOut.
                    OnTraza(THelperApp.TraceOut);
                }

                return oResp;
            });
            oTask.Start();
            return oTask;
        }
    }
}
