using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tool.Tests
{
    // WMI and kernel32 are answered by the stand-ins in stubs/ that the build puts beside the tests.
    public class HostTests
    {
        [Fact]
        public void CpuIdAndMacFromThisMachine()
        {
            Assert.Matches("^[0-9A-F]{16}$", Hardware.getCpuId());

            string[] upMacs = new DirectoryInfo("/sys/class/net").GetDirectories()
                .Where(d => File.ReadAllText(Path.Combine(d.FullName, "operstate")).Trim() == "up")
                .Select(d => File.ReadAllText(Path.Combine(d.FullName, "address")).Trim().ToUpperInvariant()).ToArray();
            Assert.Contains(Hardware.getMAC(), upMacs);
        }

        [Fact]
        public void LanguageFileTranslatesCaptionsOfNestedControls()
        {
            Form form = new Form { Name = "MainForm", Text = "Main" };
            Label title = new Label { Name = "lblTitle", Text = "Title" };
            Button ok = new Button { Name = "btnOk", Text = "OK" };
            GroupBox group = new GroupBox { Name = "grpOptions", Text = "Options" };
            CheckBox sound = new CheckBox { Name = "chkSound", Text = "Sound" };
            TabControl tabs = new TabControl { Name = "tabMain" };
            TabPage page = new TabPage { Name = "pageGeneral", Text = "General" };
            Label inner = new Label { Name = "lblInner", Text = "Inner" };
            TextBox input = new TextBox { Name = "txtInput", Text = "typed" };
            group.Controls.Add(sound);
            page.Controls.Add(inner);
            tabs.TabPages.Add(page);
            form.Controls.AddRange(new Control[] { title, ok, group, tabs, input });

            INI.SaveNames(form);
            string[] names = INI.sbC.ToString().Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "MainForm=Main", "lblTitle=Title", "btnOk=OK", "chkSound=Sound", "grpOptions=Options",
                "lblInner=Inner", "pageGeneral=General", "tabMain=" }, names);

            // Section in other case, spaces around '=', and no entry for btnOk.
            string folder = Path.Combine(Application.StartupPath, "Language");
            string file = Path.Combine(folder, "ToolTest.ini");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, new[] { "[MAINFORM]" }.Concat(names.Where(n => !n.StartsWith("btnOk"))
                .Select(n => n.Replace("=", " = ") + (n.EndsWith("=") ? "" : "-中"))));
            try
            {
                INI.SetLanguage("ToolTest");
                INI.GetText(form);
                Assert.Equal(new[] { "Main-中", "Title-中", "OK", "Sound-中", "Options-中", "General-中", "Inner-中", "typed" },
                    new Control[] { form, title, ok, sound, group, page, inner, input }.Select(c => c.Text));
                Assert.Equal("none", INI.GetValue("MainForm", "btnOk", "none"));
            }
            finally
            {
                File.Delete(file);
                if (!Directory.EnumerateFileSystemEntries(folder).Any()) Directory.Delete(folder);
            }
        }
    }
}
