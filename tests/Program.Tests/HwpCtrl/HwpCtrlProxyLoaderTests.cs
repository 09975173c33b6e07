/*
 * Checks that HwpCtrlProxyLoader passes one manager object to its proxy and back. The frame site
 * is returned at once, but the control manager only after InitXControlManager. SetOwner reaches
 * the proxy's private m_Owner, and Unload clears both getters.
 */
using System;
using System.Reflection;
using HwpCtrl;
using Xunit;

namespace Program.Tests.HwpCtrl
{
    public class HwpCtrlProxyLoaderTests
    {
        [Fact]
        public void EachForwardedCallReachesTheProxyFromTheLoadersFolder()
        {
            var manager = new object();
            var loader = new HwpCtrlProxyLoader();
            loader.LoadProxy(manager);

            Assert.Same(manager, loader.GetOfficeFrameSiteCli());
            Assert.Null(loader.GetXControlManager());
            loader.InitXControlManager();
            Assert.Same(manager, loader.GetXControlManager());

            loader.SetOwner(new IntPtr(42));
            // The private fields are read by reflection, so if m_CtrlProxy or m_Owner is renamed,
            // GetField returns null and the test fails with a NullReferenceException rather than
            // an assertion.
            object proxy = typeof(HwpCtrlProxyLoader).GetField("m_CtrlProxy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loader);
            Assert.Equal(new IntPtr(42), proxy.GetType().GetField("m_Owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proxy));

            loader.Unload();
            Assert.Null(loader.GetOfficeFrameSiteCli());
            Assert.Null(loader.GetXControlManager());
        }
    }
}
