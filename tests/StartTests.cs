using System;
using System.IO;
using System.Linq;
using BrabeTra.Ext_Class;
using Xunit;

namespace BrabeTra.Tests
{
    /// <summary>
    /// The files that the program ships with, copied into the data folder as SplashWindow does,
    /// and read by the code that reads them at the start.
    /// </summary>
    public class StartTests : TestData
    {
        [Fact]
        public void Shipped_content_gives_the_first_settings_no_user_and_the_page_style()
        {
            foreach (var file in new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content")).GetFiles())
                file.CopyTo(ContentFile(file.Name));

            var setting = Access.Load_Setting().Single();
            Assert.Equal(new object[] { true, 120, false, 0, false },
                new object[] { setting.notification, setting.updt, setting.auto_Run, setting.count, setting.open });
            Assert.Empty(Access.Load_Person());
            string style = File.ReadAllText(ContentFile("Web_Brabetra.dll"));
            Assert.Contains(".p_content", style);
            Assert.Contains(".green", style);
        }

        [Fact]
        public void The_tray_icon_is_embedded()
        {
            Assert.NotNull(BrabeTra.Properties.Resources.ic_launcher_m_WqD_icon);
        }
    }
}
