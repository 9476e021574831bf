using System.Linq;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The random order of questions and responses rests on RandomList: a repeatable shuffle.
    /// </summary>
    public class RandomListTests
    {
        [Fact]
        public void ShuffleIsARepeatablePermutationPerSeedAndName()
        {
            int[] first = RandomList.RandomListGet(1234, "Q1", 20);
            Assert.Equal(Enumerable.Range(0, 20), first.OrderBy(i => i));
            Assert.Equal(first, RandomList.RandomListGet(1234, "Q1", 20));
            Assert.NotEqual(first, RandomList.RandomListGet(1234, "Q2", 20));
            Assert.Null(RandomList.RandomListGet(1234, 0));
        }
    }
}
