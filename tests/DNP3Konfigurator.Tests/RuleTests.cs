/*
 * Checks the configurator's rules by building small projects on the form that UiThread.Run hands
 * in, then reading the outcome of CheckProject, CSV import, code generation, property visibility
 * and time parsing. Each test adds a server and group objects, or edits existing elements of the
 * global project, and sets their properties by name. Messages are collected in UiThread.Log. Tests
 * that count or compare the whole log clear it right before the step under test, so setup output
 * is not mixed in. Time parsing is a pure function and runs without the UI thread.
 */
using System;
using System.IO;
using System.Linq;
using DNP3Konfigurator.Data.DNP3;
using DNP3Konfigurator.Data.DNP3.Basic;
using DNP3Konfigurator.Data.DNP3.DataObject;
using DNP3Konfigurator.Data.DNP3.Group;
using Xunit;

namespace DNP3Konfigurator.Tests
{
    /// <summary>
    /// The rules the jobs rest on: plausibility rules, CSV reader choice, time parsing, visibility.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Returns the first element of type T in the global project, or null when there is none.
        /// Tests pass the group element to AddObject, read back configuration elements, and read
        /// the first imported object after a CSV import.
        /// </summary>
        static T Elem<T>() where T : class, IBaseConfElement
        {
            return Cglobal.DNP3Project.OfType<T>().FirstOrDefault();
        }

        [Fact]
        public void Check_DuplicateVariable_TargetComPort_EventBuffer_AnalogAddressType()
        {
            // Four separate rule breaches are set up at once, so the test also shows that
            // CheckProject reports all of them and does not stop at the first.
            UiThread.Run(f =>
            {
                f.AddServer(typeof(CServerSerial)).SetPropertyValueByName("ComPort", "1");
                f.AddObject(Elem<CGrpBinaryInput>()).SetPropertyValueByName("BinaryInput_Var_Bit0", "xDoor");
                // The second name differs from the first only in case, and the message names
                // XDOOR, so the duplicate rule compares names without regard to case.
                f.AddObject(Elem<CGrpBinaryInput>()).SetPropertyValueByName("BinaryInput_Var_Bit0", "XDOOR");
                IBaseConfElement cAI = f.AddObject(Elem<CGrpAnalogInput>());
                cAI.SetPropertyValueByName("AnalogInput_Var", "%ID5");
                cAI.SetPropertyValueByName("AnalogInput_VarType", "2");
                // 40000 is above the 32000-event limit named in the expected message.
                Elem<CConfiguration>().SetPropertyValueByName("EventBufferSize", "40000");
                // The log is cleared after setup, so the count of four covers only the messages
                // from CheckProject.
                UiThread.Log.Clear();

                Assert.False(f.CheckProject());
                Assert.Contains("The variable XDOOR is declared more than once.", UiThread.Log);
                Assert.Contains("The target PFC200 has no COM port 1.", UiThread.Log);
                Assert.Contains("The event buffer of the target holds at most 32000 events.", UiThread.Log);
                Assert.Contains("The address %ID5 does not fit the data type.", UiThread.Log);
                // Exactly four messages means no other rule fires for this project.
                Assert.Equal(4, UiThread.Log.Count);
            });
        }

        [Fact]
        public void Check_FractionalScalingPasses_AnalogInputOnABitAddressFails()
        {
            UiThread.Run(f =>
            {
                f.AddServer(typeof(CServerSerial));
                IBaseConfElement cAI = f.AddObject(Elem<CGrpAnalogInput>());
                cAI.SetPropertyValueByName("AnalogInput_ProcessVar_Label", "1");
                cAI.SetPropertyValueByName("AnalogInput_ScalingProcess_Min", "0.5");
                cAI.SetPropertyValueByName("AnalogInput_ScalingProcess_Max", "1");
                // A fractional scaling minimum of 0.5 must pass. The joined log becomes the
                // failure text, so an unexpected rule message shows up in the test output.
                Assert.True(f.CheckProject(), string.Join("|", UiThread.Log));

                // With the label setting back at 0 and the analog input placed on the bit address
                // %IX0.1, the same project must fail the check.
                cAI.SetPropertyValueByName("AnalogInput_ProcessVar_Label", "0");
                cAI.SetPropertyValueByName("AnalogInput_Var", "%IX0.1");
                Assert.False(f.CheckProject());
            });
        }

        [Fact]
        public void CsvImport_OldVersionGoesToTheV1Reader_TabsAreRefused()
        {
            UiThread.Run(f =>
            {
                string sDir = TestDir.Create();
                string sV1 = Path.Combine(sDir, "v1_AI.csv");
                // The first line holds a 1.x version, so the import must take the version-1
                // reader. That reader maps the Variable and Type columns onto AnalogInput_Var and
                // AnalogInput_VarType.
                File.WriteAllText(sV1, "2017-10-30;1.9.5\r\n\r\nCAnalogInput;Analog Input;x\r\nNo;Name;Event;Declare;Variable;Type\r\n0;a;1;1;AI_Level;3\r\n");
                Assert.True(f.ImportCsv(sV1, true));
                CAnalogInput cAI = Elem<CAnalogInput>();
                Assert.Equal("AI_Level", cAI.GetPropertyValueByName("AnalogInput_Var"));
                Assert.Equal("3", cAI.GetPropertyValueByName("AnalogInput_VarType"));
                // Besides the values, the imported object must be linked to a reference node.
                Assert.NotNull(cAI.ReferenceNode);

                string sTab = Path.Combine(sDir, "tab.csv");
                // A tab-separated header must be refused before any content is read, with exactly
                // one explanatory message.
                File.WriteAllText(sTab, "Version\t2.0.0\tx\r\n");
                UiThread.Log.Clear();
                Assert.False(f.ImportCsv(sTab, true));
                Assert.Equal(new[] { "The file is separated by tabs; semicolons are needed." }, UiThread.Log);
            });
        }

        [Fact]
        public void CodeGenerator_WithoutServer_WritesOnlyTheDeleteMarkers()
        {
            UiThread.Run(f =>
            {
                // Only a counter object is added and no server, so the generator has no program to
                // write.
                string sExp = Path.Combine(TestDir.Create(), "empty.exp");
                f.AddObject(Elem<CGrpCounter>());
                new CCodeGenerator().GenerateCode(sExp);
                string sCode = File.ReadAllText(sExp);
                // The delete-marker block is still written, but no PROGRAM section appears.
                Assert.Contains(";FBToDelete_END", sCode);
                Assert.DoesNotContain("PROGRAM", sCode);
            });
        }

        [Fact]
        public void CodeGenerator_OutputAfterATwoIndexOutput_ClosesTheDeclarationList()
        {
            UiThread.Run(f =>
            {
                string sExp = Path.Combine(TestDir.Create(), "bo.exp");
                f.AddServer(typeof(CServerSerial));
                // The first output gets control type 2 and the second keeps its default. The
                // expected text shows that the declaration list is closed with a doubled
                // parenthesis after the following one-bit output.
                f.AddObject(Elem<CGrpBinaryOutput>()).SetPropertyValueByName("BinaryOutput_CtlType", "2");
                f.AddObject(Elem<CGrpBinaryOutput>());
                new CCodeGenerator().GenerateCode(sExp);
                Assert.Contains("16#0002, byTyp := C_DNP3_DATA_TYP_01BIT));", File.ReadAllText(sExp));
            });
        }

        [Fact]
        public void CodeGenerator_SerialLinkWithSecureAuthentication_CallsTheAppLinkWithSerialLink()
        {
            UiThread.Run(f =>
            {
                string sExp = Path.Combine(TestDir.Create(), "sa.exp");
                f.AddServer(typeof(CServerSerial));
                f.AddObject(Elem<CGrpCounter>());
                // Secure authentication on a serial server must make the generator pass
                // xSerialLink := TRUE to the application link.
                Elem<CConfiguration>().SetPropertyValueByName("SecAuth", "1");
                new CCodeGenerator().GenerateCode(sExp);
                Assert.Contains("gafbDNP3_AppLink[1](xSerialLink := TRUE);", File.ReadAllText(sExp));
            });
        }

        [Fact]
        public void Level2Conform_HidesTheFloatVariationsOfTheGroups()
        {
            UiThread.Run(f =>
            {
                CProperty cLevel2 = Elem<CConfiguration>().GetPropertyByName("Level2Conform");
                // Assigning Value.Value directly runs no handlers, so the change event is raised
                // by hand with null arguments to trigger the visibility update.
                cLevel2.Value.Value = "1";
                cLevel2.Event_PropertyChanged(null, null);
                // With level-2 conformance on, the float static variation of the analog input
                // group is hidden and the 16-bit variation stays visible.
                Assert.False(Elem<CGrpAnalogInput>().GetPropertyByName("AIGrpVariationStatic_Float").IsVisible);
                Assert.True(Elem<CGrpAnalogInput>().GetPropertyByName("AIGrpVariationStatic_16Bit").IsVisible);
            });
        }

        [Theory]
        [InlineData("t#1h30m", 90 * 60 * 1000)]
        [InlineData("T#2s500ms", 2500)]
        [InlineData("t#5_s", 0)]
        [InlineData("10s", 0)]
        public void ElreViaTime_IsParsedUnitByUnit(string sTime, int iMilliseconds)
        {
            // Traced cases: t#1h30m gives 90 × 60 × 1000 = 5,400,000 ms; T#2s500ms gives 2000 +
            // 500 = 2500 ms, so the prefix is accepted in either case. An underscore inside a
            // number, or a missing t# prefix, gives a zero TimeSpan instead of an error.
            Assert.Equal(TimeSpan.FromMilliseconds(iMilliseconds), Cglobal.ElreViaTime_To_TimeSpan(sTime));
        }
    }
}
