/*
 * Runs all tests one after another and orders test collections by display name.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// 所有测试共用一个站点与数据库：不并行，测试集合按名称顺序运行（名称以 "0" 开头的集合最先，
// 用于站点进程内尚未开通短信时的检查）
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("BrisaTec.Tests.ByNameOrderer", "BrisaTec.Tests")]

namespace BrisaTec.Tests
{
    public class ByNameOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // Ordinal comparison puts names starting with "0" before those starting with letters.
            return testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
        }
    }
}
