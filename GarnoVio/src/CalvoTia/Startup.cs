using System;
using System.IO;
using System.Threading;
using GarnoVio.Package.UTIL;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace CalvoTia
{
    public class Startup
    {

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            try
            {

                // Any origin, header and method is allowed, so browser pages from other origins
                // can call this API.
                // The sales DAL reads the caller's headers through HttpService.
                services.AddHttpContextAccessor();
                services.AddCors(options =>
                {
                    options.AddPolicy("AllowAll",
                        builder => builder.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
                    // The controllers name the same policy "AllowAllHeaders".
                    options.AddPolicy("AllowAllHeaders",
                        builder => builder.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());
                });
                var mvcBuilder = services.AddMvc(options => options.EnableEndpointRouting = false).AddNewtonsoftJson();
            }
            catch (Exception ex)
            {
                THelperLog.LogWrite("Error - ", ex.Message, true, true);
                THerlperLogger.TLogEventError($@"ERROR: {ex.Message}", $@"{nameof(Program)}.Main",
                AppVariables.EnvironmentVariables.LogToErrorFile);
                // The pause keeps the process alive for 15 seconds after logging, before the
                // rethrow ends startup.
                Thread.Sleep(15000);
                throw;
            }


        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            try
            {

                if (env.IsDevelopment())
                {
                    app.UseDeveloperExceptionPage();
                }

                app.UseCors("AllowAll");
                // Serves the web root of the content root; the call below also serves the wwwroot
                // beside the executable under "/wwwroot", which matters when the working directory
                // differs from the install folder.
                app.UseStaticFiles();
                app.UseStaticFiles(new StaticFileOptions
                {
                    FileProvider = new PhysicalFileProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"wwwroot")),
                    RequestPath = new Microsoft.AspNetCore.Http.PathString("/wwwroot")
                });
                


                // MVC comes last so static files and CORS are handled before controller routing.
                app.UseMvc();
            }
            catch (Exception ex)
            {
                THelperLog.LogWrite("Error - ", ex.Message, true, true);
                THerlperLogger.TLogEventError($@"ERROR: {ex.Message}", $@"{nameof(Program)}.Main",
                AppVariables.EnvironmentVariables.LogToErrorFile);
                Thread.Sleep(15000);
                throw;
            }
        }
    }
}
