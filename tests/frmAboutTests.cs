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
        private readonly string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public frmAboutTests()
        {
            Environment.SetEnvironmentVariable("ADVAPI32_REGISTRY", registry);
        }

        // Writes a value of the registry stand-in: a folder a key, a file a value.
        private void SetValue(string key, string name, string value)
        {
            string folder = Path.Combine(registry, "HKEY_LOCAL_MACHINE", key.Replace('\\', '/'));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), value);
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
            Assert.True(form.IsDisposed);
        }
    }
}
