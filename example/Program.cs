// Example host: does the CAD add-in's part of opening the toolbox, and no more.
// Usage: AlroTia.Example.exe <host name> <host version> <licence tag>
using System;
using System.Windows;
using DORRENO.CALTANOR.AlroTia;

namespace DORRENO.CALTANOR.AlroTia.Example
{
    /// <summary>
    /// Opens the toolbox the way a host program does.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ToolboxApi.Initialize(args[0], args[1], args[2]);
            Console.WriteLine("Licensed: " + ToolboxApi.IsLicensed);
            ToolboxApi.ExecuteContent += content =>
                Console.WriteLine("Start " + content.Name + ": " + content.GetLocalCacheLocation(true));

            if (!ToolboxApi.IsLicensed)
            {
                Console.WriteLine("The toolbox is not licensed.");
                return;
            }

            var application = new Application();
            ToolboxApi.ShowToolbox();
            application.Run();
        }
    }
}
