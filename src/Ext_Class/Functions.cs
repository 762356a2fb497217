/*
 * Holds shared helpers that read and write the static Params state. They format today's Persian
 * calendar date, ask wininet whether the machine is online, and pull one file over FTP into the
 * image folder under Params.data_path. They also wrap stored text into a complete HTML page styled
 * with Params.style_web, reset a window's content panels and then raise Params.refresh, and switch
 * the keyboard input language.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
namespace BrabeTra.Ext_Class
{
    class Functions
    {
        [DllImport("wininet.dll")]
        public extern static bool InternetGetConnectedState(out int a, int b);

        /// <summary>
        /// Returns year/month/day with month and day padded to two digits. For example, year 1402,
        /// month 3 and day 7 become "1402/03/07", while the year is left unpadded.
        /// </summary>
        public string ShamsiDate()
        {
            PersianCalendar p = new PersianCalendar();
            int day = p.GetDayOfMonth(DateTime.Now);
            int month = p.GetMonth(DateTime.Now);
            int year = p.GetYear(DateTime.Now);
            string m, d;

            if (month < 10)
                m = "0" + month.ToString();
            else
                m = month.ToString();

            if (day < 10)
                d = "0" + day.ToString();
            else
                d = day.ToString();

            return year.ToString() + "/" + m + "/" + d;
        }

        public Boolean Connection()
        {
            int a = 0;
            // Only the boolean result is returned, and the flags written to the out value are
            // discarded.
            return InternetGetConnectedState(out a, 0);
        }

        //code Donload File.
        public void Download_File(string file_name)
        {
            // Any exception from the request, the folder or the file is caught by the empty
            // handler at the end, so the method returns normally either way.
            try
            {

            if (file_name != "")
            {
                System.Net.FtpWebResponse response = null;
                System.IO.Stream responseStream = null;
                int bufferSize = 2048;

                //code Setup FTP Acces
                System.Net.FtpWebRequest request = (System.Net.FtpWebRequest)System.Net.WebRequest.Create("ftp://file_upload@files.example/" + file_name);

                //code Login
                request.Credentials = new System.Net.NetworkCredential("file_upload@files.example", "FTP_PASSWORD");

                // Binary mode keeps the image bytes unaltered, and passive mode has the client
                // open the data connection.
                request.UseBinary = true;
                request.UsePassive = true;
                request.KeepAlive = true;
                // RETR is the FTP retrieve command, the same value as
                // WebRequestMethods.Ftp.DownloadFile.
                request.Method = "RETR";

                // This sends the request, and a server error throws here, which ends up in the
                // outer handler.
                response = (System.Net.FtpWebResponse)request.GetResponse();

                responseStream = response.GetResponseStream();
                   
                // Images are kept under LocalApplicationData\Brabetra\Images. The folder is created
                // on first use, so the caller never has to prepare it.
                var path= Params.data_path+"/Brabetra/Images";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string basePath = Path.GetFullPath(path);
                // The target is resolved to a full path and must still lie inside the image
                // folder, so a name carrying ".." or a rooted path cannot write elsewhere. The case
                // is ignored as Windows paths are. On a mismatch the streams are closed and nothing
                // is written.
                string targetPath = Path.GetFullPath(path + "/" + file_name);
                // Adding the separator before the prefix test keeps a sibling folder such as
                // "Images2" from matching the base "Images".
                if (!targetPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    responseStream.Close();
                    response.Close();
                    return;
                }

                // FileMode.Create overwrites an existing file of the same name.
                System.IO.FileStream fileStream = new System.IO.FileStream(targetPath,System.IO.FileMode.Create);

                byte[] buffer = new byte[bufferSize];
                // Copies in chunks of up to 2048 bytes, and a Read that returns 0 marks the end of
                // the stream.
                int readCount = responseStream.Read(buffer, 0, bufferSize);

                try
                {
                    while (readCount > 0)
                    {
                        fileStream.Write(buffer, 0, readCount);
                        readCount = responseStream.Read(buffer, 0, bufferSize);
                    }
                }
                catch (Exception ex)
                {
                    // If a read or write fails partway, the error is printed and the loop ends,
                    // and the partly written file is still closed below.
                    Console.WriteLine(ex.ToString());
                }

                fileStream.Close();
                responseStream.Close();
                response.Close();
            }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Turns placeholder tokens back into characters, marks the first row of tables with class
        /// green, and wraps the result in a full HTML page. Note that %right% becomes "{" and
        /// %left% becomes "}", as written.
        /// </summary>
        public string Convert_html(string text)
        {
            text = text.Replace("%qotation%", "'");
            text = text.Replace("%dqotation%", '"'.ToString());
            text = text.Replace("%sharp%", "#");
            text = text.Replace("%less%", "<");
            text = text.Replace("%greater%", ">");
            text = text.Replace("%right%", "{");
            text = text.Replace("%left%", "}");
            text = text.Replace("%star%", "*");
            // Rewrites the fixed size 21.3333px to the relative size 105%.
            text = text.Replace("21.3333px", "105%");

            // If any table already has the marked row in this form, the whole pattern is skipped.
            // Without this, Replace would also hit the marked rows and give them a second class
            // attribute.
            if (!text.Contains("<table>\n<tbody>\n<tr class=" + '"' + "green" + '"'))
            {
                text = text.Replace("<table>\n<tbody>\n<tr", "<table>" + '\n' + "<tbody>\n<tr class=" + '"' + "green" + '"');
            }
            if (!text.Contains("<table>\n<thead>\n<tr class=" + '"' + "green" + '"'))
            {
                text = text.Replace("<table>\n<thead>\n<tr", "<table>\n<thead>\n<tr class=" + '"' + "green" + '"');
            }
            // Patterns that start with a quote and ">" cover table tags ending in an attribute,
            // such as <table border="1">, followed by thead or tbody.
            if (!text.Contains("\">\n<thead>\n<tr class=" + '"' + "green" + '"'))
            {
                text = text.Replace("\">\n<thead>\n<tr", "\">\n<thead>\n<tr class=" + '"' + "green" + '"');
            }

            if (!text.Contains("\">\n<tbody>\n<tr class=" + '"' + "green" + '"'))
            {
                text = text.Replace("\">\n<tbody>\n<tr", "\">\n<tbody>\n<tr class=" + '"' + "green" + '"');
            }

            string header = @"<html><head><meta http-equiv='Content-Type' content='text/html;charset=UTF-8'><style>" + Params.style_web + "</style></head>";
            // Placed at the end of the body so every anchor is already parsed, after which each
            // link's href is set to do nothing.
            string script = "<script> var links = document.getElementsByTagName('a'); for (var i = 0; i < links.length; i++) links[i].href='javascript: void(0)'</script>";

            return header + "<body><div class=" + '"' + "p_content" + '"' + ">" + text + "</div>" + script+"</body></html>";
        }

        /// <summary>
        /// Expects the window's Content to be a Grid, or the cast throws. Inside any Grid named
        /// with Pnl_Content that sits in a top-level DockPanel, it resets each TabControl to its
        /// first tab and makes each child Grid visible and enabled. Types are compared exactly, so
        /// subclasses are passed over.
        /// </summary>
        public void Disconnect_Mode(Window win)
        {
            // ToList walks a snapshot of the children rather than the live collection.
            foreach (FrameworkElement item in ((Grid)win.Content).Children.Cast<FrameworkElement>().ToList())
            {
                if (item.GetType() == typeof(DockPanel))
                {
                    foreach (var grid in ((DockPanel)item).Children)
                    {
                        if (grid.GetType() == typeof(Grid))
                        {
                            Grid grd = (Grid)grid;
                            if (grd.Name.Contains("Pnl_Content"))
                            {
                                foreach (var child in grd.Children)
                                {
                                    if (child.GetType() == typeof(TabControl))
                                        ((TabControl)child).SelectedIndex = 0;
                                    else if (child.GetType() == typeof(Grid))
                                    {
                                        Grid _grd = (Grid)child;
                                        _grd.Visibility = Visibility.Visible;
                                        _grd.IsEnabled = true;
                                    }

                                }
                            }
                        }
                    }
                }
            }

            // Set only after the walk, so a failed cast above leaves the flag unchanged.
            Params.refresh = true;
        }

        public void SetLang_Persian()
        {
            // Selects the installed Persian (Iran) keyboard layout as the current input language,
            // and SetLang_English does the same for US English.
            System.Windows.Forms.InputLanguage.CurrentInputLanguage = System.Windows.Forms.InputLanguage.FromCulture(new System.Globalization.CultureInfo("fa-IR"));
        }

        public void SetLang_English()
        {
            System.Windows.Forms.InputLanguage.CurrentInputLanguage = System.Windows.Forms.InputLanguage.FromCulture(new System.Globalization.CultureInfo("en-US"));
        }
    }
}
