/*
 * Partial window logic for paging saved favorites, sending a user message to the server, driving
 * an embedded web browser, copying share text, and running a once-per-tick timer for reconnects
 * and periodic updates. Slow server calls run on BackgroundWorker threads, and their completion
 * handlers apply the results on the UI thread. The shared fields `worker` and `worker_timer` hold
 * the current worker. Fields such as `bug`, `email_timer`, `show_update` and `set_checking` carry
 * data between the UI thread and those workers. `Show_DisConnect` and the disconnect panel's
 * enabled state stop network actions and start the reconnect countdown that `Timer_Tick` runs
 * down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.DataBase.UserData;
using BrabeTra.Ext_Class;
using BrabeTra.Ext_Class.Elements;

namespace BrabeTra.View
{
    public partial class MainWindow : Window
    {
        /**بارگذاری آگهی ها و اخبار نشان شده به صورت ده تایی */
        private void Worker_DoWork_Fav(object sender, DoWorkEventArgs e)
        {
            // The whole body is queued to the UI dispatcher because it creates `Adv_News` controls
            // inside UI panels; the background thread only schedules it.
            Dispatcher.BeginInvoke(new Action(() => {

                // Newest favorites come first, so each page of ten continues from the most recent
                // entries.
                List<favorite> favs = Access.All_Fav().OrderByDescending(a => a.date_time).ToList();

                // Both offsets at zero means the first load, so the first page of advertisements
                // and the first page of news are filled together.
                if (start_fav_adv == 0 && start_fav_new == 0)
                {
                    // `start_fav_adv` is the number of advertisement favorites already shown. For
                    // example, with 23 of them, successive calls show items 0-9, then 10-19, then
                    // 20-22.
                    List<favorite> adv_favs = favs.Where(d => d.isAdv == true).Skip(start_fav_adv).Take(10).ToList();
                    for (int i = 0; i < adv_favs.Count; i++)
                        new Adv_News(Pnl_Adv_Items, adv_favs[i].title, adv_favs[i].date_time, adv_favs[i].link, adv_favs[i].code.ToString(), this, true);

                    List<favorite> new_favs = favs.Where(d => d.isAdv == false).Skip(start_fav_new).Take(10).ToList();
                    for (int i = 0; i < new_favs.Count; i++)
                        new Adv_News(Pnl_News_Items, new_favs[i].title, new_favs[i].date_time, new_favs[i].link, new_favs[i].code.ToString(), this, false);

                    // A page shorter than ten marks the list as exhausted with -1. In the 23-item
                    // example, the third page has 3 items, so the offset becomes -1 and later
                    // calls skip this list. With exactly 10 items, the next call takes 0 items and
                    // then sets -1.
                    start_fav_adv += 10;
                    if (adv_favs.Count < 10)
                        start_fav_adv = -1;
                    adv_favs.Clear();

                    start_fav_new += 10;
                    if (new_favs.Count < 10)
                        start_fav_new = -1;
                    new_favs.Clear();
                }
                else if (Lbl_Adv_Fav.BorderThickness.Top == 5 && start_fav_adv > 0)
                {
                    List<favorite> adv_favs = favs.Where(d => d.isAdv == true).Skip(start_fav_adv).Take(10).ToList();
                    for (int i = 0; i < adv_favs.Count; i++)
                        new Adv_News(Pnl_Adv_Items, adv_favs[i].title, adv_favs[i].date_time, adv_favs[i].link, adv_favs[i].code.ToString(), this, true);

                    start_fav_adv += 10;
                    if (adv_favs.Count < 10)
                        start_fav_adv = -1;
                    adv_favs.Clear();
                }
                else if (Lbl_News_Fav.BorderThickness.Top == 5 && start_fav_new > 0)
                {
                    List<favorite> new_favs = favs.Where(d => d.isAdv == false).Skip(start_fav_new).Take(10).ToList();
                    for (int i = 0; i < new_favs.Count; i++)
                        new Adv_News(Pnl_News_Items, new_favs[i].title, new_favs[i].date_time, new_favs[i].link, new_favs[i].code.ToString(), this, false);

                    start_fav_new += 10;
                    if (new_favs.Count < 10)
                        start_fav_new = -1;
                    new_favs.Clear();
                }
                favs.Clear();
            }));
        }

        /// <summary>
        /// Runs on the UI thread once the worker ends. It swaps between the empty-list label and
        /// the scroll viewer, depending on whether the visible list's panel has any items.
        /// </summary>
        private void Worker_RunWorkerCompleted_Fav(object sender, RunWorkerCompletedEventArgs e)
        {
            Pic_Wait_Fav.Visibility = Visibility.Hidden;

            if (Lbl_Adv_Fav.BorderThickness.Top == 5)
            {
                if (Pnl_Adv_Items.Children.Count > 0)
                {
                    Lbl_No_Adv.Visibility = Visibility.Hidden;
                    Scr_Adv_Items.Visibility = Visibility.Visible;
                }
                else
                {
                    Lbl_No_Adv.Visibility = Visibility.Visible;
                    Scr_Adv_Items.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                if (Pnl_News_Items.Children.Count > 0)
                {
                    Lbl_No_News.Visibility = Visibility.Hidden;
                    Scr_News_Items.Visibility = Visibility.Visible;
                }
                else
                {
                    Lbl_No_News.Visibility = Visibility.Visible;
                    Scr_News_Items.Visibility = Visibility.Hidden;
                }
            }

            // Disposes whichever worker the shared field holds at this moment.
            worker.Dispose();
        }

        /// <summary>
        /// Gives the scroll viewer keyboard focus as soon as the pointer enters, so key input
        /// reaches the list without a click.
        /// </summary>
        private void Scr_Adv_Items_MouseEnter(object sender, MouseEventArgs e)
        {
            Scr_Adv_Items.Focus();
        }
        private void Scr_News_Items_MouseEnter(object sender, MouseEventArgs e)
        {
            Scr_News_Items.Focus();
        }
        /// <summary>
        /// Uses the same back sequence as the message page: it clears page data, drops the last
        /// stored page, and then restores the previous one.
        /// </summary>
        private void Img_Back_News_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //صفحات قبلی در اینجا فعال می شوند
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }
        private void Pnl_News_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        private void Btn_Emp_News_Click(object sender, RoutedEventArgs e)
        {
            // The offset is reset and the panel is emptied so that tab 2 starts from the first
            // page of the newly chosen category, not after items of an earlier one. The three news
            // buttons differ only in the title they store.
            start_adv = 0;
            Pnl_Items_Adv.Children.Clear();
            Params.title_adv = "اخبار استخدامی";
            MainTab.SelectedIndex = 2;
        }
        private void Btn_Eme_News_Click(object sender, RoutedEventArgs e)
        {
            start_adv = 0;
            Pnl_Items_Adv.Children.Clear();
            Params.title_adv = "اخبار کارمندان";
            MainTab.SelectedIndex = 2;
        }
        private void Btn_Wor_News_Click(object sender, RoutedEventArgs e)
        {
            start_adv = 0;
            Pnl_Items_Adv.Children.Clear();
            Params.title_adv = "اخبار کارگران";
            MainTab.SelectedIndex = 2;
        }

        /*ارسال پیغام کاربر به سرور در پس زمینه
         * تا برنامه فریز نشود*/
        private void Img_Back_Bug_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }
        private void Pnl_Bug_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Checks connectivity first. After a disconnect, `still_notconnect` keeps the send blocked
        /// even if the connection is back, and the disconnect panel is shown instead.
        /// </summary>
        private void Btn_Sebd_Bug_Click(object sender, RoutedEventArgs e)
        {
            /*نظارت بر اتصال اینترنت*/
            connect = fun.Connection();
            if (connect == true && still_notconnect == false)
            {
                // An empty message is rejected before any waiting UI appears or any worker starts.
                if (Rtxt_Message_Bug.Text == null || Rtxt_Message_Bug.Text == "")
                {
                    MessageBox.Show("لطفا فیلد پیغام را پر کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    return;
                }

                // -1 is reset before each send, so a success from an earlier send cannot be
                // reported again. Only a result of 1 counts as success when the worker completes.
                IsValid = -1;

                users.Clear();

                Grd_Wait.Visibility = Visibility.Visible;
                Lbl_Wait.Text = "با تشکر\nدر حال ارسال پیام ....";
                Lbl_Wait.Visibility = Visibility.Visible;

                // The text is copied into a field because the worker thread cannot read a WPF
                // control; the worker sends this copy.
                bug = Rtxt_Message_Bug.Text;
                // This replaces the shared `worker` field, so any completion handler that disposes
                // `worker` will dispose this instance.
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Bug;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Bug;
                worker.RunWorkerAsync();
            }
            else
                Show_DisConnect();
        }
        /// <summary>
        /// The message box is queued on the dispatcher while the wait panel is hidden directly
        /// below. The panel is therefore hidden before the box appears. Any result other than 1,
        /// including the untouched -1, shows the failure message.
        /// </summary>
        private void Worker_RunWorkerCompleted_Bug(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => {
                if (IsValid == 1)
                {
                    MessageBox.Show("پیغام شما با موفقیت ارسال شد", "تایید", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    // The text box is cleared only after a confirmed send, so a failed message can
                    // be sent again unchanged.
                    Rtxt_Message_Bug.Clear();
                }
                else MessageBox.Show("ارسال پیغام با مشکل مواجه شد", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
            }));

            /*پنهان کردن پنل انتظار*/
            Grd_Wait.Visibility = Visibility.Hidden;
            Lbl_Wait.Visibility = Visibility.Hidden;
        }
        private void Worker_DoWork_Bug(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread and only reads `bug` and `Params.email`. The result stays in
            // the shared `IsValid` field for the completion handler.
            IsValid = rep.sendReport(bug, Params.email);
        }

        private void Img_BackWard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // `GoBack` and `GoForward` throw when there is no history entry in that direction. The
            // empty catch turns the click into a no-op in that case.
            try
            {
                Web.GoBack();
                // The title is cleared because the page reached by history is not the one whose
                // title was shown.
                Lbl_Title_Web.Text = "";
            }
            catch(Exception) { }
        }
        private void Img_ForeWard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Web.GoForward();
                Lbl_Title_Web.Text = "";
            }
            catch (Exception) { }
        }
        private void Img_arrow_refresh_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Web.Refresh();
        }

        /// <summary>
        /// Runs on every enable or disable. A page is loaded only when the panel becomes enabled
        /// and an address has been set; otherwise only the cursor is reset.
        /// </summary>
        private void Pnl_Browser_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_Browser.IsEnabled == true && Params.address != "")
            {
                // Tab 13 is the browser tab, which the push and dialog paths in this window also
                // open.
                MainTab.SelectedIndex = 13;

                // The browser stays hidden behind the wait image until the connectivity check
                // below decides whether to navigate.
                Web.Visibility = Visibility.Hidden;
                Pic_Wait_Web.Visibility = Visibility.Visible;

                // The answer of this call is not used, and a null one (no answer) is left to the
                // web check below.
                rep.Important(Params.address);

                Lbl_Title_Web.Text = Params.title_web;
                // The list is emptied first, so an older result cannot count as success. Only a
                // non-empty list lets the completion handler navigate.
                set_checking.Clear();

                // A check that is still running is cancelled before the shared field is replaced
                // by the new worker.
                if (worker != null && worker.IsBusy == true)
                {
                    worker.CancelAsync();
                    worker.Dispose();
                }

                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Web;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Web;
                worker.RunWorkerAsync();
            }

            this.Cursor = Cursors.Arrow;
        }
        private void Worker_DoWork_Web(object sender, DoWorkEventArgs e)
        {
            // The settings list serves as the connectivity proof. Without a connection it stays
            // empty, and the completion handler shows the disconnect panel.
            if (fun.Connection() == true)
                set_checking = rep.setting().ToList();
            // A check that a newer one replaced reports it, so its completion does not navigate.
            e.Cancel = (sender as BackgroundWorker).CancellationPending;
        }
        /// <summary>
        /// Chooses what to open on the UI thread. A title containing the resume-sending phrase
        /// opens `Params.resume_address`; any other title opens `Params.address`.
        /// </summary>
        private void Worker_RunWorkerCompleted_Web(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => {
                if (set_checking.Count != 0)
                {
                    /*برای ارسال رزومه آدرس رزومه باز می شود*/
                    if (Params.title_web.Contains("ارسال رزومه برای"))
                        Web.Navigate(Params.resume_address);
                    else Web.Navigate(Params.address);
                }
                else Show_DisConnect();
            }));

            worker.Dispose();
        }
        /// <summary>
        /// The page is replaced with a blank one, so the previous site stops being shown once the
        /// user leaves the browser.
        /// </summary>
        private void Img_Back_Web_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //صفحات قبلی در اینجا فعال می شوند
            Delete_Last_Back();
            Checking_Back();
            Lbl_Title_Web.Text = "";

            Web.Navigate("about:blank");
        }
        /// <summary>
        /// Silent mode is applied again after every navigation through the unshown `SetSilent`
        /// helper.
        /// </summary>
        private void Web_Navigated(object sender, NavigationEventArgs e)
        {
            SetSilent(Web, true);
        }

        private void Web_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Web.Focus();
        }

        /// <summary>
        /// Builds the clipboard text as a title line, then a link, then a fixed share footer.
        /// </summary>
        private void Img_arrow_Share_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //کپی کردن متن از وب
            string shared_link = "";
            shared_link += $"عنوان : {Lbl_Title_Web.Text}\n";

            // The push and dialog paths clear `Params.address` before navigating. For those pages
            // the browser's current `Source` is shared instead.
            if (Params.address != "")
                shared_link += Params.address + "\n\nاشتراک گذاشته شده به وسیله برنامه آگهی یاب:\nhttp://download.jobsapp.example/windows";
            else shared_link += Web.Source + "\n\nاشتراک گذاشته شده به وسیله برنامه آگهی یاب:\nhttp://download.jobsapp.example/windows";

            Clipboard.SetText(shared_link);

            Grd_Success_CopyWeb.Opacity = 1;
            Grd_Success_CopyWeb.Visibility = Visibility.Visible;
            // Restarts the tick count that `Timer_Tick` waits on before fading the confirmation
            // out.
            copy_timer = 0;
        }
        /// <summary>
        /// Follows the same confirm-and-fade flow as sharing a web page, but with the intro text
        /// and its own grid.
        /// </summary>
        private void Btn_Submit_Intro_Click(object sender, RoutedEventArgs e)
        {
            //کپی کردن متن از صفحه معرفی
            Clipboard.SetText(Lbl_Intro_Text.Text);

            Grd_Success_Copy.Opacity = 1;
            Grd_Success_Copy.Visibility = Visibility.Visible;
            copy_timer = 0;
        }

        private void Pnl_Intro_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /*نمایش پنل قطع ارتباط*/
        public void Show_DisConnect() {
            still_notconnect = true;
            Params.connect = false;
            Lbl_Timer_Item.Text = "عدم برقراری ارتباط";

            MainTab.SelectedIndex = 0;

            Pnl_DisConnect.Visibility = Visibility.Visible;
            Pnl_DisConnect.IsEnabled = true;

            Params.refresh = true;
        }
        /// <summary>
        /// Enabling starts a 100-tick reconnect countdown and hides any wait panel left by an
        /// interrupted action. The "disconnected" balloon shows only while `Params.refresh` is
        /// false. Disabling shows the "connected" balloon, provided the tray icon exists.
        /// </summary>
        private void Pnl_Disconnect_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_DisConnect.IsEnabled == true)
            {
                this.Opacity = 1;
                Grd_Wait.Visibility = Visibility.Hidden;
                Lbl_Wait.Visibility = Visibility.Hidden;
                Disconnect_coundown = 100;

                if (Params.refresh == false)
                {
                    NotIco.BalloonTipText = "به نظر ارتباط نرم افزار آگهی یاب قطع شده است. \r\nموقتاً تا زمان رفع مشکل قادر به دریافت آگهی های جدید نخواهیم بود.";
                    NotIco.ShowBalloonTip(2000);
                }
            }
            else if (NotIco != null)
            {
                Lbl_Disconnect_Count.Text = "در حال اتصال .....";

                NotIco.BalloonTipText = "همینک نرم افزار آگهی یاب به سرور متصل شد، از این لحظه آگهی های استخدامی برای شما اطلاع رسانی خواهد شد.";
                NotIco.ShowBalloonTip(2000);
            }
        }

        /*هر ثانیه اجرا می شود: بررسی پوشه، نمایش پنجره، انیمیشن های کپی،
         * اعلان ها، شمارش معکوس اتصال مجدد و به روزرسانی*/
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Nothing below runs while `Params.noti` is true. Any exception inside is swallowed
            // and ends that tick early.
            if (Params.noti == false)
            {
                try
                {
                    /*بررسی وجود فولدر */
                    if (Params.noti == false)
                    {
                        bool content_missing = true;
                        // The window closes, with `Params.close` set first, when there is no
                        // Content folder beside the entry assembly.
                        DirectoryInfo dInfo = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "//Content");
                        if (dInfo.Exists)
                            content_missing = false;

                        if (content_missing)
                        {
                            Params.close = true;
                            this.Close();
                        }
                    }

                    // Only the first settings row is read. When its open flag is set, the window
                    // is brought forward, and the flag is written back as false so this happens
                    // once per request.
                    if (Access.Load_Setting()[0].open == true)
                    {
                        this.Opacity = 1;
                        this.ShowInTaskbar = true;
                        Params.hide = false;

                        Activate();
                        this.Visibility = Visibility.Visible;
                        Show();
                        Access.EditNotyAccess(false);
                    }

                    #region تایمر ها ی کوتاه مدت
                    //تایمر مربوط به کپی کردن
                    copy_timer++;
                    // A grid waits more than three ticks before fading. For example, a copy at
                    // count 0 starts the "Copy" storyboard on the fourth tick. The storyboard
                    // starts only while opacity is still 1. Once it has driven opacity to 0, the
                    // grid is hidden and the storyboard is stopped.
                    if (Grd_Success_Copy.Visibility == Visibility.Visible && copy_timer > 3)
                    {
                        Storyboard story = this.FindResource("Copy") as Storyboard;
                        if (Grd_Success_Copy.Opacity == 1)
                            story.Begin();

                        if (Grd_Success_Copy.Opacity == 0)
                        {
                            Grd_Success_Copy.Visibility = Visibility.Hidden;
                            story.Stop();
                        }
                    }
                    else if (Grd_Success_CopyApage.Visibility == Visibility.Visible && copy_timer > 3)
                    {
                        Storyboard story = this.FindResource("CopyApage") as Storyboard;
                        if (Grd_Success_CopyApage.Opacity == 1)
                            story.Begin();

                        if (Grd_Success_CopyApage.Opacity == 0)
                        {
                            Grd_Success_CopyApage.Visibility = Visibility.Hidden;
                            story.Stop();
                        }
                    }
                    else if (Grd_Success_CopyWeb.Visibility == Visibility.Visible && copy_timer > 3)
                    {
                        Storyboard story = this.FindResource("CopyWeb") as Storyboard;
                        if (Grd_Success_CopyWeb.Opacity == 1)
                            story.Begin();

                        if (Grd_Success_CopyWeb.Opacity == 0)
                        {
                            Grd_Success_CopyWeb.Visibility = Visibility.Hidden;
                            story.Stop();
                        }
                    }

                    //باز کردن لینک پیغام هایی که از راه دور به کاربر ارسال می شوند
                    if (Params.push_ref != "")
                    {
                        this.Opacity = 1;
                        this.ShowInTaskbar = true;
                        Params.hide = false;

                        Activate();
                        Visibility = Visibility.Visible;
                        Show();

                        // The address is cleared so that sharing this page falls back to the
                        // browser's `Source`.
                        Params.address = "";
                        MainTab.SelectedIndex = 13;

                        Web.Navigate(Params.push_ref);

                        Web.Visibility = Visibility.Hidden;
                        Pic_Wait_Web.Visibility = Visibility.Visible;

                        Lbl_Title_Web.Text = Params.push_title;
                        back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                        back_pages[back_pages.Count - 1].Address_Adv = Params.push_ref;
                        this.WindowState = WindowState.Normal;

                        Params.push_ref = "";
                    }
                    #endregion

                    /*اتصال قطع شد نشان بده*/
                    if (Pnl_DisConnect.IsEnabled == true)
                    {
                        // When the countdown reaches zero, a reconnect check starts only if the
                        // connection test passes and no other shared worker is running. If it is
                        // still running on the next tick, the countdown goes back to 100 and the
                        // tick ends there.
                        if (Disconnect_coundown == 0)
                        {
                            Lbl_Disconnect_Count.Text = "در حال اتصال .....";

                            if (fun.Connection() == true)
                            {
                                if (worker != null && worker.IsBusy == true)
                                {
                                    Disconnect_coundown = 100;
                                    return;
                                }
                                else
                                {
                                    set_checking.Clear();

                                    worker = new BackgroundWorker();
                                    worker.WorkerSupportsCancellation = true;
                                    worker.DoWork += Worker_DoWork_Checking;
                                    worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Checking;
                                    worker.RunWorkerAsync();
                                }
                            }
                            else Disconnect_coundown = 100;

                        }
                        else if (Params.connect == false)
                        {
                            Lbl_Disconnect_Count.Text = String.Format("اتصال مجدد ..... {0} ثانیه ", Disconnect_coundown);
                            Disconnect_coundown--;
                        }
                    }
                    else
                    {
                        /*اگر ایمیل ثبت شده باشد*/
                        if (Params.email != "")
                        {
                            // `timer_zero` keeps a zero countdown from starting a second update on
                            // every tick. The completion handler clears it and reloads `countdown`
                            // from the settings field.
                            if (countdown == 0 && timer_zero == false)
                            {
                                timer_zero = true;
                                Lbl_Timer_Item.Text = "در حال به روزرسانی ....";

                                if (MainTab.SelectedIndex == 0)
                                {
                                    // The main list is reloaded in step with the update only when
                                    // tab 0 is showing.
                                    user_check = true;
                                    Load_Data_Main();
                                }

                                // The email and the checkbox state are copied into fields because
                                // the worker thread cannot read controls.
                                email_timer = Params.email;
                                show_update = (bool)Chb_Noti_Set.IsChecked;
                                // A failed update leaves these null, and the next one still starts.
                                dia_timer?.Clear();
                                noti_timer?.Clear();
                                // -1 is stored as the count of new advertisements until the worker
                                // replaces it.
                                new_adv = -1;

                                // A previous update still running is cancelled before
                                // `worker_timer` is replaced.
                                if (worker_timer != null && worker_timer.IsBusy == true)
                                {
                                    worker_timer.CancelAsync();
                                    worker_timer.Dispose();
                                }

                                worker_timer = new BackgroundWorker();
                                worker_timer.WorkerSupportsCancellation = true;
                                worker_timer.DoWork += Worker_DoWork_Timer;
                                worker_timer.RunWorkerCompleted += Worker_RunWorkerCompleted_Timer;
                                worker_timer.RunWorkerAsync();
                            }
                            else if (countdown > 0) countdown--;

                            // While the label shows the disconnect text, that text stays as long
                            // as the countdown is at zero, and the countdown replaces it once it
                            // is non-zero. In every other case, the label shows the seconds left,
                            // or the updating text at zero.
                            if (Lbl_Timer_Item.Text != "عدم برقراری ارتباط")
                            {
                                Lbl_Timer_Item.Text = String.Format("{0} ثانیه تا به روزرسانی ", countdown);
                                if (countdown == 0)
                                    Lbl_Timer_Item.Text = "در حال به روزرسانی ....";
                            }
                            else
                            {
                                if (countdown != 0)
                                Lbl_Timer_Item.Text = String.Format("{0} ثانیه تا به روزرسانی ", countdown);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /*پس از به روزرسانی، آگهی های جدید، دیالوگ ها و اعلان ها نمایش داده می شوند*/
        private void Worker_RunWorkerCompleted_Timer(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => {
            
                if (connect == true && still_notconnect == false)
                {
                    if (show_update == true)
                        Show_NewAdv(new_adv);

                    // A null dialog list counts as a lost connection.
                    if (dia_timer == null)
                        Show_DisConnect();
                    else
                        foreach (DataBase.Tables.dialog dia in dia_timer)
                        {
                            // Each dialog ID is shown at most once, because it is stored before
                            // display. `ShowDialog` blocks, so several new dialogs appear one
                            // after another.
                            if (Access.IsNew_Dialog(dia.diaID) == true)
                            {
                                Access.Add_Dialog(dia.title, dia.status, dia.pic, dia.diaID);
                                DialogWindow f = new DialogWindow(dia.title, dia.matn, dia.btnLink, dia.btnText, dia.pic);
                                f.ShowDialog();

                                // A non-empty `Params.dia_ref` after the dialog closes opens that
                                // link in the browser tab. It is recorded in the last back-page
                                // entry in the same way as a push link.
                                if (Params.dia_ref != "")
                                {
                                    this.Opacity = 1;
                                    this.ShowInTaskbar = true;
                                    Params.hide = false;

                                    Activate();
                                    this.Visibility = Visibility.Visible;
                                    Show();
                                    this.WindowState = WindowState.Normal;

                                    Params.address = "";
                                    MainTab.SelectedIndex = 13;

                                    Web.Navigate(Params.dia_ref);

                                    Web.Visibility = Visibility.Hidden;
                                    Pic_Wait_Web.Visibility = Visibility.Visible;

                                    Lbl_Title_Web.Text = dia.title;
                                    back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                                    back_pages[back_pages.Count - 1].Address_Adv = Params.dia_ref;
                                }
                            }
                        }

                    // Notifications are stored by ID and then shown without blocking, so several
                    // can be open at once.
                    if (noti_timer == null)
                        Show_DisConnect();
                    else
                        foreach (DataBase.Tables.notification noti in noti_timer)
                        {
                            if (Access.IsNew_Push(noti.notID) == true)
                            {
                                Access.Add_Push(noti.title, noti.status, noti.pic, noti.notID);
                                NotificationWindow f = new NotificationWindow(noti.title, noti.notID);
                                f.Show();
                                f.Closed += NotificationWindow_Closed;
                            }
                        }

                    // The next cycle's length is read from the settings field here, so changes to
                    // that field take effect after the current update.
                    countdown = int.Parse(NumUD_Set.Text);
                }
                else
                {
                    Lbl_Timer_Item.Text = "عدم برقراری ارتباط";
                    Show_DisConnect();
                }

                this.Cursor = Cursors.Arrow;

                // This re-arms the zero-countdown trigger in `Timer_Tick`.
                timer_zero = false;
            }));

            (sender as BackgroundWorker).Dispose();
        }

        /*دریافت اطلاعات به روزرسانی از سرور در پس زمینه*/
        private void Worker_DoWork_Timer(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread. The shared `connect` flag it sets decides whether the
            // completion handler shows results or the disconnect panel.
            connect = fun.Connection();
            if (connect == true && still_notconnect == false)
            {
                string hour = Right_Hour();
                string date = fun.ShamsiDate();

                if (email_timer != "")
                {
                    // A null answer means the server could not be reached. The worker stops, and
                    // dialogs and pushes are not fetched.
                    List<DataBase.Tables.users> found = rep.User_Email(email_timer);
                    if (found == null)
                    {
                        connect = false;
                        return;
                    }

                    // A user that the server does not know gets no online record; the rest of the
                    // update still runs.
                    if (found.Count != 0)
                    {
                        Params.userID = found[0].userID;
                        List<online> onlines = rep.Check_Online(date, hour, Params.userID);
                        // An online record is added for the current date and hour only when the
                        // server returns an empty list. A null answer adds nothing.
                        if (onlines != null && onlines.Count == 0)
                            rep.Add_Online(date, hour, Params.userID);
                    }
                }

                // New matching advertisements are counted only when the user asked to see update
                // results.
                if (show_update == true)
                    new_adv = rep.related(g_your);

                // Either of these may come back null, and the completion handler treats that as a
                // disconnect.
                dia_timer = rep.Dialog();
                noti_timer = rep.Push();
            }
            else connect = false;
        }
    }
}
