/*
 * Runs the module once from the command line. It prints the hardware ID and its hash salted with a
 * fixed string. Then, through the CloudProxy singleton, it sets an API prefix, posts a start event
 * and signs in, using that hash as the device ID and the two arguments as user and password. Each
 * string reaches the proxy as a NativeHost handle.
 */
using System;
using System.Diagnostics;
using IxriRa;
using QuasaVan;
using SolsavanCloud;

namespace Example
{
    public unsafe class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- USER PASSWORD");
                return 1;
            }
            // Lets the log lines that the service writes through Trace reach the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            TelmerioHardwareId hardwareId = new TelmerioHardwareId();
            string id = hardwareId.GetHardwareID();
            string uuid = hardwareId.getSHA512Hash(id, "example-salt");
            Console.WriteLine($"Hardware ID: {id}\nHashed: {uuid}");

            CloudProxy proxy = CloudProxy.Instance;
            proxy.SetApiPrefix(NativeHost.MakeString("api/v1/"));
            proxy.PostEvent(NativeHost.MakeString("example_started"));
            LoginResult result;
            bool login = proxy.Login(NativeHost.MakeString(uuid), NativeHost.MakeString(args[0]), NativeHost.MakeString(args[1]), &result);
            Console.WriteLine($"Login: {login} ({result.loginStatus}, {result.subscriptionStatus}, {result.trialDaysLeft} trial days left)");
            Console.WriteLine($"Logout: {proxy.Logout()}, uploading: {proxy.IsUploadingData()}, upload cancelled: {proxy.CancelUpload()}");
            return 0;
        }
    }
}
