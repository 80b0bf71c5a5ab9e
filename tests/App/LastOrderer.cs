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

    /// <summary>Runs the "App" test collection after all others.</summary>
    public class LastOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.Contains("App")).ToList();
        }
    }
}
