/*
 * Checks that SetPermission returns false, instead of throwing, when given a random temp path that
 * does not exist.
 */
using System.IO;
using PostInstallCheck;
using Xunit;

namespace SNA2009.Tests
{
    public class PostInstallCheckTests
    {
        [Fact]
        public void MissingFolderGivesFalse()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.False(new SetFolderPermission().SetPermission(path));
        }
    }
}
