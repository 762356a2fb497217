/*
 * Manages the main window's tray behaviour, shutdown, reconnect checks, cleanup and the
 * back-navigation stack. While Params.close is false, closing the window only hides it behind the
 * notification icon; the tray icon and menu bring it back, and the Close menu item sets
 * Params.close so that Main_Closed can clear data and end the process. Back navigation reads the
 * last entry of back_pages, and its TabIndex decides how the tab is restored: list tabs are
 * rebuilt from the ad rows cached in Access or reloaded, with Params.back_mode set while that
 * runs. Check_Dialog and Check_Push compare locally stored dialogs and pushes with the server
 * lists dia_Start and noti_Start. Shared state lives in static Params fields and in window fields
 * such as back_pages, worker and the start_* paging counters.
 */
using BrabeTra.DataBase;
using BrabeTra.Ext_Class;
using BrabeTra.DataBase.UserData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Microsoft.Win32;
using System.Reflection;
using System.ComponentModel;
using BrabeTra.Ext_Class.Elements;
using System.Windows.Controls;
using System.Windows.Input;
using Color = System.Windows.Media.Color;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region :: Other Methods ::
        /// <summary>
        /// For each locally stored dialog, finds the server dialog with the same ID in dia_Start. A
        /// local entry with no server match is deleted together with its picture. A match whose
        /// local status equals the fixed status text is shown modally, and afterwards a non-empty
        /// Params.dia_ref opens that address in the web tab (index 13). Any exception is swallowed,
        /// so a failure partway through keeps the deletions already made and skips the remaining
        /// entries.
        /// </summary>
        private void Check_Dialog()
        {
            try
            {
                // Local rows carry the code matched against diaID, the picture passed on deletion,
                // and the status tested below.
                List<DataBase.UserData.dialog> dt = Access.All_Dialog();
                if (dt.Count() > 0)
                {
                    for (int i = 0; i < dt.Count(); i++)
                    {
                        List<DataBase.Tables.dialog> res = dia_Start.Where(d => d.diaID == dt[i].code).ToList();
                        if (res == null)
                        {
                            Show_DisConnect();
                        }
                        else if (res.Count == 0)
                        {
                            // The server no longer lists this code, so the local record and its
                            // picture are removed.
                            Access.Delete_Dialog(dt[i].code, dt[i].pic);
                        }
                        else if (dt[i].status == "همیشگی")
                        {
                            DialogWindow dia = new DialogWindow(res[0].title, res[0].matn, res[0].btnLink, res[0].btnText, res[0].pic);
                            dia.ShowDialog();
                            // This is read only after ShowDialog returns, so any value set while
                            // the modal dialog was open is seen here.
                            if (Params.dia_ref != "")
                            {
                                // Checking_Back sets Params.address from a saved entry before it
                                // selects a tab; here it is emptied, and the link is navigated
                                // directly below instead.
                                Params.address = "";
                                MainTab.SelectedIndex = 13;
                                Web.Navigate(Params.dia_ref);
                                Web.Visibility = Visibility.Hidden;
                                Pic_Wait_Web.Visibility = Visibility.Visible;
                                Lbl_Title_Web.Text = res[0].title;
                                // Records the opened page on the current last back entry so that
                                // Back can return to it. This needs a non-empty back_pages; an
                                // empty list throws, and the catch swallows the exception.
                                back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                                back_pages[back_pages.Count - 1].Address_Adv = Params.dia_ref;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Does the same reconciliation as Check_Dialog for pushes against noti_Start, but only
        /// deletes local entries whose code the server no longer lists. It shows nothing, and
        /// exceptions are swallowed.
        /// </summary>
        private void Check_Push()
        {
            try
            {
                List<DataBase.UserData.push> dt = Access.All_Push();
                if (dt.Count() > 0)
                {
                    for (int i = 0; i < dt.Count(); i++)
                    {
                        List<DataBase.Tables.notification> res = noti_Start.Where(n => n.notID == dt[i].code).ToList();
                        if (res == null)
                        {
                            Show_DisConnect();
                        }
                        else if (res.Count == 0)
                        {
                            Access.Delete_Push(dt[i].code, dt[i].pic);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Adds or removes a per-user Run registry value named after the assembly, whose data is
        /// the assembly's file path, following the auto-start checkbox. IsChecked is nullable, and
        /// only true adds the value, so an indeterminate box removes it. The false argument to
        /// DeleteValue makes removal of an absent value a no-op instead of an exception.
        /// </summary>
        private void SetStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
            {
                if (Chb_AutoStart_Set.IsChecked == true)
                {
                    key.SetValue(Assembly.GetExecutingAssembly().GetName().Name, Assembly.GetExecutingAssembly().Location);
                }
                else
                {
                    key.DeleteValue(Assembly.GetExecutingAssembly().GetName().Name, false);
                }
            }
        }
        /// <summary>
        /// Reopens the main window after a notification window closes and routes by the flags the
        /// notification left in Params. push_your is tested before push_link, so when both are set
        /// only the "Your" tab is opened and push_link stays set.
        /// </summary>
        private void NotificationWindow_Closed(object sender, EventArgs e)
        {
            if (Params.push_your == true)
            {
                this.Opacity = 1;
                ShowInTaskbar = true;
                Params.hide = false;
                this.Activate();
                this.Visibility = Visibility.Visible;
                this.Show();

                Params.back_mode = false;
                // When the tab is already 8, no tab change happens, so the panel is re-enabled
                // right away; otherwise it stays disabled after switching to tab 8.
                Pnl_Your.IsEnabled = false;
                noti_clicked = true;
                if (MainTab.SelectedIndex != 8)
                {
                    MainTab.SelectedIndex = 8;
                }
                else
                {
                    Pnl_Your.IsEnabled = true;
                }
                // Reset so that the next notification close does not route to the "Your" tab
                // again.
                Params.push_your = false;
                WindowState = WindowState.Normal;
            }
            else if (Params.push_link != "")
            {
                this.Opacity = 1;
                ShowInTaskbar = true;
                Params.hide = false;
                this.Activate();
                this.Visibility = Visibility.Visible;
                this.Show();

                Params.address = "";
                MainTab.SelectedIndex = 13;
                Web.Navigate(Params.push_link);
                Web.Visibility = Visibility.Hidden;
                Pic_Wait_Web.Visibility = Visibility.Visible;
                Lbl_Title_Web.Text = Params.push_title;
                // Stores the link on the last back entry so that Back can reopen it; back_pages
                // must not be empty.
                back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                back_pages[back_pages.Count - 1].Address_Adv = Params.push_link;
                WindowState = WindowState.Normal;
                // Cleared last so that a later notification close does not reopen the same link.
                Params.push_link = "";
            }
        }
        #region :: Functions For Limitation Int In Forms ::
        /// <summary>
        /// Text still holds the contents before this keystroke, so input is refused once the box
        /// holds three or more characters. For example, "12" accepts one more digit to become
        /// "123", and the next keystroke is rejected. Shorter input is passed to IsTextAllowed.
        /// </summary>
        private void NumUD_Update_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (((System.Windows.Controls.TextBox)sender).Text.Length > 2)
            {
                e.Handled = true;
                return;
            }
            e.Handled = !IsTextAllowed(e.Text);
        }
        #endregion
        /// <summary>
        /// Returns the current hour, padded to two digits, with ":00" appended and the minutes
        /// dropped: 7:45 gives "07:00" and 14:05 gives "14:00".
        /// </summary>
        public string Right_Hour()
        {
            string time = DateTime.Now.Hour.ToString();
            if (time.Length < 2)
            {
                time = "0" + time;
            }
            time = time + ":00";
            return time;
        }
        public void Fill_Related()
        {
            // The "Your" paging counter is reset even when rel is null and the method returns
            // early.
            start_your = 0;
            // Turning off generated columns means only the columns defined on the grid itself are
            // shown.
            Dgv_Rel.AutoGenerateColumns = false;
            if (rel == null)
            {
                Show_DisConnect();
                return;
            }
            Dgv_Rel.ItemsSource = rel;
        }
        /// <summary>
        /// Binds imp to the important-items grid; a null list shows the disconnect state and leaves
        /// the grid's previous source in place.
        /// </summary>
        public void Fill_Important()
        {
            Dgv_Imp.AutoGenerateColumns = false;
            if (imp == null)
            {
                Show_DisConnect();
                return;
            }
            Dgv_Imp.ItemsSource = imp;
        }
        /// <summary>
        /// Disables each of the thirteen listed panels whose Name differs from the argument. The
        /// matching panel is left as it is, not enabled, so the caller must enable it. A name that
        /// matches no panel disables all of them.
        /// </summary>
        public void Disable_Panels(string name)
        {
            if (Pnl_About.Name != name)
            {
                Pnl_About.IsEnabled = false;
            }
            if (Pnl_Browser.Name != name)
            {
                Pnl_Browser.IsEnabled = false;
            }
            if (Pnl_Bug.Name != name)
            {
                Pnl_Bug.IsEnabled = false;
            }
            if (Pnl_Main.Name != name)
            {
                Pnl_Main.IsEnabled = false;
            }
            if (Pnl_News.Name != name)
            {
                Pnl_News.IsEnabled = false;
            }
            if (Pnl_Adv_Page.Name != name)
            {
                Pnl_Adv_Page.IsEnabled = false;
            }
            if (Pnl_Setting.Name != name)
            {
                Pnl_Setting.IsEnabled = false;
            }
            if (Pnl_SetAdv.Name != name)
            {
                Pnl_SetAdv.IsEnabled = false;
            }
            if (Pnl_Your.Name != name)
            {
                Pnl_Your.IsEnabled = false;
            }
            if (Pnl_Contact.Name != name)
            {
                Pnl_Contact.IsEnabled = false;
            }
            if (Pnl_Favorite.Name != name)
            {
                Pnl_Favorite.IsEnabled = false;
            }
            if (Pnl_Search.Name != name)
            {
                Pnl_Search.IsEnabled = false;
            }
            if (Pnl_Adv.Name != name)
            {
                Pnl_Adv.IsEnabled = false;
            }
        }
        #endregion
        #region :: Java Script ::
        /// <summary>
        /// Reaches the browser object behind the WPF control through the document's OLE service
        /// provider and sets its Silent property by late-bound dispatch. When Document is not an
        /// IOleServiceProvider, for example before any page is loaded, nothing happens. A null
        /// browser throws.
        /// </summary>
        public static void SetSilent(System.Windows.Controls.WebBrowser browser, bool silent)
        {
            if (browser == null)
                throw new ArgumentNullException("browser");

            IOleServiceProvider sp = browser.Document as IOleServiceProvider;
            if (sp != null)
            {
                // The two interface IDs passed to QueryService, named as in the code.
                Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
                Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11d0-8A3E-00C04FC9E26E");

                object webBrowser;
                sp.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out webBrowser);
                if (webBrowser != null)
                {
                    // PutDispProperty sets the COM property through IDispatch, because the
                    // returned object is typed only as object.
                    webBrowser.GetType().InvokeMember("Silent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.PutDispProperty, null, webBrowser, new object[] { silent });
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears window state, then Environment.Exit ends the whole process, including any
        /// background worker still running.
        /// </summary>
        private void Main_Closed(object sender, EventArgs e)
        {
            Clear_Data();
            Environment.Exit(1);
        }
        /// <summary>
        /// While Params.close is false, the close is cancelled and the window is hidden to the
        /// tray: it is transparent, out of the taskbar and marked hidden in Params.hide.
        /// </summary>
        private void Main_Closing(object sender, CancelEventArgs e)
        {
            if (Params.close == false)
            {
                e.Cancel = true;
                this.Opacity = 0;
                Params.hide = true;
                NotIco.BalloonTipText = "نرم افزار کاریاب به طور کامل بسته نشده و در حالت پنهان قرار دارد. با استفاده از قسمت آیکون های مخفی می توانید مجدداً آن را اجرا نمایید.";
                NotIco.Visible = true;
                ShowInTaskbar = false;
                this.Visibility = Visibility.Hidden;

                // The two-second balloon tip appears only while the Show setting is true; clearing
                // and saving the setting means it appears on the first hide and not on later ones.
                if (Properties.Settings.Default.Show == true)
                {
                    NotIco.ShowBalloonTip(2000);
                    Properties.Settings.Default.Show = false;
                    Properties.Settings.Default.Save();
                }
            }
            else
            {
                // On a real close, the icon is hidden and disposed so that it does not linger in
                // the tray after the process ends.
                NotIco.Visible = false;
                NotIco.Dispose();
            }
        }
        /// <summary>
        /// Restoring to Normal on tab 8 reloads the "Your" list from its first page, and on tab 0
        /// reloads the main data. A maximized window neither reloads nor changes the title.
        /// </summary>
        private void Main_StateChanged(object sender, EventArgs e)
        {
            if (MainTab.SelectedIndex == 8 && WindowState == WindowState.Normal)
            {
                Access.Delete_Cach();
                start_your = 0;
                Scr_Items_Your.ScrollToHome();
                Pnl_Items_Your.Children.Clear();
                Access.Delete_Cach();
                Load_Data_Your();
            }
            if (MainTab.SelectedIndex == 0 && WindowState == WindowState.Normal)
            {
                user_check = true;
                Load_Data_Main();
            }
            // The caption text is set only while minimized; a restored window has an empty title
            // and no icon.
            if (WindowState == WindowState.Minimized)
            {
                this.Title = "نرم افزار کاریاب";
            }
            else if (WindowState == WindowState.Normal)
            {
                this.Title = "";
                this.Icon = null;
            }
        }
        /// <summary>
        /// Starts a fresh connection check on a new BackgroundWorker and cancels a running one
        /// first. set_checking is cleared before the start so that the completion test sees only
        /// this run's result.
        /// </summary>
        private void Btn_Reconnect_Click(object sender, RoutedEventArgs e)
        {
            Lbl_Disconnect_Count.Text = "در حال اتصال .....";
            set_checking.Clear();
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
                worker.Dispose();
            }
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork_Checking;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Checking;
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on a background thread; set_checking is filled only when the connection test
        /// passes, so it stays empty offline.
        /// </summary>
        private void Worker_DoWork_Checking(object sender, DoWorkEventArgs e)
        {
            if (fun.Connection())
            {
                set_checking = rep.setting().ToList();
            }
            // A check that a newer one replaced reports it, so only the newest one reloads.
            e.Cancel = (sender as BackgroundWorker).CancellationPending;
        }
        private void Worker_RunWorkerCompleted_Checking(object sender, RunWorkerCompletedEventArgs e)
        {
            // Marshals to the UI thread. A non-cancelled run that loaded settings marks the app
            // connected and reruns Window_Loaded with null arguments; any other outcome restarts
            // the disconnect countdown at 100.
            this.Dispatcher.BeginInvoke((Action)(() =>
                 {
                     if (!e.Cancelled && set_checking.Count != 0)
                     {
                         Params.connect = true;
                         still_notconnect = false;
                         Window_Loaded(null, null);
                         return;
                     }
                     Disconnect_coundown = 100;
                 }));
            worker.Dispose();
        }
        /// <summary>
        /// Resets the window to a blank state: it cancels the worker, empties the cache, blanks all
        /// three browsers, clears the item panels, scrolls them to the top and clears the search
        /// filters. Any exception stops the remaining steps silently.
        /// </summary>
        public void Clear_Data()
        {
            try
            {
                if (worker != null && worker.IsBusy)
                {
                    worker.CancelAsync();
                    worker.Dispose();
                }
                clicked_your = false;
                Params.back_mode = false;
                Access.Delete_Cach();
                Lbl_Title_Web.Text = "";
                // Navigating to about:blank unloads the current pages instead of leaving them
                // running in hidden tabs.
                Web.Navigate("about:blank");
                Web_APage.Navigate("about:blank");
                Web_About.Navigate("about:blank");
                Pnl_News_Items.Children.Clear();
                Pnl_Adv_Items.Children.Clear();
                Pnl_Items_Search.Children.Clear();
                Pnl_Items_Your.Children.Clear();
                Pnl_Items_Adv.Children.Clear();
                Scr_Adv_Items.ScrollToHome();
                Scr_Items_Search.ScrollToHome();
                Scr_Items_Your.ScrollToHome();
                Scr_News_Items.ScrollToHome();
                Scr_Items_Adv.ScrollToHome();
                c_search = j_search = m_search = "";
                Params.job_search = "";
                Params.major_search = "";
                Params.city_search = "";
                Params.address = "";
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Acts only while the window is not hidden; a hidden window comes back only through a
        /// double-click or the Open menu item.
        /// </summary>
        private void NotIco_Click(object sender, EventArgs e)
        {
            if (Params.hide == false)
            {
                Activate();
                WindowState = WindowState.Normal;
            }
        }
        /// <summary>
        /// Restores the window hidden by Main_Closing. On tab 8 the items are cleared and IsEnabled
        /// is set to false and then to true, so anything watching that property sees both changes.
        /// </summary>
        private void NotIco_DoubleClick(object sender, EventArgs e)
        {
            this.Opacity = 1;
            ShowInTaskbar = true;
            Params.hide = false;
            this.Activate();
            this.Visibility = Visibility.Visible;
            this.Show();
            if (MainTab.SelectedIndex == 8)
            {
                Pnl_Items_Your.Children.Clear();
                Pnl_Your.IsEnabled = false;
                Pnl_Your.IsEnabled = true;
            }
        }
        /// <summary>
        /// Params.close must be set before Close, or Main_Closing would cancel the close and hide
        /// the window again.
        /// </summary>
        private void SMItem_Close_Click(object sender, EventArgs e)
        {
            Params.close = true;
            this.Close();
        }
        /// <summary>
        /// Does the same as a double-click on the tray icon.
        /// </summary>
        private void SMItem_Open_Click(object sender, EventArgs e)
        {
            this.Opacity = 1;
            ShowInTaskbar = true;
            Params.hide = false;
            this.Activate();
            this.Visibility = Visibility.Visible;
            this.Show();
            if (MainTab.SelectedIndex == 8)
            {
                Pnl_Items_Your.Children.Clear();
                Pnl_Your.IsEnabled = false;
                Pnl_Your.IsEnabled = true;
            }
        }
        #region :: Windows Back ::
        /// <summary>
        /// Pops the newest back entry; an empty back_pages throws.
        /// </summary>
        private void Delete_Last_Back()
        {
            back_pages.RemoveAt(back_pages.Count - 1);
        }
        /// <summary>
        /// Restores the tab named by the last back_pages entry without removing it, and throws when
        /// back_pages is empty. Tabs outside the listed set are only selected. Tabs 7 and 13 also
        /// restore an address, tabs 2, 1 and 8 rebuild their lists from cached ads when online, and
        /// tab 10 reloads favourites.
        /// </summary>
        private void Checking_Back()
        {
            int lenght = back_pages.Count;
            if (back_pages[lenght - 1].TabIndex != 13 && back_pages[lenght - 1].TabIndex != 1 && back_pages[lenght - 1].TabIndex != 6
                    && back_pages[lenght - 1].TabIndex != 7 && back_pages[lenght - 1].TabIndex != 2 && back_pages[lenght - 1].TabIndex != 1
                    && back_pages[lenght - 1].TabIndex != 8 && back_pages[lenght - 1].TabIndex != 10)
            {
                MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
            }
            else if (back_pages[lenght - 1].TabIndex == 7)
            {
                Params.address = back_pages[lenght - 1].Address_Adv;
                MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
            }
            else if (back_pages[lenght - 1].TabIndex == 13)
            {
                // With a saved title, the address is copied into s and blanked on the entry, so
                // the tab is selected with an empty Params.address and the page is then navigated
                // explicitly from s.
                string s = "";
                if (back_pages[lenght - 1].Title_Adv != "")
                {
                    s = back_pages[lenght - 1].Address_Adv;
                    back_pages[lenght - 1].Address_Adv = "";
                    if (back_pages[lenght - 1].Title_Adv == "سایت ایران استخدام")
                    {
                        // For the three fixed titles, the matching menu item is highlighted grey
                        // (192, 192, 192) and tagged with "_click", and only the browser panel
                        // escapes Disable_Panels. Disable_MenuItem first strips earlier tags so
                        // the suffix does not pile up.
                        Disable_MenuItem();
                        Cnv_View_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        Cnv_View_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Browser.Name);
                    }
                    else if (back_pages[lenght - 1].Title_Adv == "رزومه ساز رایگان")
                    {
                        Disable_MenuItem();
                        Cnv_Resume_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        Cnv_Resume_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Browser.Name);
                    }
                    else if (back_pages[lenght - 1].Title_Adv == "درج آگهی استخدام")
                    {
                        Disable_MenuItem();
                        Cnv_AddAdv_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        Cnv_AddAdv_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Browser.Name);
                    }
                }
                Params.address = back_pages[lenght - 1].Address_Adv;
                MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                if (back_pages[lenght - 1].Title_Adv != "")
                {
                    Web.Navigate(s);
                    Web.Visibility = Visibility.Hidden;
                    Pic_Wait_Web.Visibility = Visibility.Visible;
                    Lbl_Title_Web.Text = back_pages[lenght - 1].Title_Adv;
                }
            }
            else if (back_pages[lenght - 1].TabIndex == 2)
            {
                // The list is rebuilt only when online and still_notconnect is false; otherwise
                // the disconnect state is shown and the tab is not changed.
                connect = fun.Connection();
                if (connect == true && still_notconnect == false)
                {
                    Params.title_adv = back_pages[lenght - 1].Title_Adv;
                    List<DataBase.UserData.Adv> dt = Access.All_Adv();
                    if (dt.Count != 0)
                    {
                        // back_mode stays true while the tab is selected and the items are
                        // rebuilt, and is cleared once the rebuild ends.
                        Params.back_mode = true;
                        MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                        // A saved count that is a whole number of 20-item pages becomes the next
                        // start; any other count gives -1. For example, 40 gives 40 and 45 gives
                        // -1.
                        if (back_pages[lenght - 1].count % 20 == 0)
                        {
                            start_adv = back_pages[lenght - 1].count;
                        }
                        else
                        {
                            start_adv = -1;
                        }
                        Pnl_Items_Adv.Children.Clear();
                        Lbl_Title_Adv.Text = Params.title_adv;
                        Pic_Wait_Adv.Visibility = Visibility.Visible;
                        foreach (var item in dt)
                        {
                            // Ad items keep their stored isAdv flag here, whereas the search and
                            // "Your" rebuilds always pass true.
                            new Adv_News(Pnl_Items_Adv, item.title, item.date_time, item.link, item.code, this, item.isAdv);
                        }
                        // Scrolling is restored only after all items are added, so the saved
                        // offset lands within the rebuilt content.
                        Scr_Items_Adv.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                        Scr_Items_Adv.Visibility = Visibility.Visible;
                        Pic_Wait_Adv.Visibility = Visibility.Hidden;
                        Params.back_mode = false;
                    }
                    else
                    {
                        Params.back_mode = false;
                        start_adv = 0;
                        MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                        Scr_Items_Adv.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
            else if (back_pages[lenght - 1].TabIndex == 1)
            {
                // Each empty saved filter shows the placeholder text in its label and clears both
                // the field and its Params code.
                if (back_pages[lenght - 1].City != "")
                {
                    Lbl_State_Search.Text = c_search = back_pages[lenght - 1].City;
                }
                else
                {
                    // An empty saved filter also empties the one that a later search left set.
                    Lbl_State_Search.Text = "انتخاب نشده";
                    c_search = Params.city_search_code = "";
                }
                if (back_pages[lenght - 1].Job != "")
                {
                    Lbl_Job_Search.Text = j_search = back_pages[lenght - 1].Job;
                }
                else
                {
                    Lbl_Job_Search.Text = "انتخاب نشده";
                    j_search = Params.job_search_code = "";
                }
                if (back_pages[lenght - 1].Major != "")
                {
                    Lbl_Major_Search.Text = m_search = back_pages[lenght - 1].Major;
                }
                else
                {
                    Lbl_Major_Search.Text = "انتخاب نشده";
                    m_search = Params.major_search_code = "";
                }
                if (back_pages[lenght - 1].search_text != "")
                {
                    Txt_Search.Text = search_text = back_pages[lenght - 1].search_text;
                }
                else
                {
                    Txt_Search.Text = "جست و جو کنید ....";
                    search_text = "";
                }
                connect = fun.Connection();
                // Results are cleared before the connection check, so an offline Back leaves the
                // search list empty.
                Pnl_Items_Search.Children.Clear();
                if (connect == true && still_notconnect == false)
                {
                    Params.back_mode = true;
                    MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                    // A search is restored only for text longer than four characters or for at
                    // least one filter; for example, "abcd" with no filters restores the fields
                    // but loads nothing.
                    if (search_text.Length > 4 || c_search != "" || j_search != "" || m_search != "")
                    {
                        List<DataBase.UserData.Adv> dt = Access.All_Adv();
                        if (dt.Count != 0)
                        {
                            if (back_pages[lenght - 1].count % 20 == 0)
                            {
                                start_search = back_pages[lenght - 1].count;
                            }
                            else
                            {
                                start_search = -1;
                            }
                            Pnl_Items_Search.Children.Clear();
                            Pic_Wait_Search.Visibility = Visibility.Visible;
                            foreach (var item in dt)
                            {
                                new Adv_News(Pnl_Items_Search, item.title, item.date_time, item.link, item.code, this, true);
                            }
                            Scr_Items_Search.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                            Scr_Items_Search.Visibility = Visibility.Visible;
                            Pic_Wait_Search.Visibility = Visibility.Hidden;
                            Params.back_mode = false;
                        }
                        else
                        {
                            Params.back_mode = false;
                            start_search = 0;
                            // For a saved count of 45, c is 3 and the loop runs with ao equal to 2
                            // only, so Load_Data_Search is called once.
                            int c = ((back_pages[lenght - 1].count / 20) + 1);
                            for (int ao = c - 1; ao < c; ao++)
                            {
                                Load_Data_Search();
                            }
                            Scr_Items_Search.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                        }
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
            else if (back_pages[lenght - 1].TabIndex == 8)
            {
                // Does the same rebuild as tab 2, for the "Your" list, using start_your and
                // Pnl_Items_Your.
                connect = fun.Connection();
                if (connect == true && still_notconnect == false)
                {
                    List<DataBase.UserData.Adv> dt = Access.All_Adv();
                    if (dt.Count != 0)
                    {
                        Params.back_mode = true;
                        MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                        if (back_pages[lenght - 1].count % 20 == 0)
                        {
                            start_your = back_pages[lenght - 1].count;
                        }
                        else
                        {
                            start_your = -1;
                        }
                        Pnl_Items_Your.Children.Clear();
                        Pic_Wait_Your.Visibility = Visibility.Visible;
                        foreach (var item in dt)
                        {
                            new Adv_News(Pnl_Items_Your, item.title, item.date_time, item.link, item.code, this, true);
                        }
                        Scr_Items_Your.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                        Scr_Items_Your.Visibility = Visibility.Visible;
                        Pic_Wait_Your.Visibility = Visibility.Hidden;
                        Params.back_mode = false;
                    }
                    else
                    {
                        Params.back_mode = false;
                        start_your = 0;
                        MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                        Scr_Items_Your.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
            else if (back_pages[lenght - 1].TabIndex == 10)
            {
                connect = fun.Connection();
                if (connect == true && still_notconnect == false)
                {
                    MainTab.SelectedIndex = back_pages[lenght - 1].TabIndex;
                    // Both favourite lists restart from zero and everything is hidden except the
                    // wait picture until a loader runs.
                    start_fav_new = start_fav_adv = 0;
                    Pnl_Adv_Items.Children.Clear();
                    Pnl_News_Items.Children.Clear();
                    Lbl_No_Adv.Visibility = Scr_Adv_Items.Visibility = Lbl_No_News.Visibility = Scr_News_Items.Visibility = Visibility.Hidden;
                    Pic_Wait_Adv.Visibility = Visibility.Visible;
                    // Title_Adv holds the name of the favourites scroller that was showing; any
                    // other value, including an empty one, falls back to the ads list.
                    if (back_pages[lenght - 1].Title_Adv == "Scr_Adv_Items")
                    {
                        // The click handler is called with null sender and arguments, so it must
                        // not depend on them.
                        Lbl_Adv_Fav_MouseLeftButtonUp(null, null);
                        Scr_Adv_Items.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                    }
                    else if (back_pages[lenght - 1].Title_Adv == "Scr_News_Items")
                    {
                        Lbl_News_Fav_MouseLeftButtonUp(null, null);
                        Scr_News_Items.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                    }
                    else
                    {
                        Lbl_Adv_Fav_MouseLeftButtonUp(null, null);
                        Scr_Adv_Items.ScrollToVerticalOffset(back_pages[lenght - 1].scroll);
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
        }
        #endregion
        /// <summary>
        /// Resets every Canvas child of the menu panel: every "_click" tag is removed from its name
        /// and its highlight cleared. Other element types are skipped.
        /// </summary>
        private void Disable_MenuItem()
        {
            foreach (var item in this.StPnl_Menu.Children)
            {
                if (item.GetType() == typeof(Canvas))
                {
                    Canvas itm = (Canvas)item;
                    itm.Name = itm.Name.Replace("_click", "");
                    itm.Background = null;
                }
            }
        }
        private bool IsValidEmail(string email)
        {
            try
            {
                System.Text.RegularExpressions.Regex checkEmail = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9_.@]+$");
                if (checkEmail.IsMatch(email))
                {
                    if (email.Contains("@"))
                    {
                        var split = email.Split(new char[] { '@' });
                        if (split.Count() == 2)
                        {
                            if (split[1].Contains("."))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
