/*
 * Checks that XmlUtilData.LoadData finds entry XML files in the folder of the path it is given. It
 * keeps only displayed entries whose executable exists, skips a file that fails to parse, and
 * orders the rest by ascending priority. UiAppsInfo.GetTitle picks a title by language, with an
 * untagged fallback.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ui0034;
using Xunit;

namespace Lorvolin.Tests
{
    public class Ui0034Tests
    {
        /// <summary>
        /// Builds one entry document. bool.ToString yields True or False, so the value is lowered
        /// to match XML boolean text.
        /// </summary>
        static string App(string file, int priority, bool display, string title) =>
            $"<UiAppsInfo><ExecuteFile>{file}</ExecuteFile><Title>{title}</Title><Priority>{priority}</Priority><Display>{display.ToString().ToLower()}</Display></UiAppsInfo>";

        [Fact]
        public async Task Ui0034_LoadData_KeepsShownEntriesWithExistingFile_ByPriority()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "tool.exe");
            File.WriteAllText(exe, "");
            File.WriteAllText(Path.Combine(dir, "a.xml"), App(exe, 2, true, "P2"));
            File.WriteAllText(Path.Combine(dir, "b.xml"), App(exe, 3, true, "P3"));
            File.WriteAllText(Path.Combine(dir, "c.xml"), App(Path.Combine(dir, "none.exe"), 0, true, "Missing"));
            File.WriteAllText(Path.Combine(dir, "d.xml"), App(exe, 1, true, "P1"));
            File.WriteAllText(Path.Combine(dir, "e.xml"), "<UiAppsInfo><Priority>");
            File.WriteAllText(Path.Combine(dir, "f.xml"), App(exe, 0, false, "Hidden"));

            var xml = new XmlUtilData();
            // The dll path itself does not exist; its folder holds the entries. Priorities 2, 3
            // and 1 come back in the order 1, 2, 3. The missing-file entry is dropped despite
            // priority 0, as is the hidden one, and the truncated e.xml does not stop the load.
            await xml.LoadData(Path.Combine(dir, "Ui0034.dll"));

            Assert.Equal(new[] { "P1", "P2", "P3" }, xml._appsInfo.Select(a => a.GetTitle("en")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Ui0034_GetTitle_PrefersLanguageThenUntagged()
        {
            var app = new XmlUtilData.UiAppsInfo { Titles = new List<XmlUtilData.TitleData> {
                new XmlUtilData.TitleData { Lang = "ja", Title = "J" }, new XmlUtilData.TitleData { Title = "E" } } };
            // The ja tag wins for ja. For de there is no matching tag, so the untagged title is
            // used; once that is removed, the result is null.
            Assert.Equal("J", app.GetTitle("ja"));
            Assert.Equal("E", app.GetTitle("de"));
            app.Titles.RemoveAt(1);
            Assert.Null(app.GetTitle("de"));
        }
    }
}
