// RUG-III 5.20 classification of MDS 2.0 assessments as PELTENEX.Mds.Batch.Parse runs it for every
// B0 record (Assessment.CalcRugMedicare, which calls CalcRug520("C04")).
using System.Collections.Generic;
using PELTENEX.Mds;
using Xunit;

namespace Service.Tests
{
    public class Rug520Tests
    {
        // Self-performance 3 or 4 with support 3 scores 5 on bed mobility, transfer and toilet use,
        // and eating 4 scores 3: an ADL score of 18.
        private static Dictionary<string, string> Dependent()
        {
            return new Dictionary<string, string>
            {
                ["G1aA"] = "3", ["G1aB"] = "3", ["G1bA"] = "4", ["G1bB"] = "3", ["G1iA"] = "3", ["G1iB"] = "3", ["G1hA"] = "4"
            };
        }

        // 800 minutes, two disciplines on 5 days: ultra high rehabilitation.
        private static Dictionary<string, string> UltraTherapy(Dictionary<string, string> record)
        {
            record["P1baA"] = "5";
            record["P1baB"] = "0400";
            record["P1bcA"] = "5";
            record["P1bcB"] = "0400";
            return record;
        }

        private static Dictionary<string, string> With(Dictionary<string, string> record, params string[] nameValues)
        {
            for (int i = 0; i < nameValues.Length; i += 2) record[nameValues[i]] = nameValues[i + 1];
            return record;
        }

        private static AssessmentCollection Parse(params IDictionary<string, string>[] records)
        {
            Batch batch = new Batch("Mds");
            string error = null;
            int count = 0;
            Assert.True(batch.Parse(Mds20Records.Batch(records), ref error, ref count), error);
            Assert.Equal(records.Length, count);
            return batch.Assessments;
        }

        private static string[] Groups(AssessmentCollection assessments)
        {
            string[] groups = new string[assessments.Count];
            for (int i = 0; i < groups.Length; i++) groups[i] = assessments[i].MCR_RUGH;
            return groups;
        }

        [Fact]
        public void BatchParseGivesEachAssessmentTheGroupOfItsOwnAdlAndTherapyItems()
        {
            AssessmentCollection assessments = Parse(
                new Dictionary<string, string>(),
                UltraTherapy(new Dictionary<string, string>()),
                UltraTherapy(Dependent()),
                // Medicare 5-day assessment: 8 days and 240 minutes of therapy expected by day 15.
                With(new Dictionary<string, string>(), "AA8b", "1", "T1b", "1", "T1c", "08", "T1d", "0240"));

            Assert.Equal(new[] { "PA1", "RUA", "RUC", "RMA" }, Groups(assessments));
            Assert.Equal(4, assessments[1].iAdlSum);
            Assert.Equal(18, assessments[2].iAdlSum);
            foreach (Assessment assessment in assessments)
            {
                Assert.Equal("0: : ", assessment.RUGErrorCode);
                Assert.Equal(3, assessment.MCR_RUGI.Length);
            }
        }

        [Fact]
        public void ExtensiveServicesGoWithTherapyFirstThenByExtensiveCountAndBelowAdl7ToClinicallyComplex()
        {
            AssessmentCollection assessments = Parse(
                UltraTherapy(With(Dependent(), "P1ac", "1")),
                With(Dependent(), "P1ai", "1"),
                With(Dependent(), "P1ac", "1", "K5a", "1"),
                // Oxygen (clinically complex) and decision making 3 with total eating dependence (CPS 6)
                // add two more to the count.
                With(Dependent(), "P1ac", "1", "K5a", "1", "P1ag", "1", "B4", "3"),
                With(new Dictionary<string, string>(), "P1ai", "1"));

            Assert.Equal(new[] { "RUX", "SE1", "SE2", "SE3", "CA1" }, Groups(assessments));
            Assert.Equal(6, assessments[3].iCpsCode);
        }

        [Fact]
        public void ImpairedCognitionEndsAtAdl10AndPhysicalFunctionSplitsOnRestorativeNursing()
        {
            // Decision making 3 gives CPS 5. Limited assistance (2) scores 3 on each of bed mobility,
            // transfer and toilet use: an ADL score of 10; extensive assistance on bed mobility makes 11.
            AssessmentCollection assessments = Parse(
                With(new Dictionary<string, string>(), "B4", "3", "G1aA", "2", "G1bA", "2", "G1iA", "2"),
                With(new Dictionary<string, string>(), "B4", "3", "G1aA", "3", "G1bA", "2", "G1iA", "2"),
                With(new Dictionary<string, string>(), "B4", "3", "G1aA", "3", "G1bA", "2", "G1iA", "2", "P3a", "7", "P3e", "6"));

            Assert.Equal(new[] { "IB1", "PD1", "PD2" }, Groups(assessments));
            Assert.Equal(new[] { 10, 11 }, new[] { assessments[0].iAdlSum, assessments[1].iAdlSum });
        }

        [Fact]
        public void InvalidItemIsReportedWithNoGroupAndTheBatchStillParses()
        {
            AssessmentCollection assessments = Parse(
                With(new Dictionary<string, string>(), "G1aA", "9", "P1baA", "8"),
                new Dictionary<string, string>());

            Assert.Equal("3: Invalid RUG items: G1aA:[9] P1baA:[8] ", assessments[0].RUGErrorCode);
            Assert.Equal(new[] { "BC1", "PA1" }, Groups(assessments));
            Assert.Equal("BC1", assessments[0].MCR_RUGI);
        }
    }
}
