using System;
using System.Configuration;
using Microsoft.AspNetCore.Hosting;

namespace EllaRel.DataAccess.WebAPI
{
    /// <summary>
    /// The host: Kestrel on 127.0.0.1 only, on the port of the setting Port
    /// (EllaRel.DataAccess.WebAPI.exe.config).
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            BuildWebHost(int.Parse(ConfigurationManager.AppSettings["Port"] ?? "5000")).Run();
        }

        public static IWebHost BuildWebHost(int port)
        {
            return new WebHostBuilder()
                .UseKestrel()
                .UseUrls("http://127.0.0.1:" + port)
                .UseStartup<Startup>()
                .Build();
        }
    }
}
