/*
 * Event handlers for three pages of the main window: the ad page (bookmark, share, send resume),
 * the search page and the "your ads" page, which lists ads that match the user's saved city, jobs
 * and majors. On the search page the pickers fill c_search, j_search and m_search.
 * Btn_Search_Click then calls Load_Data_Search, which runs a BackgroundWorker whose completion
 * handler adds one Adv_News row per result and caches it. The your-ads page follows the same path
 * through Load_Data_Your. Both pages share the single worker field, so starting either load
 * cancels whichever one is running. start_search and start_your are page offsets that grow by 20,
 * and -1 marks that no more pages exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Media;
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.Ext_Class.Elements;
using BrabeTra.Ext_Class;
using BrabeTra.DataBase.UserData;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Toggles the bookmark for the ad at Params.address: the icon switches to on or off, and
        /// the ad is added to or deleted from the saved favourites through Access.
        /// </summary>
        private void Pic_Fav_APage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!Access.isFav(Params.address))
            {

                BitmapImage bit = new BitmapImage();
                bit.BeginInit();
                bit.UriSource = new Uri("pack://application:,,,/Images/ic_bookmark_on.png");
                bit.EndInit();

                Pic_Fav_APage.Source = bit;

                // The address is split on both 'p' and '=' and the last piece is kept as the ad
                // code, so an address ending in "p=4512" gives "4512".
                var s = Params.address.Split(new char[] { 'p', '=' });
                string code = s[s.Count() - 1];

                Access.AddFave(Params.address, Lbl_FirstTitle_APage.Text, code, true, Lbl_Date_APage.Text);
            }
            else
            {

                BitmapImage bit = new BitmapImage();
                bit.BeginInit();
                bit.UriSource = new Uri("pack://application:,,,/Images/ic_bookmark_off.png");
                bit.EndInit();

                Pic_Fav_APage.Source = bit;
                Access.DeleteFave(Params.address);
            }
        }

        /// <summary>
        /// Gives the embedded browser focus as soon as the pointer enters it.
        /// </summary>
        private void Web_APage_MouseEnter(object sender, MouseEventArgs e)
        {
            Web_APage.Focus();
        }

        /// <summary>
        /// Opens tab 13 with a title built from the ad's heading, but only when fun.Connection()
        /// succeeds and still_notconnect is false. back_mode is set to true first, and the scroll
        /// handlers on this page skip paging while it is true.
        /// </summary>
        private void Btn_Resume_APage_Click(object sender, RoutedEventArgs e)
        {
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                Params.title_web = "ارسال رزومه برای آگهی " + Lbl_FirstTitle_APage.Text;
                Params.back_mode = true;
                MainTab.SelectedIndex = 13;
            }
            else
                Show_DisConnect();
        }

        /// <summary>
        /// Builds a plain-text summary of the ad and puts it on the clipboard. Phone, email and
        /// address are included only if their panels are visible, so empty fields are left out. The
        /// ad address and a closing promotional line come last.
        /// </summary>
        private void Pic_Share_APage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var share = "عنوان : " + string.Format("{0}\n", Lbl_FirstTitle_APage.Text);
            if (Pnl_Tel_APage.IsVisible)
                share += "تلفن : " + string.Format("{0}\n", Lbl_Tel_APage.Text);
            if (Pnl_Email_APage.IsVisible)
                share += "ایمیل : " + string.Format("{0}\n", Lbl_Email_APage.Text);
            if (Pnl_Address_APage.IsVisible)
                share += "آدرس : " + string.Format("{0}\n", Lbl_Address_APage.Text);
            share += Params.address;
            share += "\n" + "\n" + "اشتراک گذاشته شده به وسیله برنامه کارنما:" + "\n" + "http://jobs.example/windows";

            // Clipboard.SetText replaces whatever the clipboard held before.
            Clipboard.SetText(share);

            // Shows the copy-success notice at full opacity, and copy_timer starts again from zero
            // on every copy.
            Grd_Success_CopyApage.Opacity = 1;
            Grd_Success_CopyApage.Visibility = Visibility.Visible;
            copy_timer = 0;
        }

        /// <summary>
        /// Leaving the search page empties the ad cache before the page data is cleared and the
        /// last back-stack entry is removed; Checking_Back then runs on the shortened stack.
        /// </summary>
        private void Img_Back_Search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Access.Delete_Cach();

            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }

        /// <summary>
        /// When the search panel is disabled, the three filter labels go back to the not-selected
        /// text and the box goes back to its placeholder. The null check lets the handler run while
        /// Lbl_State_Search is not yet assigned. The cursor is reset whether the panel was enabled
        /// or disabled.
        /// </summary>
        private void Pnl_Search_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Lbl_State_Search != null && Pnl_Search.IsEnabled == false)
            {
                Lbl_State_Search.Text = "انتخاب نشده";
                Lbl_Job_Search.Text = "انتخاب نشده";
                Lbl_Major_Search.Text = "انتخاب نشده";
                Txt_Search.Text = "جست و جو کنید ....";
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Infinite scrolling for search results: every scroll saves the offset into the newest
        /// back_pages entry, and reaching the bottom asks for the next page.
        /// </summary>
        private void Scr_Items_Search_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var Scroll = sender as ScrollViewer;

            back_pages[back_pages.Count - 1].scroll = Scroll.VerticalOffset;

            // The next page is requested only at the very bottom, with at least one row shown and
            // not in back mode. Load_Data_Search itself does nothing once start_search is -1.
            if (Scroll.VerticalOffset == Scroll.ScrollableHeight && Pnl_Items_Search.Children.Count != 0 && Params.back_mode == false)
            {
                connect = fun.Connection();
                // The disconnect notice appears only when the check fails and still_notconnect is
                // also set; in every other case the load is attempted.
                if (connect == false && still_notconnect)
                {
                    Show_DisConnect();
                }
                else
                    Load_Data_Search();
            }
        }

        /// <summary>
        /// Opens the province picker as a modal dialog in "search" mode, then copies
        /// Params.city_search into the label and into the c_search filter.
        /// </summary>
        private void Lbl_State_Search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false && still_notconnect)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب استان", "search", "other");
                // The main window is dimmed to 0.7 while the modal picker is open, and full
                // opacity comes back after ShowDialog returns and the picker is disposed.
                this.Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                // An empty result from the picker means no choice: the label shows the
                // not-selected text and the filter is blanked, so it does not limit the search.
                if (Params.city_search == "")
                {
                    Lbl_State_Search.Text = "انتخاب نشده";
                    c_search = "";
                }
                else
                {
                    Lbl_State_Search.Text = Params.city_search;
                    c_search = Params.city_search;
                }
            }
        }

        /// <summary>
        /// Same flow as the province picker, but for jobs: the result comes from Params.job_search
        /// and goes into j_search.
        /// </summary>
        private void Lbl_Job_Search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false && still_notconnect)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب شغل", "search", "other");
                this.Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                if (Params.job_search == "")
                {
                    Lbl_Job_Search.Text = "انتخاب نشده";
                    j_search = "";
                }
                else
                {
                    Lbl_Job_Search.Text = Params.job_search;
                    j_search = Params.job_search;
                }
            }
        }

        /// <summary>
        /// Same flow for the field of study, into m_search. This one shows the disconnect notice
        /// whenever the check fails, without testing still_notconnect.
        /// </summary>
        private void Lbl_Major_Search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب رشته تحصیلی", "search", "other");
                this.Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                if (Params.major_search == "")
                {
                    Lbl_Major_Search.Text = "انتخاب نشده";
                    m_search = "";
                }
                else
                {
                    Lbl_Major_Search.Text = Params.major_search;
                    m_search = Params.major_search;
                }
            }
        }

        /// <summary>
        /// Starts a new search from the first page. It clears the result rows, validates the input,
        /// saves the filters into the current back_pages entry and calls Load_Data_Search.
        /// </summary>
        private void Btn_Search_Click(object sender, RoutedEventArgs e)
        {
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                // A click while a load is still running is ignored, so it does not cancel that
                // load.
                if (worker != null && worker.IsBusy)
                    return;

                start_search = 0;
                Pnl_Items_Search.Children.Clear();

                // The placeholder text counts as an empty query.
                if (Txt_Search.Text != "جست و جو کنید ....")
                {
                    search_text = Txt_Search.Text;
                }
                else
                    search_text = "";

                // A query needs four or more characters unless a filter is chosen. For example,
                // "abc" alone shows the error and stops, but "abc" with a province chosen goes
                // ahead.
                if (search_text.Length < 4)
                {
                    if (c_search == "" && j_search == "" && m_search == "")
                    {
                        MessageBox.Show("وارد کردن حداقل چهار حرف و یا انتخاب یکی از موارد الزامی است", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                        return;
                    }
                }

                // The cache is emptied because the completion handler adds every result row to it
                // again.
                Access.Delete_Cach();
                
                Scr_Items_Search.ScrollToHome();
                Pic_Wait_Search.Visibility = Visibility.Visible;

                // Saving the filters and text on the newest back_pages entry lets this search be
                // restored when the user navigates back.
                back_pages[back_pages.Count - 1].City = c_search;
                back_pages[back_pages.Count - 1].Job = j_search;
                back_pages[back_pages.Count - 1].Major = m_search;
                back_pages[back_pages.Count - 1].search_text = search_text;

                // A filter that is not chosen sends no code, even when an earlier search set one.
                if (c_search == "") Params.city_search_code = "";
                if (j_search == "") Params.job_search_code = "";
                if (m_search == "") Params.major_search_code = "";

                Load_Data_Search();
            }
            else
                Show_DisConnect();
        }

        /// <summary>
        /// Requests one page of search results starting at start_search, unless that is -1. The old
        /// item list is cleared, any running load is cancelled and a fresh BackgroundWorker is
        /// started. The visible rows are kept, so each page is appended below them.
        /// </summary>
        private void Load_Data_Search()
        {
            // start_search is -1 after a page came back with fewer than 20 results, so scrolling
            // to the bottom after that starts no request.
            if (start_search >= 0)
            {
                Lbl_No_Adv_Search.Visibility = Visibility.Hidden;
                Scr_Items_Search.Visibility = Visibility.Hidden;
                Pic_Wait_Search.Visibility = Visibility.Visible;

                // The list is created lazily because the completion handler may leave it null.
                if (adv_items_search == null)
                    adv_items_search = new List<adv>();

                adv_items_search.Clear();

                // CancelAsync only flags the old worker; it still finishes, and its completion
                // handler sees Cancelled and adds nothing.
                if (worker != null && worker.IsBusy)
                    worker.CancelAsync();

                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Search;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Search;
                worker.RunWorkerAsync();

                // Records how many rows were shown before this page arrives, because the worker
                // has not returned yet.
                back_pages[back_pages.Count - 1].count = Pnl_Items_Search.Children.Count;
            }
        }

        /// <summary>
        /// Runs on a worker thread and replaces adv_items_search with up to one page from
        /// rep.search, using the trimmed text and the current offset.
        /// </summary>
        private void Worker_DoWork_Search(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (!(sender as BackgroundWorker).CancellationPending)
                    adv_items_search = rep.search(search_text.Trim(), start_search).ToList();
            }
            catch (Exception)
            {
                // Any exception from the request is reported to the completion handler only
                // through Params.connect being false.
                Params.connect = false;
            }
            // A load that a newer one cancelled meanwhile reports it, so its page is not added.
            e.Cancel = (sender as BackgroundWorker).CancellationPending;
        }

        /// <summary>
        /// Adds the finished page to the list and advances the offset. Dispatcher.BeginInvoke
        /// queues the delegate, so the visibility lines after it run first, while adv_items_search
        /// still holds this page.
        /// </summary>
        private void Worker_RunWorkerCompleted_Search(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(
                delegate
                {
                    // A null list or a failed request shows the disconnect notice and adds no
                    // rows.
                    if (adv_items_search == null || !Params.connect)
                    {
                        Show_DisConnect();
                    }
                    else
                    {
                        if (!e.Cancelled)
                        {
                            // Each result becomes one Adv_News row in the search panel and is also
                            // written to the ad cache, passing the code as a string.
                            foreach (var item in adv_items_search)
                            {
                                if (e.Cancelled)
                                    break;
                                new Adv_News(Pnl_Items_Search, item.title, item.adDate,
                                          item.adLink, item.code.ToString(), this, true);
                                Access.AddAdvCach(item.adLink, item.title, item.code.ToString(), true, item.adDate);
                                Lbl_No_Adv_Search.Visibility = Visibility.Hidden;
                            }

                            // The offset moves on by the page size of 20. A short page marks the
                            // end: from offset 40, 20 results give 60, but 7 results set -1 and no
                            // further page is requested.
                            start_search += 20;
                            if (adv_items_search.Count() < 20 && !e.Cancelled)
                            {
                                start_search = -1;
                            }

                            
                        }

                    }

                    // A cancelled load leaves the list to the load that replaced it.
                    if (!e.Cancelled)
                        adv_items_search.Clear();
                }));

            // The count is checked before the queued delegate clears the list, so zero results
            // show the no-ads label and any other count shows the list.
            if (!e.Cancelled)
            {
                Pic_Wait_Search.Visibility = Visibility.Hidden;

                if (adv_items_search.Count == 0)
                    Lbl_No_Adv_Search.Visibility = Visibility.Visible;
                else
                    Scr_Items_Search.Visibility = Visibility.Visible;
            }
            worker.Dispose();
        }

  
        /// <summary>
        /// Leaving the your-ads page empties the cache and clears the data. It also resets
        /// start_your, so the next visit loads again from the first page.
        /// </summary>
        private void Img_Back_Your_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Access.Delete_Cach();
            Clear_Data();

            start_your = 0;

            Delete_Last_Back();
            Checking_Back();
        }

        /// <summary>
        /// The same infinite scrolling as on the search page, applied to the your-ads list and to
        /// start_your.
        /// </summary>
        private void Scr_Items_Your_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

            var Scroll = sender as ScrollViewer;

            back_pages[back_pages.Count - 1].scroll = Scroll.VerticalOffset;
            
            // Paging needs the bottom of the list, at least one row and back_mode off, the same as
            // for search.
            if (Scroll.VerticalOffset == Scroll.ScrollableHeight && Pnl_Items_Your.Children.Count != 0 && Params.back_mode == false)
            {
                connect = fun.Connection();
                if (connect == false && still_notconnect)
                {
                    Show_DisConnect();
                }
                else
                    Load_Data_Your();
            }
        }

        /// <summary>
        /// Enabling the page restarts the list from offset 0 and copies any label that is not the
        /// not-selected text into c_your, m_your or j_your. A fresh load starts only outside back
        /// mode; in back mode the list is cleared and left waiting.
        /// </summary>
        private void Pnl_Your_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_Your.IsEnabled)
            {
                NotIco.Text = "نرم افزار کارنما";
                start_your = 0;
                Pnl_Items_Your.Children.Clear();
                Scr_Items_Your.ScrollToHome();
                Pic_Wait_Your.Visibility = Visibility.Visible;
                // Labels showing the not-selected text leave the matching field unchanged rather
                // than blanking it.
                if (Lbl_State_Your.Text != "انتخاب نشده")
                    c_your = Lbl_State_Your.Text;
                if (Lbl_Major_Your.Text != "انتخاب نشده")
                    m_your = Lbl_Major_Your.Text;
                if (Lbl_Job_Your.Text != "انتخاب نشده")
                    j_your = Lbl_Job_Your.Text;

                // Outside back mode, a running load is cancelled and the cache emptied before
                // Load_Data_Your starts again.
                if (!Params.back_mode)
                {
                    if (worker != null && worker.IsBusy)
                        worker.CancelAsync();

                    Access.Delete_Cach();
                    Load_Data_Your();
                }
                
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Picks the user's province in "normal" mode. The result goes into three labels (this
        /// page, Lbl_State and the ad-setting page) so they stay in step, and into c_your.
        /// </summary>
        private void Lbl_State_Your_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false && still_notconnect)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب استان", "normal", "other");
                this.Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                // An empty Params.city means no province: every label shows the not-selected text
                // and c_your is blanked.
                if (Params.city == "")
                {
                    Lbl_State_Your.Text = "انتخاب نشده";
                    Lbl_State.Text = "انتخاب نشده";
                    Lbl_State_SetAdv.Text = "انتخاب نشده";
                    c_your = "";
                }
                else
                {
                    Lbl_State_Your.Text = Params.city;
                    Lbl_State.Text = Params.city;
                    Lbl_State_SetAdv.Text = Params.city;
                    c_your = Params.city;
                }

                // The list is reloaded from the start only when Params.city differs from
                // Params.city2. setting_changed tells the completion handler to reset the new-ads
                // count first.
                if (Params.city != Params.city2)
                {
                    Pnl_Items_Your.Children.Clear();
                    start_your = 0;
                    Pic_Wait_Your.Visibility = Visibility.Visible;
                    Scr_Items_Your.ScrollToHome();
                    setting_changed = true;
                    Access.Delete_Cach();
                    Load_Data_Your();

                }

            }
        }

        /// <summary>
        /// Picks one or more jobs. The list is saved before the picker opens, and a reload happens
        /// only when the saved list and the new one differ.
        /// </summary>
        private void Lbl_Job_Your_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false && still_notconnect)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب شغل", "normal", "other");
                this.Opacity = 0.7;

                // jobs2 is a ToList copy, so changes the picker makes to Params.jobs do not reach
                // it. It is null when there was no real choice: a null list, an empty one, or one
                // whose first entry is the not-selected text.
                if (Params.jobs != null)
                {
                    if (Params.jobs.Count() != 0)
                        if (Params.jobs[0] != "انتخاب نشده")
                            jobs2 = Params.jobs.ToList();
                        else
                            jobs2 = null;
                    else
                        jobs2 = null;
                }
                else
                    jobs2 = null;

                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                // A null list after the picker means nothing was chosen; the three labels show the
                // not-selected text and j_your is blanked.
                if (Params.jobs == null)
                {
                    Lbl_Job_Your.Text = "انتخاب نشده";
                    Lbl_Job.Text = "انتخاب نشده";
                    Lbl_Job_SetAdv.Text = "انتخاب نشده";
                    j_your = "";
                }
                else
                {
                    Lbl_Job_Your.Text = "";
                    Lbl_Job.Text = "";
                    Lbl_Job_SetAdv.Text = "";
                    j_your = "";
                    // Joins the jobs with " , " and leaves no separator after the last one, so
                    // ["A","B"] becomes "A , B". An empty list leaves the labels blank.
                    for (int i = 0; i < Params.jobs.Count(); i++)
                    {
                        if (i == Params.jobs.Count() - 1)
                        {
                            Lbl_Job_Your.Text += Params.jobs[i];
                            Lbl_Job.Text += Params.jobs[i];
                            Lbl_Job_SetAdv.Text += Params.jobs[i];
                            j_your += Params.jobs[i];
                        }
                        else
                        {
                            Lbl_Job_Your.Text += Params.jobs[i] + " , ";
                            Lbl_Job.Text += Params.jobs[i] + " , ";
                            Lbl_Job_SetAdv.Text += Params.jobs[i] + " , ";
                            j_your += Params.jobs[i] + " , ";
                        }
                    }
                }

                // A reload happens when either list is null, when the counts differ, or when any
                // position differs. Order counts, so ["A","B"] after ["B","A"] reloads, while an
                // identical list does not.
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
                            Pnl_Items_Your.Children.Clear();
                            start_your = 0;
                            Pic_Wait_Your.Visibility = Visibility.Visible;
                            Scr_Items_Your.ScrollToHome();
                            setting_changed = true;
                            Access.Delete_Cach();
                            Load_Data_Your();
                        }
                    }
                    else
                    {
                        Pnl_Items_Your.Children.Clear();
                        start_your = 0;
                        Pic_Wait_Your.Visibility = Visibility.Visible;
                        Scr_Items_Your.ScrollToHome();
                        setting_changed = true;
                        Access.Delete_Cach();
                        Load_Data_Your();
                    }
                }
                else
                {
                    Pnl_Items_Your.Children.Clear();
                    start_your = 0;
                    Pic_Wait_Your.Visibility = Visibility.Visible;
                    Scr_Items_Your.ScrollToHome();
                    setting_changed = true;
                    Access.Delete_Cach();
                    Load_Data_Your();
                }
            }
        }

        /// <summary>
        /// The same flow as the jobs picker, applied to fields of study through Params.majors,
        /// majors2 and m_your.
        /// </summary>
        private void Lbl_Major_Your_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();
            if (connect == false && still_notconnect)
            {
                Show_DisConnect();
            }
            else
            {
                var picker = new SearchFieldsWindow(this, "انتخاب رشته تحصیلی", "normal", "other");
                this.Opacity = 0.7;

                // majors2 is a copy taken before the dialog and is null when there was no real
                // choice, as for jobs2.
                if (Params.majors != null)
                {
                    if (Params.majors.Count() != 0)
                        if (Params.majors[0] != "انتخاب نشده")
                            majors2 = Params.majors.ToList();
                        else
                            majors2 = null;
                    else
                        majors2 = null;
                }
                else
                    majors2 = null;

                picker.ShowDialog();
                picker.Dispose();
                this.Opacity = 1;

                if (Params.majors == null)
                {
                    Lbl_Major_Your.Text = "انتخاب نشده";
                    Lbl_Major.Text = "انتخاب نشده";
                    Lbl_Major_SetAdv.Text = "انتخاب نشده";
                    m_your = "";
                }
                else
                {
                    Lbl_Major_Your.Text = "";
                    Lbl_Major.Text = "";
                    Lbl_Major_SetAdv.Text = "";
                    m_your = "";
                    for (int i = 0; i < Params.majors.Count(); i++)
                    {
                        if (i == Params.majors.Count() - 1)
                        {
                            Lbl_Major_Your.Text += Params.majors[i];
                            Lbl_Major.Text += Params.majors[i];
                            Lbl_Major_SetAdv.Text += Params.majors[i];
                            m_your += Params.majors[i];
                        }

                        else
                        {
                            Lbl_Major_Your.Text += Params.majors[i] + " , ";
                            Lbl_Major.Text += Params.majors[i] + " , ";
                            Lbl_Major_SetAdv.Text += Params.majors[i] + " , ";
                            m_your += Params.majors[i] + " , ";
                        }
                    }
                }

                // Reloads on a null list, a different count or a different entry at any position;
                // an unchanged list keeps the current rows.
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
                            Pnl_Items_Your.Children.Clear();
                            start_your = 0;
                            Pic_Wait_Your.Visibility = Visibility.Visible;
                            Scr_Items_Your.ScrollToHome();
                            setting_changed = true;
                            Access.Delete_Cach();
                            Load_Data_Your();
                        }
                    }
                    else
                    {
                        Pnl_Items_Your.Children.Clear();
                        start_your = 0;
                        Pic_Wait_Your.Visibility = Visibility.Visible;
                        Scr_Items_Your.ScrollToHome();
                        setting_changed = true;
                        Access.Delete_Cach();
                        Load_Data_Your();
                    }
                }
                else
                {
                    Pnl_Items_Your.Children.Clear();
                    start_your = 0;
                    Pic_Wait_Your.Visibility = Visibility.Visible;
                    Scr_Items_Your.ScrollToHome();
                    setting_changed = true;
                    Access.Delete_Cach();
                    Load_Data_Your();
                }
            }
        }

        /// <summary>
        /// Requests the next page of matching ads from start_your. clicked_your stays true until
        /// the completion handler finds no worker busy.
        /// </summary>
        private void Load_Data_Your()
        {
            if (start_your >= 0)
            {
                clicked_your = true;
                Scr_Items_Your.Visibility = Visibility.Hidden;
                Pic_Wait_Your.Visibility = Visibility.Visible;

                if (adv_items_your == null)
                    adv_items_your = new List<adv>();

                adv_items_your.Clear();
                // Params.email is copied here on the UI thread, and the worker sends this copy to
                // EditUserInformation.
                email_timer = Params.email;

                // As in search, a load that is still running is cancelled before the next starts.
                if (worker != null && worker.IsBusy)
                    worker.CancelAsync();

                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Your;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Your;
                worker.RunWorkerAsync();
            }

            // The row count is saved even when start_your is -1 and no request starts.
            back_pages[back_pages.Count - 1].count = Pnl_Items_Your.Children.Count;
        }

        /// <summary>
        /// Runs on a worker thread. On the first page it also gets the new-ads count from
        /// rep.related(g_your), and that call is outside the try block.
        /// </summary>
        private void Worker_DoWork_Your(object sender, DoWorkEventArgs e)
        {
            // The local worker shadows the field, so cancellation is checked on the worker that is
            // running this method, not on a newer one.
            var worker = sender as BackgroundWorker;
            if (start_your == 0)
            {
                if (!worker.CancellationPending)
                    new_adv2 = rep.related(g_your);
            }

            if (!worker.CancellationPending)
            {
                try
                {
                    // Gets one page of related ads for Params.gender at the offset, then sends the
                    // user's email, gender and ID through EditUserInformation. Any failure clears
                    // Params.connect.
                    adv_items_your = rep.related(Params.gender, start_your).ToList();
                    rep.EditUserInformation(email_timer, Params.gender, Params.userID);
                }
                catch (Exception)
                {
                    Params.connect = false;
                }
            }
            // A load that a newer one cancelled meanwhile reports it, so its page is not added.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Applies a finished your-ads page on the UI thread: notification counters, user data,
        /// rows and cache, then the paging offset. Errors, a null list or a lost connection show
        /// the disconnect notice and change nothing.
        /// </summary>
        private void Worker_RunWorkerCompleted_Your(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(
                delegate
                {
                    // A failure outside the worker's try, such as the new-ads count, counts as one too.
                    if (e.Error != null || adv_items_your == null || !Params.connect)
                    {
                        Show_DisConnect();
                        return;
                    }

                    if (!e.Cancelled)
                    {
                        // The new-ads count is handled only on the first page and only when it is
                        // not -1.
                        if (start_your == 0 && new_adv2 != -1)
                        {
                            // After a settings change the stored count is first set to 0. The
                            // popup is shown only when show_update is true and noti_clicked is
                            // false. Then the new count is stored.
                            if (setting_changed)
                                EditNotyAccess(0);

                            if (show_update == true && !noti_clicked)
                                Show_NewAdv(new_adv2);

                            EditNotyAccess(new_adv2);
                        }

                        // EditPersonAccess runs for every page that is not cancelled, before the
                        // rows are added.
                        EditPersonAccess();

                        foreach (var item in adv_items_your)
                        {
                            if (e.Cancelled)
                                break;
                            
                            new Adv_News(Pnl_Items_Your, item.title, item.adDate, item.adLink, item.code.ToString(),
                                this, true);

                            Access.AddAdvCach(item.adLink, item.title, item.code.ToString(), true, item.adDate);
                        }

                        // The offset moves on by 20. Paging stops only when the page is short and
                        // the first saved setting's count is also below 20. For example, 12
                        // results with a count of 30 keep paging from 20.
                        start_your += 20;
                        var setting = Access.Load_Setting();
                        if (adv_items_your.Count() < 20 && !e.Cancelled && setting[0].count < 20)
                        {
                            start_your = -1;
                        }
                        // setting_changed and noti_clicked are reset so that only the first page
                        // after a change resets the counter or counts a notification click.
                        adv_items_your.Clear();
                        setting_changed = false;
                        noti_clicked = false;
                    }
                }));

            // The shared worker field is checked, so if a newer load has already started, the wait
            // image stays and clicked_your stays true until that load finishes.
            if (!this.worker.IsBusy)
            {
                Pic_Wait_Your.Visibility = Visibility.Hidden;
                Scr_Items_Your.Visibility = Visibility.Visible;

                clicked_your = false;
            }
            worker.Dispose();
        }

        /// <summary>
        /// Gives the your-ads list focus as soon as the pointer enters it.
        /// </summary>
        private void Scr_Items_Your_MouseEnter(object sender, MouseEventArgs e)
        {
            Scr_Items_Your.Focus();
        }

        /// <summary>
        /// Leaving the ad-setting page clears the data and steps back one page, and unlike the
        /// other back buttons it does not empty the cache.
        /// </summary>
        private void Img_Back_SetAdv_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }
    }
}
