/*
 * Checks how ContentPiece reads and writes flags, delimited lists and versions through JsonConvert
 * alone, with no provider involved.
 */
using System.Linq;
using DORRENO.CALTANOR.AlroTia.DataModel;
using Newtonsoft.Json;
using Xunit;

namespace DORRENO.CALTANOR.AlroTia.Tests
{
    public class ConverterTests
    {
        [Fact]
        public void BooleanReadsOnlyOneOrYesAsTrueAndWritesDigits()
        {
            // "Yes" reads as true while "2" reads as false. Writing gives the unquoted digits 1
            // and 0.
            Assert.False(JsonConvert.DeserializeObject<ContentPiece>(@"{ ""HasReadMe"": ""2"" }").HasReadMe);
            Assert.True(JsonConvert.DeserializeObject<ContentPiece>(@"{ ""HasReadMe"": ""Yes"" }").HasReadMe);
            Assert.Contains(@"""HasReadMe"":1", JsonConvert.SerializeObject(new ContentPiece { HasReadMe = true }));
            Assert.Contains(@"""HasReadMe"":0", JsonConvert.SerializeObject(new ContentPiece()));
        }

        [Fact]
        public void DelimitedStringsAreTrimmedAndReadFromTheBraceForm()
        {
            // Spaces are trimmed and empty items dropped: " a,, b ," gives two items.
            Assert.Equal(new[] { "a", "b" }, JsonConvert.DeserializeObject<ContentPiece>(@"{ ""Keywords"": "" a,, b ,"" }").Keywords);
            // In the brace form each item is a quoted string, so a comma inside quotes stays in
            // one item, as "x,y" shows.
            Assert.Equal(new[] { "x,y", "z" },
                JsonConvert.DeserializeObject<ContentPiece>(@"{ ""SupportingFiles"": ""a:2:{i:0;s:3:\""x,y\"";i:1;s:1:\""z\"";}"" }").SupportingFiles);
            Assert.Equal(new[] { "http://host/a.dll" },
                JsonConvert.DeserializeObject<ContentPiece>(@"{ ""SupportingFiles"": ""a:1:{i:0;s:17:\""http://host/a.dll\"";}"" }").SupportingFiles);
        }

        [Fact]
        public void VersionReadsUnparsableAsNullAndWritesItsString()
        {
            // Text that Version.TryParse rejects reads as null instead of throwing.
            Assert.Null(JsonConvert.DeserializeObject<ContentPiece>(@"{ ""ContentPieceVersion"": ""latest"" }").ContentPieceVersion);
            Assert.Contains(@"""ContentPieceVersion"":""1.2.3""", JsonConvert.SerializeObject(new ContentPiece { ContentPieceVersion = new System.Version(1, 2, 3) }));
        }
    }
}
