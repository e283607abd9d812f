/*
 * Runs the web host as a Windows service and writes start failures to the application log before
 * they propagate.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.WindowsServices;
using Microsoft.Extensions.Hosting;
using System;
using System.ServiceProcess;
using GarnoVio.Package.UTIL;

namespace CalvoTia
{
    internal class CustomWebHostService : WebHostService
    {
        public CustomWebHostService(IWebHost host) : base(host)
        {

        }

        protected override void OnStarting(string[] args)
        {
            try
            {
                base.OnStarting(args);
            }
            catch (Exception ex)
            {
                // Rethrowing after logging keeps the service start failing rather than running
                // without a host.
                THelperLog.LogWrite("Error - ", ex.Message, true, true);
                
                throw;
            }
        }

        protected override void OnStarted()
        {
            base.OnStarted();
        }

        protected override void OnStopping()
        {
            base.OnStopping();
        }        
    }
}
