// Stand-in for Microsoft.AspNetCore.Hosting.WindowsServices (the package is not served here):
// runs an IWebHost as a Windows service through System.ServiceProcess.ServiceBase. Only the
// members the service calls. On Linux ServiceBase.Run is not supported; the service is started
// with --console there.
using System;
using System.ServiceProcess;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Microsoft.AspNetCore.Hosting.WindowsServices
{
    public class WebHostService : ServiceBase
    {
        private readonly IWebHost _host;
        private bool _stopRequestedByWindows;

        public WebHostService(IWebHost host)
        {
            _host = host ?? throw new ArgumentNullException(nameof(host));
        }

        protected sealed override void OnStart(string[] args)
        {
            OnStarting(args);
            _host.Start();
            OnStarted();
            // When the host stops by itself, the service stops too.
            _host.Services.GetRequiredService<IHostApplicationLifetime>().ApplicationStopped.Register(() =>
            {
                if (!_stopRequestedByWindows)
                    Stop();
            });
        }

        protected sealed override void OnStop()
        {
            _stopRequestedByWindows = true;
            OnStopping();
            try
            {
                _host.StopAsync().GetAwaiter().GetResult();
            }
            finally
            {
                _host.Dispose();
                OnStopped();
            }
        }

        protected virtual void OnStarting(string[] args) { }
        protected virtual void OnStarted() { }
        protected virtual void OnStopping() { }
        protected virtual void OnStopped() { }
    }

    public static class WebHostWindowsServiceExtensions
    {
        public static void RunAsService(this IWebHost host)
        {
            ServiceBase.Run(new WebHostService(host));
        }
    }
}
