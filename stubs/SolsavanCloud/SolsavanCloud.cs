// Stand-in for the SolsavanCloud SDK, whose sign-in and licence service cannot be reached: it logs
// events, never uploads and refuses every sign-in.
using System;

namespace SolsavanCloud
{
    public enum LoginStatus { Refused = 1 }

    public enum SubscriptionStatus { None }

    public struct LoginResult
    {
        public LoginStatus loginStatus;
        public SubscriptionStatus subscriptionStatus;
        public int trialDaysLeft;
    }

    public interface ISolsavanCloud
    {
        void RegisterLogger(Action<string> logger);
        bool PostEvent(string eventName, string details);
        void SetApiPrefix(string prefix);
        bool Login(string uuid, string username, string password, ref LoginResult result, ref string errorMessage, ref string extraParameters);
        bool Logout();
        bool IsUploadingData();
        bool CancelUpload();
    }

    public class CloudBridge : ISolsavanCloud
    {
        private Action<string> m_logger = delegate { };
        private string m_apiPrefix = "";

        public void RegisterLogger(Action<string> logger)
        {
            m_logger = logger;
        }

        public bool PostEvent(string eventName, string details)
        {
            m_logger("Event " + m_apiPrefix + eventName + " posted: " + details);
            return true;
        }

        public void SetApiPrefix(string prefix)
        {
            m_apiPrefix = prefix;
        }

        public bool Login(string uuid, string username, string password, ref LoginResult result, ref string errorMessage, ref string extraParameters)
        {
            result.loginStatus = LoginStatus.Refused;
            result.subscriptionStatus = SubscriptionStatus.None;
            result.trialDaysLeft = 0;
            errorMessage = "The sign-in service cannot be reached.";
            m_logger("Sign-in of " + username + " refused: " + errorMessage);
            return false;
        }

        public bool Logout()
        {
            return false;
        }

        public bool IsUploadingData()
        {
            return false;
        }

        public bool CancelUpload()
        {
            return false;
        }
    }
}
