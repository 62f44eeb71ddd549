using RalriTor.Data;
using Xunit;

namespace RalriTor.Tests
{
    public class StudentDataProviderTests
    {
        [Fact]
        public void LowerHoldsTheFortySevenRecordsOfSeniorOneToFour()
        {
            var lower = StudentDataProvider.lower();

            Assert.Equal(47, lower.Count);
            Assert.All(lower, student => Assert.Contains(student.Class, new[] { "SENIOR ONE", "SENIOR TWO", "SENIOR THREE", "SENIOR FOUR" }));
        }

        [Fact]
        public void UpperHoldsTheFiftySevenRecordsOfSeniorFiveAndSix()
        {
            var upper = StudentDataProvider.upper();

            Assert.Equal(57, upper.Count);
            Assert.All(upper, student => Assert.Contains(student.Class, new[] { "SENIOR FIVE", "SENIOR SIX" }));
        }

        [Fact]
        public void EachCallBuildsNewRecords()
        {
            var lower = StudentDataProvider.lower();
            var upper = StudentDataProvider.upper();
            lower[0].Class = "EDITED";
            upper.Clear();

            Assert.Equal("SENIOR ONE", StudentDataProvider.lower()[0].Class);
            Assert.Equal(57, StudentDataProvider.upper().Count);
        }
    }
}
