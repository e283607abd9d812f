/*
 * Wraps three FENVALIX printer operations as tasks that yield a TInfo_Anonymous_DTO: opening on
 * sCom, closing, and running ReportX on sCom. Each method builds an unstarted Task, starts it on
 * the current task scheduler and returns it. Inside, the inherited _oResp is reset, a nonzero
 * error code from the printer call is copied into it with its message, and an exception becomes a
 * fixed communication-failure message. The printer object is then disposed before the task returns
 * _oResp.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GarnoVio.Package;
using GarnoVio.Package.DTO;
using GarnoVio.Spooler;
using GarnoVio.Project.Model;
using System.Threading.Tasks;

namespace GarnoVio.Project.BLL
{
    /// <summary>
    /// Each call uses its own TFenvalix_BLL and reports failure through the returned result; exceptions
    /// from the printer are caught inside the task.
    /// </summary>
    public class TestFENVALIX : TBase_GarnoVioProject
    {
        public TestFENVALIX()
        {
        }
        public TestFENVALIX(string sKey) : base(sKey)
        {
        }
        public TestFENVALIX(string sKey, string sLang) : base(sKey, sLang)
        {
        }

        public Task<TInfo_Anonymous_DTO> open(string sCom)
        {
            // The task is created cold and runs only after Start below; returning it unstarted
            // would leave callers awaiting it forever.
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                var oBLL = new TFenvalix_BLL();
                try
                {
                    try
                    {
                        // A code of 0 means success and leaves _oResp without an error; any other
                        // code, say 5, is stored together with sError.
                        var (nError, sError) = oBLL.Open(sCom);
                        if (nError != 0) { _oResp.InternalServerError_EN(nError, sError); }
                    }
                    catch (Exception)
                    {
                        _oResp.InternalServerError_EN("No se logro establecer comunicacion a la impresora FENVALIX.");
                    }
                }
                finally
                {
                    // Runs whether Open returned, reported an error or threw, so the printer
                    // object is released on every path.
                    THelperExtensions.TDisposeObject(oBLL);
                }

                return _oResp;
            });
            task.Start();

            return task;
        }

        public Task<TInfo_Anonymous_DTO> close()
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                var oBLL = new TFenvalix_BLL();
                try
                {
                    try
                    {
                        // Close is checked only through exceptions, so this task reports an error
                        // only when Close throws.
                        oBLL.Close();
                    }
                    catch (Exception)
                    {
                        _oResp.InternalServerError_EN("No se logro establecer comunicacion a la impresora FENVALIX.");
                    }
                }
                finally
                {
                    THelperExtensions.TDisposeObject(oBLL);
                }

                return _oResp;
            });
            task.Start();

            return task;
        }

        /// <summary>
        /// Same flow as open, but asks the printer object for ReportX on sCom and reports a nonzero
        /// code the same way.
        /// </summary>
        public Task<TInfo_Anonymous_DTO> X(string sCom)
        {
            Task<TInfo_Anonymous_DTO> task = new Task<TInfo_Anonymous_DTO>(() =>
            {
                _oResp = new TInfo_Anonymous_DTO();
                var oBLL = new TFenvalix_BLL();
                try
                {
                    try
                    {
                        var (nError, sError) = oBLL.ReportX(sCom);
                        if (nError != 0)
                        {
                            _oResp.InternalServerError_EN(nError, sError);
                        }
                    }
                    catch (Exception)
                    {
                        _oResp.InternalServerError_EN("No se logro establecer comunicacion a la impresora FENVALIX.");
                    }
                }
                finally
                {
                    THelperExtensions.TDisposeObject(oBLL);
                }

                // _oResp is an instance field, so the object returned is the one this task
                // assigned when it started.
                return _oResp;
            });
            task.Start();

            return task;
        }

    }
}
