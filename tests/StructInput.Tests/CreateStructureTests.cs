/*
 * Tests drive the CreateStructure command the way the stub host does. Each test writes a structure
 * file to a temporary path, gives that path on standard input as the answer to the file prompt,
 * and then reads the beams the command wrote to the stub's one active document. RunCommand clears
 * that shared beam list first and captures console output, so each test sees only its own beams
 * and can check the messages written to the editor. The document, Console and the current culture
 * are process-wide, so every test changes state that the others share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AsCreateStructure;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Xunit;

namespace StructInput.Tests
{
    public class CreateStructureTests
    {
        /// <summary>
        /// Two sections in file order: index 0 is HEA200 in S235 and index 1 is IPE300 in S355.
        /// SET_PROPERTY picks a section by this index.
        /// </summary>
        const string Sections = "#STEELSECTION#\nTYPE HEA;\nID HEA200;\nMATERIAL S235;\n"
            + "#STEELSECTION#\nTYPE IPE;\nID IPE300;\nMATERIAL S355;\n";
        const string Frame = Sections + "#POINTS#\n0 0 0;\n0 0 3000;\n5000 0 0;\n5000 0 3000;\n"
            + "#LINES#\n0 1;\n2 3;\n1 3;\n";

        /// <summary>
        /// This list is static in the stub, so beams from one test remain until the next RunCommand
        /// clears them.
        /// </summary>
        static List<StraightBeam> Beams => Application.DocumentManager.MdiActiveDocument.Beams;

        // Runs the command as the host does, answering its file prompt; returns what it wrote.
        static string RunCommand(string answer)
        {
            Beams.Clear();
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // The trailing newline ends the line that the prompt reads. An empty answer therefore
            // becomes a blank line, which the prompt treats as a cancel.
            Console.SetIn(new StringReader(answer + "\n"));
            Console.SetOut(output);
            try
            {
                new CreateStructure().CreateStruct();
            }
            finally
            {
                // Output is restored in finally, so a command that throws does not leave Console
                // writing into the captured buffer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        static string RunOnFile(string text)
        {
            // GetTempFileName creates the file. The finally deletes it even if the command fails.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            try
            {
                return RunCommand(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CreatesOneBeamPerLineWithTheSectionMaterialAndAngleOfTheFile()
        {
            RunOnFile(Frame + "#ADDTOLINES#\nSELECT_LINES ALL;\nSET_PROPERTY 0;\nSELECT_LINES 2;\nSET_PROPERTY 1;\nSET_THETA 90;\n");

            Assert.Equal(3, Beams.Count);
            // Each profile name is the section type's database name, then "#@§@#", then the
            // section ID.
            Assert.Equal(new[] { "HEA  DIN18800-1#@§@#HEA200", "HEA  DIN18800-1#@§@#HEA200", "IPE  DIN18800-1#@§@#IPE300" }, Beams.Select(b => b.ProfileName));
            Assert.Equal(new[] { "S235", "S235", "S355" }, Beams.Select(b => b.Material));
            Assert.Equal(new[] { 0.0, 0.0, 90.0 }, Beams.Select(b => b.Angle));
            Assert.Equal(new[] { 0.0, 5000.0, 0.0 }, Beams.Select(b => b.Start.x));
            Assert.Equal(new[] { 3000.0, 3000.0, 3000.0 }, Beams.Select(b => b.End.z));
            Assert.Equal(new[] { 0.0, 5000.0, 5000.0 }, Beams.Select(b => b.End.x));
        }

        [Theory]
        [InlineData("ALL", new[] { 0, 1, 2 })]
        [InlineData("1:2", new[] { 1, 2 })]
        [InlineData("0 2", new[] { 0, 2 })]
        public void SetPropertyAndThetaReachOnlyTheSelectedLines(string selection, int[] selected)
        {
            RunOnFile(Frame + "#ADDTOLINES#\nSELECT_LINES ALL;\nSET_PROPERTY 0;\nSELECT_LINES " + selection + ";\nSET_PROPERTY 1;\nSET_THETA 45;\n");

            for (int i = 0; i < 3; i++)
            {
                bool isSelected = selected.Contains(i);
                Assert.Equal(isSelected ? "S355" : "S235", Beams[i].Material);
                Assert.Equal(isSelected ? 45.0 : 0.0, Beams[i].Angle);
            }
        }

        /// <summary>
        /// Only HEA, HEB and IPE add " DIN18800-1" after two spaces. UPE maps to its bare type
        /// name.
        /// </summary>
        [Theory]
        [InlineData("HEA", "HEA  DIN18800-1")]
        [InlineData("HEB", "HEB  DIN18800-1")]
        [InlineData("IPE", "IPE  DIN18800-1")]
        [InlineData("UPE", "UPE")]
        [InlineData("L", "Angle_eq DIN18800-1")]
        [InlineData("L_UNEQUAL", "Angle_uneq DIN18800-1")]
        [InlineData("SHS", "RHS_Sections_square_w nach DIN")]
        [InlineData("RHS", "RHS_Sections_rectang_w nach DIN")]
        [InlineData("CHS", "Pipe nach DIN")]
        public void EachSectionTypeTakesItsProfileDatabase(string type, string database)
        {
            // This file has no MATERIAL line, so the test checks only the profile name.
            RunOnFile("#STEELSECTION#\nTYPE " + type + ";\nID X1;\n#POINTS#\n0 0 0;\n1 0 0;\n#LINES#\n0 1;\n#ADDTOLINES#\nSELECT_LINES ALL;\nSET_PROPERTY 0;\n");

            Assert.Equal(database + "#@§@#X1", Beams.Single().ProfileName);
        }

        [Theory]
        [InlineData("")]
        [InlineData("/no/such/structure.txt")]
        public void NoBeamIsCreatedWhenTheDialogIsCancelledOrTheFileIsMissing(string answer)
        {
            RunCommand(answer);

            Assert.Empty(Beams);
        }

        [Fact]
        public void ALineWithoutASectionIsReportedInTheEditorAndNoBeamIsCreated()
        {
            string output = RunOnFile(Frame + "#ADDTOLINES#\nSELECT_LINES 0 1;\nSET_PROPERTY 0;\n");

            Assert.Contains("Object reference not set", output);
            Assert.Empty(Beams);
        }

        [Fact]
        public void DecimalPointsAreReadTheSameUnderACommaDecimalCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // In de-DE the decimal separator is a comma, so reading "2.5" with the current culture
            // would not give 2.5. The culture is restored before the asserts run.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Point 1 is (2.5, 0, 3000.5), so the single beam must end there and carry theta
                // 22.5.
                RunOnFile(Sections + "#POINTS#\n0 0 0;\n2.5 0 3000.5;\n#LINES#\n0 1;\n#ADDTOLINES#\nSELECT_LINES ALL;\nSET_PROPERTY 0;\nSET_THETA 22.5;\n");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(2.5, Beams.Single().End.x);
            Assert.Equal(3000.5, Beams.Single().End.z);
            Assert.Equal(22.5, Beams.Single().Angle);
        }

        [Fact]
        public void AnUnknownSectionTypeIsReportedInTheEditorAndNoBeamIsCreated()
        {
            // Only section 0 is ever assigned, yet the unknown type ZED on section 1 must still be
            // reported and must block every beam.
            string output = RunOnFile(Frame.Replace("TYPE IPE", "TYPE ZED") + "#ADDTOLINES#\nSELECT_LINES ALL;\nSET_PROPERTY 0;\n");

            Assert.Contains("ZED", output);
            Assert.Empty(Beams);
        }
    }
}
