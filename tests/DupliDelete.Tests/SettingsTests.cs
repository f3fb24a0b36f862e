/*
 * Exercise TextFileStream, INIReader and INIWriter on temporary files. The file contents the tests
 * build show the line formats they rely on: name="value" settings, and lists written as "list::",
 * then entry lines, then "::".
 */
using System.Collections;
using System.IO;
using Xunit;

namespace DupliDelete.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void TextFileStreamReadsBackWhatItWrote()
        {
            string file = Path.GetTempFileName();
            using (TextFileStream tfs = new TextFileStream(file, FileMode.Create, FileAccess.ReadWrite))
            {
                tfs.WriteSetting(tfs, "name", "abc");
                tfs.WriteSetting(tfs, "flag", "1");
                tfs.WriteSetting(tfs, "count", "42");
                tfs.WriteLine(tfs, "list:");
                tfs.WriteLine(tfs, "\"x\"");
                tfs.WriteLine(tfs, "\"y\"");
                tfs.WriteText(tfs, "last=\"z\"");

                Assert.Equal("abc", tfs.ReadSettings(tfs, "name"));
                // ReadSettingsQOO with true is expected to give the same value as ReadSettings.
                Assert.Equal("abc", tfs.ReadSettingsQOO(tfs, "name", true));
                // the last line has no line break
                Assert.Null(tfs.ReadSettings(tfs, "missing"));
                Assert.True(tfs.ReadSettingsAsBool(tfs, "flag"));
                Assert.Equal(42, tfs.ReadSettingsAsInt(tfs, "count"));
                tfs.Position = 0;
                // The two quoted lines after "list:" come back as a list without their quotes.
                Assert.Equal(new ArrayList { "x", "y" }, tfs.ReadSettings(tfs, "list", 2));
            }
            File.Delete(file);
        }

        [Fact]
        public void ListRewrittenInTheMiddleKeepsTheOtherLinesAndMovesToTheEnd()
        {
            string file = Path.GetTempFileName();
            // The list sits between two settings lines.
            File.WriteAllLines(file, new string[] { "a=\"1\"", "list::", "x", "::", "b=\"2\"" });

            INIWriter.WritePluralSettings(file, "list", new string[] { "y", "z" });

            // The other lines keep their order, and the list is removed from the middle and
            // written again with its new entries at the end.
            Assert.Equal(new string[] { "a=\"1\"", "b=\"2\"", "list::", "y", "z", "::" }, File.ReadAllLines(file));
            Assert.Equal(new string[] { "y", "z" }, INIReader.ReadPluralSettings(file, "list"));
            File.Delete(file);
        }

        [Fact]
        public void WriteSettingsKeepsALongerNameThatEndsInTheName()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new string[] { "old_check=\"1\"" });

            // "old_check" ends in "check" but must not match it, so the new setting is added on a
            // line of its own.
            INIWriter.WriteSettings(file, "check", "2");

            Assert.Equal(new string[] { "old_check=\"1\"", "check=\"2\"" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void AbsentNameGivesNullOrMinusOne()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new string[] { "a=\"1\"" });

            // An absent name gives null as text, -1 as a number, and null as a list.
            Assert.Null(INIReader.ReadSettings(file, "b"));
            Assert.Equal(-1, INIReader.ReadSettingsInt(file, "b"));
            Assert.Null(INIReader.ReadPluralSettings(file, "b"));
            File.Delete(file);
        }
    }
}
