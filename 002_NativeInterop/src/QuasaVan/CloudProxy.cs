/*
 * Exposes one shared CloudProxy that forwards calls to an ISolsavanCloud created in the
 * constructor. Native string handles are read as a 32-bit character pointer and copied into
 * managed strings. Boolean results are marshalled as one byte.
 */
using NativeInterop;
using SolsavanCloud;
using System;
using System.Runtime.InteropServices;

namespace QuasaVan
{
    public partial class CloudProxy
    {
        /// <summary>
        /// Built once at type initialisation; Instance and GetInterface both reach the cloud object
        /// through it.
        /// </summary>
        static protected readonly CloudProxy m_instance = new CloudProxy();

        public CloudProxy(CloudProxy other)
        {
            // Copying is refused so the shared instance stays the only configured proxy.
            throw new System.InvalidOperationException("CloudProxy cannot be copy-constructed");
        }

        public unsafe CloudProxy()
        {
            m_cloud = new CloudBridge();
            m_uploadCallback = 0;
            // Log messages from the cloud object go to System.Diagnostics.Trace through Logger.
            m_cloud.RegisterLogger(Logger);
        }

        public static CloudProxy Instance
        {
            get
            {
                return m_instance;
            }
        }

        public static ISolsavanCloud GetInterface()
        {
            return m_instance.m_cloud;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool PostEvent(NativeStringHandle* eventName)
        {
            // The string constructor copies characters up to the first null; an empty string is
            // passed as the second argument.
            return m_cloud.PostEvent(new string((char*)(*(uint*)eventName)), "");
        }

        unsafe public void SetApiPrefix(NativeStringHandle* prefix)
        {
            m_cloud.SetApiPrefix(new string((char*)(*(uint*)prefix)));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Login(NativeStringHandle* uuid, NativeStringHandle* username, NativeStringHandle* password, LoginResult* result)
        {
            char* arg_uuid = (char*)(*(uint*)uuid);
            char* arg_username = (char*)(*(uint*)username);
            char* arg_password = (char*)(*(uint*)password);
            // Filled by the cloud call; errorMessage and extraParameters are received but not
            // returned to the caller.
            SolsavanCloud.LoginResult loginResult = new SolsavanCloud.LoginResult();
            string errorMessage = null;
            string extraParameters = null;
            // Login status, subscription status and trial days left are then written into three
            // consecutive Int32 slots of result.
            bool loginStatus = m_cloud.Login(new string(arg_uuid), new string(arg_username), new string(arg_password), ref loginResult, ref errorMessage, ref extraParameters);
            *(Int32*)result = (Int32)loginResult.loginStatus;
            *((Int32*)result + 1) = (Int32)loginResult.subscriptionStatus;
            *((Int32*)result + 2) = loginResult.trialDaysLeft;
            return loginStatus;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Logout()
        {
            return m_cloud.Logout();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsUploadingData()
        {
            return m_cloud.IsUploadingData();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CancelUpload()
        {
            return m_cloud.CancelUpload();
        }

        protected static void Logger(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        protected ISolsavanCloud m_cloud;
        protected IntPtr m_uploadCallback;
    }
}
