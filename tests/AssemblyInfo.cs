using System;
using System.Reflection;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The tests share one output folder, its databases and the forms' static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("Lanvoza.Assistant.Tests.AppBaseTestFramework", "Lanvoza.Assistant.Tests")]

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// The program joins file names straight onto ApplicationBase, which ends with a separator when
    /// it runs as a program. The test host's domain has the output folder without one, so this
    /// adds it (in Mono's live setup of the domain) before any test runs.
    /// </summary>
    public class AppBaseTestFramework : XunitTestFramework
    {
        public AppBaseTestFramework(IMessageSink messageSink)
            : base(messageSink)
        {
            string appBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            if (!appBase.EndsWith("/"))
            {
                object setup = typeof(AppDomain).GetMethod("getSetup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(AppDomain.CurrentDomain, null);
                setup.GetType().GetField("application_base", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(setup, appBase + "/");
            }
        }
    }
}
