/*
 * Exercises the about dialog with registry data kept on disk. Each test instance points
 * ADVAPI32_REGISTRY at its own temporary folder, and SetValue writes keys as folders and values as
 * text files beneath it. Tests check the form's captions, that OK disposes the form, that System
 * Info runs the program the registry names, and how GetKeyValue reads strings, dwords and missing
 * keys.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace MDIDemo2
{
    public class frmAboutTests
    {
        private const int HKEY_LOCAL_MACHINE = -2147483646;
        /// <summary>
        /// A random name under the temp path, so separate runs don't share keys.
        /// </summary>
        private readonly string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public frmAboutTests()
        {
            Environment.SetEnvironmentVariable("ADVAPI32_REGISTRY", registry);
        }

        // Writes a value of the registry stand-in: a folder a key, a file a value. Returns the key's folder.
        private string SetValue(string key, string name, string value)
        {
            string folder = Path.Combine(registry, "HKEY_LOCAL_MACHINE", key.Replace('\\', '/'));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), value);
            return folder;
        }

        [Fact]
        public void LoadShowsTheProgramsTitleAndVersion()
        {
            using (var form = new frmAbout())
            {
                form.Show();
                Assert.Equal("MDIDemo", form.lblTitle.Caption);
                Assert.Equal("Version 1.0.0", form.lblVersion.Caption);
            }
        }

        [Fact]
        public void OKUnloadsTheDialog()
        {
            var form = new frmAbout();
            form.Show();
            form.cmdOK.PerformClick();
            // There is no using block because clicking OK should already have disposed the form.
            Assert.True(form.IsDisposed);
        }

        [Theory]
        [InlineData("SOFTWARE\\Microsoft\\Shared Tools\\MSINFO", "PATH", true)]
        [InlineData("SOFTWARE\\Microsoft\\Shared Tools Location", "MSINFO", false)]
        public void SystemInfoStartsTheProgramThatTheRegistryNames(string key, string name, bool fullPath)
        {
            string folder = Path.Combine(registry, "tools"), program = Path.Combine(folder, "MSINFO32.EXE");
            string started = Path.Combine(folder, "started");
            Directory.CreateDirectory(folder);
            // A shell script that only creates the marker file, so a run of it can be observed.
            File.WriteAllText(program, "#!/bin/sh\ntouch " + started + "\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
            // The PATH case stores the full program path, while the MSINFO case stores only the
            // folder holding MSINFO32.EXE.
            SetValue(key, name, fullPath ? program : folder);
            using (var form = new frmAbout())
            {
                form.Show();
                form.cmdSysInfo.PerformClick();
            }
            // The program starts asynchronously, so this polls up to 100 times at 100 ms, about
            // ten seconds.
            for (int i = 0; i < 100 && !File.Exists(started); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(started));
        }

        [Fact]
        public void GetKeyValueReadsStringsAndDwordsAndMissesMissingKeys()
        {
            int root = HKEY_LOCAL_MACHINE;
            string key = "SOFTWARE\\Test", text = "Text", number = "Number", value = "";
            SetValue(key, text, "a value");
            string folder = SetValue(key, number, "dword:00000102");
            // A key that only an administrator may change, read as a standard user
            Process.Start("chmod", "a-w " + folder).WaitForExit();
            var form = new frmAbout();
            Assert.True(form.GetKeyValue(ref root, ref key, ref text, ref value));
            Assert.Equal("a value", value);
            value = "";
            Assert.True(form.GetKeyValue(ref root, ref key, ref number, ref value));
            // The stored hex 00000102 is 0x102, which reads back as decimal 258.
            Assert.Equal("258", value);
            key = "SOFTWARE\\Missing";
            Assert.False(form.GetKeyValue(ref root, ref key, ref text, ref value));
            // A missing key returns false and resets value from "258" to an empty string.
            Assert.Equal("", value);
        }
    }
}
