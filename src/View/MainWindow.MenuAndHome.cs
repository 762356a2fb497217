/*
 * Handles clicks on the side menu and home panel; most of them pick a MainTab index after two
 * gates: a connection check, kept in the connect field and combined with still_notconnect, and an
 * empty Params.email, which diverts to tab 5. The resume and add-ad items show tab 13 and start a
 * BackgroundWorker whose completion navigates the Web control on the UI thread. Enabling Pnl_Main
 * reseeds back_pages and calls Load_Data_Main, whose worker fills the important and related grids.
 * The state, job and major pickers open a modal SearchFieldsWindow, copy the choice into three
 * labels and a field, and reload the home lists when it changed.
 */
using BrabeTra.Ext_Class;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using BrabeTra.DataBase.Tables;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using BrabeTra.DataBase.UserData;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region ClickItem

        /// <summary>
        /// Opens tab 2 with the special-ads title and highlights this menu item. Clicking it again
        /// while tab 2 is showing skips the connection and email checks and only refreshes the
        /// panel.
        /// </summary>
        private void Lbl_VIP_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainTab.SelectedIndex != 2)
            {
                Clear_Data();
                // fun.Connection() is called again on each click and its result is stored in
                // connect, which handlers that do not check again (news, settings, about, share,
                // the pickers) rely on.
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    // An empty Params.email sends the user to tab 5 in place of the requested
                    // page.
                    if (Params.email == "")
                    {
                        MainTab.SelectedIndex = 5;
                    }
                    else
                    {
                        // Disable_MenuItem runs first, so this item's gray (192, 192, 192)
                        // background and '_click' Name suffix are set after that call, not before
                        // it.
                        Disable_MenuItem();
                        Cnv_VIP_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        Cnv_VIP_MenuItem.Name += "_click";
                        Pnl_DisConnect.IsEnabled = false;
                        Pnl_Adv.IsEnabled = false;
                        // Tab 2 is shared by several lists; the handlers that open it set
                        // Params.title_adv first, to this title, bank news, general news or
                        // important ads.
                        Params.title_adv = "آگهی های ویژه";
                        MainTab.SelectedIndex = 2;
                    }
                }
                else
                {
                    // Reached when the fresh check fails or still_notconnect is true.
                    Show_DisConnect();
                }
            }
            else
            {
                // Already on tab 2: the ad items are cleared and Pnl_Adv is switched off and on.
                // When the panel was enabled this raises IsEnabledChanged on the return to true,
                // so handlers tied to that event run again for the same tab; if it was already
                // disabled, only the second assignment changes it.
                Pnl_Items_Adv.Children.Clear();
                Pnl_Adv.IsEnabled = false;
                Pnl_Adv.IsEnabled = true;
            }
        }

        /// <summary>
        /// Ignores clicks while tab 1 is already selected; otherwise applies the usual connection
        /// and email gates.
        /// </summary>
        private void Lbl_Search_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainTab.SelectedIndex != 1)
            {
                Clear_Data();
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    Pnl_DisConnect.IsEnabled = false;
                    if (Params.email == "")
                    {
                        MainTab.SelectedIndex = 5;
                    }
                    else
                    {
                        MainTab.SelectedIndex = 1;
                    }
                }
                else
                {
                    Show_DisConnect();
                }

            }

        }

        /// <summary>
        /// Does not call fun.Connection(); it uses the connect value left by the last check, so a
        /// connection lost since then is not noticed here.
        /// </summary>
        private void Lbl_News_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 9;
                }
            }
            else
            {
                Show_DisConnect();
            }

        }

        /// <summary>
        /// Same gates as the search item, for tab 10, and ignored while tab 10 is already showing.
        /// </summary>
        private void Lbl_Fav_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainTab.SelectedIndex != 10)
            {
                Clear_Data();
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    Pnl_DisConnect.IsEnabled = false;
                    if (Params.email == "")
                    {
                        MainTab.SelectedIndex = 5;
                    }
                    else
                    {
                        MainTab.SelectedIndex = 10;
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }


        }

        /// <summary>
        /// Opens the resume builder page on the shared web tab 13. The Web control is hidden and
        /// the wait image shown, and navigation is deferred to Worker_RunWorkerCompleted_WebRe
        /// after Worker_DoWork_Web has run in the background.
        /// </summary>
        private void Lbl_Resume_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    Disable_MenuItem();
                    Cnv_Resume_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    Cnv_Resume_MenuItem.Name += "_click";
                    Pnl_DisConnect.IsEnabled = false;
                    MainTab.SelectedIndex = 13;
                    Web.Visibility = Visibility.Hidden;
                    Pic_Wait_Web.Visibility = Visibility.Visible;
                    Lbl_Title_Web.Text = "رزومه ساز رایگان";
                    // Writes into the last back_pages entry in place, so back_pages must hold at
                    // least one entry or the index Count - 1 throws; Pnl_Main_IsEnabledChanged
                    // seeds it with one.
                    back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                    back_pages[back_pages.Count - 1].Address_Adv = "http://kar.jobportal.example/karjoo/resume";
                    // Emptied before the worker starts; the completion handler navigates only when
                    // set_checking is non-empty again by then, so a leftover entry from an earlier
                    // run cannot trigger navigation.
                    set_checking.Clear();
                    // A worker that is still running is asked to cancel and then replaced, so its
                    // completion handler does not navigate.
                    if (worker != null && worker.IsBusy)
                    {
                        worker.CancelAsync();
                        worker.Dispose();
                    }
                    // A fresh worker per click; WorkerSupportsCancellation must be true or the
                    // CancelAsync call above would throw InvalidOperationException on a later
                    // click.
                    worker = new BackgroundWorker();
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(Worker_DoWork_Web);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted_WebRe);
                    worker.RunWorkerAsync();

                }
            }
            else
            {
                Show_DisConnect();
            }
        }
        /// <summary>
        /// The navigation is queued with Dispatcher.BeginInvoke, so it runs after this handler
        /// returns, and e.Cancelled and set_checking are tested at that later moment.
        /// </summary>
        private void Worker_RunWorkerCompleted_WebRe(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!e.Cancelled && set_checking.Count != 0)
                {
                    Web.Navigate("http://kar.jobportal.example/karjoo/resume");
                }
            }));
            // The worker that raised this event is disposed, not a newer one in the field.
            (sender as BackgroundWorker).Dispose();
        }

        /// <summary>
        /// Always selects tab 5 when connected, with no email check.
        /// </summary>
        private void Lbl_SetAdv_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                MainTab.SelectedIndex = 5;
            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Selects tab 4; like the news item it reuses the stored connect value instead of checking
        /// again.
        /// </summary>
        private void Lbl_Setting_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 4;
                }

            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Same sequence as the resume item, with its own title, address and completion handler;
        /// both use the worker field, so starting one asks the other to cancel if it is still
        /// running.
        /// </summary>
        private void Lbl_AddAdv_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    Disable_MenuItem();
                    Cnv_AddAdv_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    Cnv_AddAdv_MenuItem.Name += "_click";
                    Pnl_DisConnect.IsEnabled = false;
                    MainTab.SelectedIndex = 13;
                    Web.Visibility = Visibility.Hidden;
                    Pic_Wait_Web.Visibility = Visibility.Visible;
                    Lbl_Title_Web.Text = "درج آگهی استخدام";
                    back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                    back_pages[back_pages.Count - 1].Address_Adv = "https://jobportal.example/%D8%AF%D8%B1%D8%AC-%D8%A2%DA%AF%D9%87%DB%8C-%D8%A7%D8%B3%D8%AA%D8%AE%D8%AF%D8%A7%D9%85/";
                    set_checking.Clear();
                    if (worker != null && worker.IsBusy)
                    {
                        worker.CancelAsync();
                        worker.Dispose();
                    }
                    worker = new BackgroundWorker();
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += new DoWorkEventHandler(Worker_DoWork_Web);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted_WebAdd);
                    worker.RunWorkerAsync();
                }
            }
            else
            {
                Show_DisConnect();
            }
        }
        /// <summary>
        /// Mirrors Worker_RunWorkerCompleted_WebRe, navigating to the add-ad address under the same
        /// cancellation and set_checking conditions.
        /// </summary>
        private void Worker_RunWorkerCompleted_WebAdd(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!e.Cancelled && set_checking.Count != 0)
                {
                    Web.Navigate("https://jobportal.example/%D8%AF%D8%B1%D8%AC-%D8%A2%DA%AF%D9%87%DB%8C-%D8%A7%D8%B3%D8%AA%D8%AE%D8%AF%D8%A7%D9%85/");
                }
            }));
            (sender as BackgroundWorker).Dispose();
        }

        /// <summary>
        /// Selects tab 11 after a fresh connection check.
        /// </summary>
        private void Lbl_COntact_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 11;
                }

            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Uses the stored connect value. Re-selecting tab 3 would raise no change, so Pnl_About is
        /// switched off and on instead; either way the last assignment raises IsEnabledChanged with
        /// IsEnabled true, and Pnl_About_IsEnabledChanged reloads the text and video.
        /// </summary>
        private void Lbl_About_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    if (MainTab.SelectedIndex == 3)
                    {
                        Pnl_About.IsEnabled = false;
                        Pnl_About.IsEnabled = true;
                    }
                    else
                    {
                        MainTab.SelectedIndex = 3;
                    }

                }
            }
            else
            {
                Show_DisConnect();
            }

        }

        /// <summary>
        /// Selects tab 14, using the stored connect value.
        /// </summary>
        private void Lbl_Share_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 14;
                }

            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Selects tab 12 after a fresh connection check.
        /// </summary>
        private void Lbl_Bug_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 12;
                }

            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// The email gate comes first here, before any connection check, and the connection result
        /// is tested directly without updating connect. countdown is reset to 0 on every click by a
        /// user with an email.
        /// </summary>
        private void Lbl_Update_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                countdown = 0;
                if (fun.Connection() && !still_notconnect)
                {
                    // Only tab 8 is reloaded: start_your goes back to 0, the list is scrolled to
                    // the top and emptied, then Load_Data_Your refills it. On any other tab only
                    // Pnl_DisConnect is disabled.
                    if (MainTab.SelectedIndex == 8)
                    {
                        clicked_your = true;
                        Access.Delete_Cach();
                        start_your = 0;
                        Scr_Items_Your.ScrollToHome();
                        Pnl_Items_Your.Children.Clear();
                        Load_Data_Your();
                    }
                    Pnl_DisConnect.IsEnabled = false;
                }
                else
                {
                    // A failed check is reported in the timer label rather than through
                    // Show_DisConnect.
                    Lbl_Timer_Item.Text = "عدم برقراری ارتباط";
                }
            }

        }

        /// <summary>
        /// Home-panel button for tab 8 with the usual gates.
        /// </summary>
        private void Btn_Relate_Main_Click(object sender, RoutedEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 8;
                }
            }
            else
            {
                Show_DisConnect();
            }

        }

        /// <summary>
        /// Same as the VIP menu item but without the menu highlight or the Pnl_Adv handling.
        /// </summary>
        private void Btn_VIP_Main_Click(object sender, RoutedEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    Params.title_adv = "آگهی های ویژه";
                    MainTab.SelectedIndex = 2;
                }
            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Runs no connection check at all; only the email gate applies.
        /// </summary>
        private void Btn_News_Main_Click(object sender, RoutedEventArgs e)
        {
            Clear_Data();
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                MainTab.SelectedIndex = 9;
            }

        }

        private void Btn_Fav_Main_Click(object sender, RoutedEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 10;
                }
            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// The main window is dimmed to 0.7 opacity while the modal picker is open; ShowDialog
        /// blocks until it closes, then opacity returns to 1. Params.title_adv is read afterwards:
        /// non-empty moves to tab 2, empty leaves the current tab.
        /// </summary>
        private void Btn_City_Main_Click(object sender, RoutedEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    SearchFieldsWindow picker = new SearchFieldsWindow(this, "استان ها", "normal", "other");
                    this.Opacity = 0.7;
                    picker.ShowDialog();
                    picker.Dispose();
                    this.Opacity = 1;
                    if (Params.title_adv != "")
                    {
                        MainTab.SelectedIndex = 2;
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
        }

        /// <summary>
        /// Same flow as the city button, with the specialties picker.
        /// </summary>
        private void Btn_Job_Main_Click(object sender, RoutedEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    SearchFieldsWindow picker = new SearchFieldsWindow(this, "تخصص ها", "normal", "other");
                    this.Opacity = 0.7;
                    picker.ShowDialog();
                    picker.Dispose();
                    this.Opacity = 1;
                    if (Params.title_adv != "")
                    {
                        MainTab.SelectedIndex = 2;
                    }
                }
                else
                {
                    Show_DisConnect();
                }
            }
        }

        /// <summary>
        /// Sets the bank-news title before selecting tab 2; the general-news button below differs
        /// only in the title.
        /// </summary>
        private void Btn_Bank_Main_Click(object sender, RoutedEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    Params.title_adv = "اخبار بانک ها";
                    MainTab.SelectedIndex = 2;
                }
                else
                {
                    Show_DisConnect();
                }
            }
        }

        private void Btn_General_Main_Click(object sender, RoutedEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    Params.title_adv = "اخبار سراسری";
                    MainTab.SelectedIndex = 2;
                }
                else
                {
                    Show_DisConnect();
                }
            }
        }

        /// <summary>
        /// IsEnabledChanged fires in both directions; only the switch to enabled, while connected,
        /// reloads. back_pages is reset to a single root entry so handlers that write to
        /// back_pages[Count - 1] always find one, then the home lists are reloaded. The cursor goes
        /// back to Arrow on every change.
        /// </summary>
        private void Pnl_Main_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_Main.IsEnabled)
            {
                if (connect && !still_notconnect)
                {
                    back_pages.Clear();
                    // The root entry holds 0, empty strings and -1 values and is the only entry
                    // after this reset.
                    back_pages.Add(new Back(0, "","", "","","", -1, -1, ""));
                    Clear_Data();
                    Load_Data_Main();
                }
            }
            this.Cursor = Cursors.Arrow;
        }

        private void Lbl_Search_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                if (Params.email == "")
                {
                    MainTab.SelectedIndex = 5;
                }
                else
                {
                    MainTab.SelectedIndex = 1;
                }

            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// No email gate, and nothing happens while disconnected. After the dialog, Params.city is
        /// mirrored into the three state labels and c_your, with the placeholder text when it is
        /// empty.
        /// </summary>
        private void Lbl_State_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                SearchFieldsWindow picker = new SearchFieldsWindow(this, "انتخاب استان", "normal", "other");
                this.Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;
                if (Params.city == "")
                {
                    Lbl_State.Text = "انتخاب نشده";
                    Lbl_State_Your.Text = "انتخاب نشده";
                    Lbl_State_SetAdv.Text = "انتخاب نشده";
                    c_your = "";
                }
                else
                {
                    Lbl_State.Text = Params.city;
                    Lbl_State_Your.Text = Params.city;
                    Lbl_State_SetAdv.Text = Params.city;
                    c_your = Params.city;
                }
                // Any difference from Params.city2 sets setting_changed, which lets
                // Worker_DoWork_Main call EditNotyAccess(0), and reloads the home lists.
                if (Params.city != Params.city2)
                {
                    setting_changed = true;
                    Load_Data_Main();
                }
            }
        }

        /// <summary>
        /// Snapshots the selected jobs before the dialog so the choice can be compared afterwards.
        /// </summary>
        private void Lbl_Job_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                SearchFieldsWindow picker = new SearchFieldsWindow(this, "انتخاب شغل", "normal", "other");
                this.Opacity = 0.7;
                // ToList makes a separate list, so jobs2 keeps the old selection whatever the
                // picker does to Params.jobs. An empty list, or one whose first item is the
                // placeholder text, counts as no prior selection and stores null.
                if (Params.jobs != null && Params.jobs.Count() != 0 && Params.jobs[0] != "انتخاب نشده")
                {
                    jobs2 = Params.jobs.ToList();
                }
                else
                {
                    jobs2 = null;
                }

                picker.ShowDialog();

                picker.Dispose();
                this.Opacity = 1;
                // Null or empty shows the placeholder in all three labels and clears j_your.
                if (Params.jobs == null || Params.jobs.Count() == 0)
                {
                    Lbl_Job.Text = "انتخاب نشده";
                    Lbl_Job_Your.Text = "انتخاب نشده";
                    Lbl_Job_SetAdv.Text = "انتخاب نشده";
                    j_your = "";
                    
                }
                else
                {
                    Lbl_Job.Text = "";
                    Lbl_Job_Your.Text = "";
                    Lbl_Job_SetAdv.Text = "";
                    j_your = "";
                    // Joins the items with ' , ' and no separator after the last; for jobs A, B, C
                    // each label becomes 'A , B , C' and j_your gets the same text.
                    for (int i = 0; i < Params.jobs.Count(); i++)
                    {
                        if (i == Params.jobs.Count() - 1)
                        {
                            Lbl_Job.Text += Params.jobs[i];
                            Lbl_Job_Your.Text += Params.jobs[i];
                            Lbl_Job_SetAdv.Text += Params.jobs[i];
                            j_your += Params.jobs[i];
                        }
                        else
                        {
                            Lbl_Job.Text += Params.jobs[i] + " , ";
                            Lbl_Job_Your.Text += Params.jobs[i] + " , ";
                            Lbl_Job_SetAdv.Text += Params.jobs[i] + " , ";
                            j_your += Params.jobs[i] + " , ";
                        }

                    }
                }



                // The reload is skipped only when both old and new lists exist, have the same
                // count and match item by item in order. A null on either side always reloads,
                // even when nothing was selected before or after; a reorder such as A, B to B, A
                // counts as a change because index 0 differs.
                if (Params.jobs != null && jobs2 != null)
                {
                    if (Params.jobs.Count() == jobs2.Count())
                    {
                        bool isChanged = false;
                        for (int i = 0; i < Params.jobs.Count(); i++)
                        {
                            if (Params.jobs[i] != jobs2[i])
                            {
                                isChanged = true;
                                break;
                            }
                        }
                        if (isChanged)
                        {
                            setting_changed = true;
                            Load_Data_Main();
                        }
                    }
                    else
                    {
                        setting_changed = true;
                        Load_Data_Main();
                    }
                }
                else
                {
                    setting_changed = true;
                    Load_Data_Main();
                }
            }
        }

        /// <summary>
        /// Same flow as Lbl_Job_MouseLeftButtonUp for majors, with majors2 as the snapshot and
        /// m_your as the joined text.
        /// </summary>
        private void Lbl_Major_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                SearchFieldsWindow picker = new SearchFieldsWindow(this, "انتخاب رشته تحصیلی", "normal", "other");
                this.Opacity = 0.7;
                if (Params.majors != null && Params.majors.Count() != 0 && Params.majors[0] != "انتخاب نشده")
                {
                    majors2 = Params.majors.ToList();
                }
                else
                {
                    majors2 = null;
                }

                picker.ShowDialog();

                picker.Dispose();
                this.Opacity = 1;
                if (Params.majors == null || Params.majors.Count() == 0)
                {
                    Lbl_Major.Text = "انتخاب نشده";
                    Lbl_Major_Your.Text = "انتخاب نشده";
                    Lbl_Major_SetAdv.Text = "انتخاب نشده";
                    m_your = "";
                }
                else
                {
                    Lbl_Major.Text = "";
                    Lbl_Major_Your.Text = "";
                    Lbl_Major_SetAdv.Text = "";
                    m_your = "";

                    for (int i = 0; i < Params.majors.Count(); i++)
                    {
                        if (i == Params.majors.Count() - 1)
                        {
                            Lbl_Major.Text += Params.majors[i];
                            Lbl_Major_Your.Text += Params.majors[i];
                            Lbl_Major_SetAdv.Text += Params.majors[i];
                            m_your += Params.majors[i];
                        }
                        else
                        {
                            Lbl_Major.Text += Params.majors[i] + " , ";
                            Lbl_Major_Your.Text += Params.majors[i] + " , ";
                            Lbl_Major_SetAdv.Text += Params.majors[i] + " , ";
                            m_your += Params.majors[i] + " , ";
                        }

                    }
                }
                // Same reload rule as for jobs: skipped only when both lists exist and match item
                // by item.
                if (Params.majors != null && majors2 != null)
                {
                    if (Params.majors.Count() == majors2.Count())
                    {
                        bool isChanged = false;
                        for (int i = 0; i < Params.majors.Count(); i++)
                        {
                            if (Params.majors[i] != majors2[i])
                            {
                                isChanged = true;
                                break;
                            }
                        }
                        if (isChanged)
                        {
                            setting_changed = true;
                            Load_Data_Main();
                        }
                    }
                    else
                    {
                        setting_changed = true;
                        Load_Data_Main();
                    }
                }
                else
                {
                    setting_changed = true;
                    Load_Data_Main();
                }
            }
        }

        /// <summary>
        /// Email gate first, then a fresh check, then tab 8.
        /// </summary>
        private void Btn_More_RelatedAdv_Click(object sender, RoutedEventArgs e)
        {
            if (Params.email == "")
            {
                MainTab.SelectedIndex = 5;
            }
            else
            {
                connect = fun.Connection();
                if (connect && !still_notconnect)
                {
                    MainTab.SelectedIndex = 8;
                }
                else
                {
                    Show_DisConnect();
                }

            }

        }

        /// <summary>
        /// No email gate: sets the important-ads title and selects tab 2 when connected.
        /// </summary>
        private void Btn_More_ImportantAdv_Click(object sender, RoutedEventArgs e)
        {
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                Params.title_adv = "آگهی های مهم";
                MainTab.SelectedIndex = 2;
            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// Each selected row overwrites Params.address with its adLink, so with several rows
        /// selected the last one wins; an empty selection changes nothing.
        /// </summary>
        private void Dgv_Rel_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            foreach (adv item in Dgv_Rel.SelectedItems)
            {
                Params.address = item.adLink;
                MainTab.SelectedIndex = 7;
            }
        }

        /// <summary>
        /// Opens the row's link directly on tab 13 without a worker, and records its title and link
        /// in the last back_pages entry as the web menu items do.
        /// </summary>
        private void Dgv_Imp_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            foreach (important item in Dgv_Imp.SelectedItems)
            {
                MainTab.SelectedIndex = 13;
                Web.Navigate(item.link);
                Web.Visibility = Visibility.Hidden;
                Pic_Wait_Web.Visibility = Visibility.Visible;
                Lbl_Title_Web.Text = item.title;
                back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                back_pages[back_pages.Count - 1].Address_Adv = item.link;
            }
        }


        /// <summary>
        /// Hides both grids behind their loading icons, sets start_your, which rep.related
        /// receives, to 0 for this load, and copies Params.email into email_timer for the worker to
        /// read. The worker field gets a new BackgroundWorker; Worker_RunWorkerCompleted_Main shows
        /// the grids again.
        /// </summary>
        private void Load_Data_Main()
        {
            Dgv_Imp.Visibility = Visibility.Hidden;
            Dgv_Rel.Visibility = Visibility.Hidden;
            Icon_rel.Visibility = Visibility.Visible;
            Icon_imp.Visibility = Visibility.Visible;
            start_your = 0;
            email_timer = Params.email;
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork_Main);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted_Main);
            worker.RunWorkerAsync();

        }

        /// <summary>
        /// Runs on a background thread and only fills fields (new_adv2, imp, rel) that the
        /// completion handler reads. When user_check is false, rep.related(g_your) runs first; a
        /// result of -1 skips EditNotyAccess here and Show_NewAdv later. user_check is cleared at
        /// the end, so setting it true skips that first step for a single load.
        /// </summary>
        private void Worker_DoWork_Main(object sender, DoWorkEventArgs e)
        {

            if (!user_check)
            {
                new_adv2 = rep.related(g_your);
                if (new_adv2 != -1 && setting_changed)
                {
                    EditNotyAccess(0);
                }
            }
            rep.EditUserInformation(email_timer, Params.gender, Params.userID);
            imp = rep.Important();
            rel = rep.related(g_your, start_your);
            user_check = false;
        }
        /// <summary>
        /// The queued lambda runs after this handler returns, so the icons are hidden and the grids
        /// shown before Fill_Important and Fill_Related run. Important and related results are
        /// checked separately, each calling Show_DisConnect on a null result or a false
        /// Params.connect, so it can run twice. setting_changed is cleared last, so
        /// EditNotyAccess(0) waits for another settings change.
        /// </summary>
        private void Worker_RunWorkerCompleted_Main(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The new-ads notice needs all four: user_check false, timer_zero false, new_adv2
                // other than -1, and show_update true.
                if (!user_check && !timer_zero && new_adv2 != -1 && show_update)
                {
                    Show_NewAdv(new_adv2);
                }
                EditPersonAccess();
                if (imp == null || !Params.connect)
                {
                    Show_DisConnect();
                }
                else
                {
                    Fill_Important();
                }
                if (rel == null || !Params.connect)
                {
                    Show_DisConnect();
                }
                else
                {
                    Fill_Related();
                }
                setting_changed = false;
            }));
            Icon_rel.Visibility = Visibility.Hidden;
            Icon_imp.Visibility = Visibility.Hidden;
            Dgv_Imp.Visibility = Visibility.Visible;
            Dgv_Rel.Visibility = Visibility.Visible;
            worker.Dispose();

        }
        #endregion

        /// <summary>
        /// Gives the grid keyboard focus as soon as the pointer enters it, without a click.
        /// </summary>
        private void Dgv_Imp_MouseEnter(object sender, MouseEventArgs e)
        {
            Dgv_Imp.Focus();
        }

        private void Dgv_Rel_MouseEnter(object sender, MouseEventArgs e)
        {
            Dgv_Rel.Focus();
        }

        /// <summary>
        /// Back from the about page: Clear_Data, then Delete_Last_Back, then Checking_Back; the
        /// contact page uses the same order.
        /// </summary>
        private void Img_Back_About_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }

        /// <summary>
        /// Runs on every enable or disable of Pnl_About, including the off-and-on toggle from the
        /// about menu item; only an enable while connected reloads. set[3] must exist, so set needs
        /// at least four entries.
        /// </summary>
        private void Pnl_About_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_About.IsEnabled)
            {
                if (connect && !still_notconnect)
                {
                    Lbl_Text_About.Text = set[3].text;
                    // The page is built from an inline string. Its X-UA-Compatible meta asks the
                    // WebBrowser control's Internet Explorer engine for IE9 document mode, which
                    // the HTML5 video element needs; the poster and video are loaded from the
                    // remote server.
                    Web_About.NavigateToString(@"<!DOCTYPE html>
                <html>
                <head>
                    <meta http-equiv='Content-Type' content='text/html; charset=unicode' />
                    <meta http-equiv='X-UA-Compatible' content='IE=9' /> 
                    <title></title>
                </head>
                <body>
                    <div style='padding-left:25px'>
                         <video controls preload='metadata'  style='width: 100%; height: 100%;' poster='http://kar.jobportal.example/boot/videos/kamel_poster.png'>
                                <source src='http://kar.jobportal.example/boot/videos/kamel.mp4' type='video/mp4' />
                        </video>
                    </div>
                </body>
                </html>");
                }
            }
            // Reset on every call, whichever way IsEnabled changed.
            this.Cursor = Cursors.Arrow;
        }

        private void Img_Back_Contact_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }
    }
}
