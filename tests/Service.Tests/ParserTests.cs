// The record rules of the MDS 2.0 and OASIS batch parsers that the service relies on to accept or
// leave a file.
using System.Collections.Generic;
using Xunit;

namespace Service.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Parse takes error and count by ref, seeded here with null and -1, and fills in the
        /// batch; the batch is handed back whatever Parse returns, so a caller can inspect its
        /// assessments after a success.
        /// </summary>
        private static bool ParseMds(string text, out string error, out int count, out PELTENEX.Mds.Batch batch)
        {
            batch = new PELTENEX.Mds.Batch("SCFSData");
            error = null;
            count = -1;
            return batch.Parse(text, ref error, ref count);
        }

        /// <summary>
        /// Works the same way as ParseMds, but for the OASIS parser.
        /// </summary>
        private static bool ParseOasis(string text, out string error, out int count, out PELTENEX.Oasis.Batch batch)
        {
            batch = new PELTENEX.Oasis.Batch("SCFSData");
            error = null;
            count = -1;
            return batch.Parse(text, ref error, ref count);
        }

        [Fact]
        public void Mds20BatchNumbersItsAssessmentsAndTakesTheCountFromTheTrailer()
        {
            // Two records are built, and the second overrides REC_ID to X0 and RES_ID to R2.
            // Replacing Z0000002 with Z0000007 edits the trailer, so the count of 7 can only have
            // come from the trailer and not from the two assessments parsed.
            string text = Mds20Records.Batch(new Dictionary<string, string> { { "RES_ID", "R1" } },
                new Dictionary<string, string> { { "REC_ID", "X0" }, { "RES_ID", "R2" } }).Replace("Z0000002", "Z0000007");
            Assert.True(ParseMds(text, out string error, out int count, out PELTENEX.Mds.Batch batch));
            Assert.Equal(7, count);
            Assert.Equal(2, batch.Assessments.Count);
            // BatchSeq counts from 1, so the second assessment gets 2.
            Assert.Equal(2, batch.Assessments[1].BatchSeq);
            Assert.Equal("R2", batch.Assessments[1].RES_ID);
        }

        [Fact]
        public void Mds20BatchNeedsItsHeaderAndTrailer()
        {
            string batch = Mds20Records.Batch();
            // Cutting everything up to the first newline drops the header line, which gives
            // "Missing Header". Changing the trailer's leading Z to Q gives "Missing Trailer".
            Assert.False(ParseMds(batch.Substring(batch.IndexOf("\n") + 1), out string error, out int count, out _));
            Assert.Equal("Missing Header", error);
            Assert.False(ParseMds(batch.Replace("Z0000001", "Q0000001"), out error, out count, out _));
            Assert.Equal("Missing Trailer", error);
        }

        [Fact]
        public void OasisBatchTakesB1AndX1RecordsOnly()
        {
            // Turns the second B1 record into an X1 record. The batch has a header, two records
            // and a trailer, and count comes back as 4.
            string text = ServiceTests.OasisBatch("rules").Replace("\nB1rules2", "\nX1rules2");
            Assert.True(ParseOasis(text, out string error, out int count, out PELTENEX.Oasis.Batch batch));
            Assert.Equal(4, count);
            Assert.Equal(new[] { "B1", "X1" }, new[] { batch.Assessments[0].REC_ID, batch.Assessments[1].REC_ID });
            Assert.Equal(2, batch.Assessments[1].BatchSeq);

            // A B0 record between the header and trailer fails the whole parse, and the error
            // quotes the id in brackets.
            Assert.False(ParseOasis(text.Replace("\nX1rules2", "\nB0rules2"), out error, out count, out _));
            Assert.Equal("Invalid Record Id: [B0]", error);
        }

        [Fact]
        public void OasisBatchNeedsItsHeaderAndTrailer()
        {
            string text = ServiceTests.OasisBatch("edges");
            // Replace changes every A1 in the text, and here only the header holds one, so the
            // header id becomes A0.
            Assert.False(ParseOasis(text.Replace("A1", "A0"), out string error, out int count, out _));
            Assert.Equal("Missing Header", error);
            // With the trailer line starting B1, no trailer is found.
            Assert.False(ParseOasis(text.Replace("Z1000004", "B1000004"), out error, out count, out _));
            Assert.Equal("Missing Trailer", error);
        }

        [Fact]
        public void EmptyOrHeaderOnlyBatchesAreRejected()
        {
            // The header record and the two characters after it, with nothing following.
            string mdsHeader = Mds20Records.Batch().Substring(0, Mds20Records.HeaderLength + 2);
            // 586 is the 584 padded header characters plus the "\r\n" that OasisBatch appends.
            string oasisHeader = ServiceTests.OasisBatch("header").Substring(0, 586);
            foreach (string text in new[] { "", " \r\n ", mdsHeader })
            {
                Assert.False(ParseMds(text, out string error, out int count, out _));
                // Empty or whitespace-only text fails the header check. A header on its own passes
                // that check and fails on the trailer.
                Assert.Equal(text == mdsHeader ? "Missing Trailer" : "Missing Header", error);
            }
            foreach (string text in new[] { "", " \r\n ", oasisHeader })
            {
                Assert.False(ParseOasis(text, out string error, out int count, out _));
                Assert.Equal(text == oasisHeader ? "Missing Trailer" : "Missing Header", error);
            }
        }

        [Fact]
        public void OasisHeaderKeepsAFederalIdThatFillsItsColumn()
        {
            string text = ServiceTests.OasisBatch("fed");
            // Overwrites the first 12 characters with A1 and ten digits, so the federal id fills
            // its whole column, and FED_ID must come back with all ten digits.
            Assert.True(ParseOasis("A13370011234" + text.Substring(12), out string error, out int count, out PELTENEX.Oasis.Batch batch));
            Assert.Equal("3370011234", batch.Header.FED_ID);
        }
    }
}
