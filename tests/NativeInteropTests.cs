/*
 * Tests the bridge from native ATL strings: copying a handle must share its header and raise the
 * count, and CloudProxy must forward its calls to the one service that GetInterface returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using NativeInterop;
using QuasaVan;
using SolsavanCloud;
using Xunit;

namespace Tests
{
    public unsafe class NativeInteropTests
    {
        [Fact]
        public void AssignFromSharesTheDataAndReleaseDropsOneReference()
        {
            NativeStringHandle* source = NativeHost.MakeString("shared");
            // The reference count sits in the 16-byte header just before the text.
            CStringData* header = (CStringData*)(*(byte**)source - 16);
            long target = 0;
            NativeStringHandle.AssignFrom((NativeStringHandle*)&target, source);
            Assert.Equal("shared", new string(*(char**)&target));
            // MakeString starts the count at 1, so 2 shows the header was shared rather than the
            // text copied.
            Assert.Equal(2, header->nRefs);
            NativeStringHandle.Release((NativeStringHandle*)&target);
            Assert.Equal(1, header->nRefs);
        }

        [Fact]
        public void CloudProxyBridgesEveryCallToTheOneService()
        {
            StringWriter log = new StringWriter();
            Trace.Listeners.Add(new TextWriterTraceListener(log));
            CloudProxy proxy = CloudProxy.Instance;
            proxy.SetApiPrefix(NativeHost.MakeString("api/v2/"));
            Assert.True(proxy.PostEvent(NativeHost.MakeString("started")));
            // The prefix set through the proxy shows up here too, so both paths reach one service.
            Assert.True(CloudProxy.GetInterface().PostEvent("direct", ""));
            Assert.Contains("api/v2/started", log.ToString());
            Assert.Contains("api/v2/direct", log.ToString());

            // Nines in every field prove that Login overwrites each one, trialDaysLeft included,
            // back to the defaults checked in the next assert.
            LoginResult result = new LoginResult { loginStatus = (LoginStatus)9, subscriptionStatus = (SubscriptionStatus)9, trialDaysLeft = 9 };
            Assert.False(proxy.Login(NativeHost.MakeString("uuid"), NativeHost.MakeString("user"), NativeHost.MakeString("pw"), &result));
            Assert.Equal(new LoginResult { loginStatus = LoginStatus.Refused, subscriptionStatus = SubscriptionStatus.None }, result);
            Assert.False(proxy.Logout() || proxy.IsUploadingData() || proxy.CancelUpload());
            Assert.Throws<InvalidOperationException>(() => new CloudProxy(proxy));
        }
    }
}
