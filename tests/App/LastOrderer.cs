// Under Mono the first thread that runs a WinForms message loop keeps WinForms' marshalling
// control; the app's own UI thread ends with its collection, so that collection runs last.
[assembly: Xunit.TestCollectionOrderer("Tests.App.LastOrderer", "Tests")]

namespace Tests.App
{
    using System.Collections.Generic;
    using System.Linq;
    using Xunit;
    using Xunit.Abstractions;
    using Xunit.Sdk;

    /// <summary>
    /// Runs the "App" test collection after all others, and the app jobs by name with the
    /// settings job last: after settings are applied, the engine connects no further device in
    /// this process (open issue), so it must not precede the other device jobs.
    /// </summary>
    public class LastOrderer : ITestCaseOrderer, ITestCollectionOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name.StartsWith("Settings")).ThenBy(t => t.TestMethod.Method.Name);
        }

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("App")).ToList();
        }
    }
}
