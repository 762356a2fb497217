/*
 * Runs the main window's contact form, its paged list of news and ads, and its single-ad detail
 * page. Each page follows one pattern: a UI handler checks the connection and copies what the work
 * needs out of controls into fields. It then starts a BackgroundWorker whose DoWork queries the
 * repository and whose RunWorkerCompleted builds controls from the results. The shared worker
 * field, the back_pages list and the static Params carry state between pages. The list loads in
 * pages of 20 tracked by start_adv, and each item added to it is also passed to Access.AddAdvCach.
 */
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.DataBase.UserData;
using BrabeTra.Ext_Class;
using BrabeTra.Ext_Class.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.ComponentModel;


namespace BrabeTra.View
{
    public partial class MainWindow : Window
    {
        #region" define variable"

        /// <summary>
        /// Result of the latest fun.Connection() check; each handler refreshes it before starting
        /// remote work.
        /// </summary>
        bool connect = false;
        /// <summary>
        /// One repository instance serves every remote query here, called from worker threads and,
        /// for the important-ads branch, from the UI thread.
        /// </summary>
        repository rep = new repository("http://api.jobsite.example", "API_USER_PLACEHOLDER", "API_KEY_PLACEHOLDER");



        #region"functions.cs"
        Functions fun = new Functions();
        #endregion


        #region"Contact"


        /// <summary>
        /// Outcome of the last contact send: set to -1 before each send and then to the value
        /// rep.contact returns; only 1 is treated as success.
        /// </summary>
        int IsValid = -1;
        /// <summary>
        /// Message text copied on the UI thread so the contact worker never has to read the text
        /// box.
        /// </summary>
        string contact = "";
        bool still_notconnect = false;


        #endregion
        #region"Adv_Page"



        /// <summary>
        /// Visited pages, newest last; the list handlers write the last entry's scroll offset and
        /// item count, and the detail page reads the TabIndex of the entry before it.
        /// </summary>
        private List<Back> back_pages = new List<Back>();
        private List<adv> adv_items_adv;

        /// <summary>
        /// Offset of the next list page: 0 on a fresh load, plus 20 after each page, and -1 once a
        /// page returns fewer than 20 items or the important list is shown, which makes
        /// Load_Data_Adv do nothing.
        /// </summary>
        int start_adv = 0;
        /// <summary>
        /// Snapshot of the list title taken on the UI thread for use by Worker_DoWork_Adv.
        /// </summary>
        string adv_page_title = "";
        private List<news> news_Items = new List<news>();


        #endregion

        #region" AdvPage"

        /// <summary>
        /// Result of rep.Adv_Info for the ad at Params.address; only element 0 is ever displayed.
        /// </summary>
        private List<adv> adv_items_apage;

        /// <summary>
        /// Display titles resolved from the ad's comma-separated codes by the detail worker, then
        /// turned into tags on completion.
        /// </summary>
        List<string> cities_APage = new List<string>();
        List<string> jobs_APage = new List<string>();
        List<string> majors_APage = new List<string>();

        List<users> users = new List<users>();
        /// <summary>
        /// One worker field shared by the contact, list and detail pages; each load replaces it
        /// with a new instance.
        /// </summary>
        BackgroundWorker worker;
        #endregion

        #region" Timer, tray icon and workers"
        System.Windows.Threading.DispatcherTimer Timer;
        System.Windows.Forms.NotifyIcon NotIco;
        System.Text.RegularExpressions.Regex _regex;
        BackgroundWorker worker_timer, worker_start, worker_user;
        int countdown = 0, copy_timer = 0, Disconnect_coundown = 100, Diff_NewAdv = 0;
        int new_adv = -1, new_adv2 = -1, rep_person = -1, rep_email = -1;
        bool timer_zero = false, user_check = false, show_update = false, setting_changed = false, noti_clicked = false;
        List<DataBase.Tables.dialog> dia_Start = new List<DataBase.Tables.dialog>(), dia_timer = new List<DataBase.Tables.dialog>();
        List<notification> noti_Start = new List<notification>(), noti_timer = new List<notification>();
        List<DataBase.Tables.setting> set = new List<DataBase.Tables.setting>(), set_checking = new List<DataBase.Tables.setting>();
        string email_load = "", email_submit = "", email_timer = "", bug = "";
        #endregion

        #region" Your ads, search, favourites"
        System.Collections.ObjectModel.ObservableCollection<adv> rel;
        System.Collections.ObjectModel.ObservableCollection<important> imp;
        List<adv> adv_items_your, adv_items_search;
        List<string> jobs2, majors2;
        string c_your = "", j_your = "", m_your = "", g_your = "", c_search = "", j_search = "", m_search = "", search_text = "";
        int start_your = 0, start_search = 0, start_fav_adv = 0, start_fav_new = 0;
        bool clicked_your = false;
        Int16 status = 0;
        #endregion". define variable"


        #endregion
        #region"contact page"
      


        /// <summary>
        /// Puts the arrow cursor back whenever the contact panel is enabled or disabled.
        /// </summary>
        private void Pnl_Contact_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

   

   

        /// <summary>
        /// Sends the contact message in the background when online; otherwise shows the disconnect
        /// notice. Nothing is sent when still_notconnect is set, even if the check passes.
        /// </summary>
        private void Btn_Submit_Contact_Click(object sender, RoutedEventArgs e)
        {
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {

                // An empty message stops here, before the wait overlay appears or a worker starts.
                if (this.Rtxt_Text_Contact.Text == null || this.Rtxt_Text_Contact.Text == "")
                {
                    MessageBox.Show("لطفا فیلد پیغام را پر کنید", "خطا");
                    return;
                }
                // Resets the outcome so a result left over from an earlier send cannot be read as
                // success.
                this.IsValid = -1;
                this.users.Clear();
                this.Grd_Wait.Visibility = Visibility.Visible;

                this.Lbl_Wait.Text = "با تشکر\nدر حال ارسال پیام ....";

                // WPF controls may only be read on their own thread, so the text is copied into a
                // field the worker can use.
                contact = Rtxt_Text_Contact.Text;

                Lbl_Wait.Visibility = Visibility.Visible;

                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Contact;

                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Contact;
                worker.RunWorkerAsync();
            }
            else
            {
                Show_DisConnect();
            }
        }

        /// <summary>
        /// The message boxes are queued through BeginInvoke, so the overlay lines below run first
        /// and the overlay is already hidden when the result appears.
        /// </summary>
        private void Worker_RunWorkerCompleted_Contact(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.IsValid == 1)
                {
                    MessageBox.Show("پیغام شما با موفقیت ارسال شد", "تایید", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    // Cleared only on success, so after a failed send the text stays in the box
                    // for another try.
                    Rtxt_Text_Contact.Clear();
                }
                else
                {
                    MessageBox.Show("ارسال پیغام با مشکل مواجه شد", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                }
              
            }));

            this.Grd_Wait.Visibility = Visibility.Hidden;

            this.Lbl_Wait.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs on the worker thread; rep.contact gets the copied text plus Params.email, and its
        /// return value decides the message shown on completion.
        /// </summary>
        private void Worker_DoWork_Contact(object sender, DoWorkEventArgs e)
        {
            this.IsValid = rep.contact(contact, Params.email);
            
        }

        #endregion

        #region" Adv_Page"

        /// <summary>
        /// Leaves the list page: drops the item cache and the newest back_pages entry, then resets
        /// paging and empties the panel so the next visit starts from offset 0.
        /// </summary>
        private void Img_Back_Adv_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region"Reset_cach"
            Access.Delete_Cach();
            #endregion
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
            start_adv = 0;
            Pnl_Items_Adv.Children.Clear();


        }




      

        /// <summary>
        /// Stores the scroll position in the current back_pages entry and, at the bottom of the
        /// list, loads the next page.
        /// </summary>
        private void Scr_Items_Adv_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var scr = (ScrollViewer)sender;
            // Saved on every scroll change, so the entry always holds the latest offset.
            back_pages[back_pages.Count - 1].scroll = scr.VerticalOffset;

            // True only at the exact bottom, where VerticalOffset equals ScrollableHeight.
            if (scr.VerticalOffset == scr.ScrollableHeight)
            {
                // An empty panel means the first page has not arrived yet, and back mode loads
                // nothing here, so neither case fetches more.
                if (Pnl_Items_Adv.Children.Count != 0 && !Params.back_mode)
                {
                    connect = fun.Connection();
                    // Stops only when the check fails and still_notconnect is also set; otherwise
                    // the next page is requested, and Load_Data_Adv itself ignores the request
                    // once start_adv is -1.
                    if (!connect && still_notconnect)
                    {
                        Show_DisConnect();
                        return;
                    }
                    Load_Data_Adv();
                }

            }

        }

        /// <summary>
        /// When the list panel becomes enabled and the connection holds, starts over at offset 0
        /// with an empty panel scrolled to the top and the title from Params.title_adv.
        /// </summary>
        private void Pnl_Adv_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if (Pnl_Adv.IsEnabled)
            {
                connect = fun.Connection();

                if (connect && !still_notconnect)
                {
                    start_adv = 0;
                    Pnl_Items_Adv.Children.Clear();
                    Scr_Items_Adv.ScrollToHome();

                    Lbl_Title_Adv.Text = Params.title_adv;


                    Pic_Wait_Adv.Visibility = Visibility.Visible;

                    // In back mode this handler neither clears the cache nor loads data; it leaves
                    // the panel empty.
                    if (!Params.back_mode)
                    {
                        #region "reset cach "
                        Access.Delete_Cach();


                        #endregion
                        Load_Data_Adv();

                    }

                }
                else
                {
                    Show_DisConnect();
                }
            }

            // Runs whether or not the panel was enabled, so the cursor is reset on every change.
            Cursor = Cursors.Arrow;


        }

        /// <summary>
        /// Starts a background load of the next page for the current title, doing nothing once
        /// start_adv is -1.
        /// </summary>
        private void Load_Data_Adv()
        {

            if (start_adv >= 0)
            {

                Scr_Items_Adv.Visibility = Visibility.Hidden;
                Pic_Wait_Adv.Visibility = Visibility.Visible;

                if (adv_items_adv == null)
                {
                    adv_items_adv = new List<adv>();
                }

                // Both result lists are cleared first, so a branch of the worker that fetches
                // nothing leaves them empty rather than showing the previous page again.
                adv_items_adv.Clear();

                news_Items.Clear();

                // The worker cannot read the label, so the title is snapshotted here for
                // Worker_DoWork_Adv to branch on.
                adv_page_title = Lbl_Title_Adv.Text;


                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_Adv;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Adv;
                worker.RunWorkerAsync();
                // Set right after the worker starts, so it records the items shown before this
                // page is added, not after.
                back_pages[back_pages.Count - 1].count = Pnl_Items_Adv.Children.Count;

            }



        }

        /// <summary>
        /// Fetches one page on the worker thread, choosing the query from the title snapshot: news
        /// titles first, then job or field-of-study titles, featured ads, the important list
        /// (fetched later), or a province by default.
        /// </summary>
        private void Worker_DoWork_Adv(object sender, DoWorkEventArgs e)
        {
            bool mode_news = false;


            #region" News "
            // Each listed news title passes its own code to rep.News_Code together with the
            // current offset; any other title goes on to the ad branches below.
            switch (adv_page_title)
            {
                case "اخبار استخدامی":
                    mode_news = true;


                    news_Items = rep.News_Code("1", start_adv);


                    break;
                case "اخبار کارمندان":
                    mode_news = true;
                    news_Items = rep.News_Code("4", start_adv);

                    break;

                case "اخبار کارگران":
                    mode_news = true;
                    news_Items = rep.News_Code("5", start_adv);

                    break;




                case "اخبار سراسری":
                    mode_news = true;

                    news_Items = rep.News_Code("2", start_adv);

                    break;



                case "اخبار بانک ها":
                    mode_news = true;
                    news_Items = rep.News_Code("3", start_adv);


                    break;




            }
            #endregion
            if (!mode_news)
            {



                // The match needs the keyword followed by a space. Jobs are searched first, and
                // only when no job matches is the title looked up as a field of study; just the
                // first match of either is used.
                if (adv_page_title.Contains("استخدام "))
                {
                    var p = rep.all_jobs(adv_page_title);
                    if (p != null)
                    {
                        if (p.Count == 0)
                        {
                            var q = rep.all_Major(adv_page_title);


                            // A title that names no field of study either leaves the list empty.
                            if (q != null && q.Count != 0)
                                adv_items_adv = rep.Advs_major(q[0].majorCode, start_adv).ToList();

                        }
                        else
                        {
                            adv_items_adv = rep.Advs_job(p[0].jobCode, start_adv).ToList();


                        }

                    }

                }
                else if (adv_page_title.Contains("آگهی های ویژه"))
                {

                    // Featured ads are paged by offset alone, with no lookup by title.
                    adv_items_adv = rep.Advs_vip(start_adv).ToList();

                }

                else if (adv_page_title.Contains("آگهی های مهم"))
                {
                }
                else
                {
                    // Any title not caught above is treated as a province name and only its first
                    // match is used.
                    var p = rep.all_provinces(adv_page_title);
                    // A title that names no province leaves the list empty.
                    if (p != null && p.Count != 0)
                    {
                        adv_items_adv = rep.Advs_city(p[0].pCode, start_adv).ToList();
                    }



                }
            }



        }

        /// <summary>
        /// Adds the fetched items to the panel and advances the offset. The work is queued with
        /// BeginInvoke, so the spinner is hidden and the list shown before the items are added.
        /// </summary>
        private void Worker_RunWorkerCompleted_Adv(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {

              

                    bool mode_news = false;


                    #region" toprint News code"
                    // Branches on the label text, read here on the UI thread, to match the branch
                    // the worker took with its snapshot of the same title.
                    switch (Lbl_Title_Adv.Text)
                    {
                        case "اخبار استخدامی":
                            mode_news = true;
                            // Params.connect is checked as well as the list, so a load that ran
                            // while offline shows the disconnect notice instead of an empty page.
                            if (news_Items != null && Params.connect)
                            {
                                foreach (var item in news_Items)
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title1, item.newsDate, item.newsLink, item.newsCode, this, false);
                                    Access.AddAdvCach(item.newsLink, item.title1, item.newsCode, false, item.newsDate);

                                }

                                // Example: the first page of 20 moves the offset from 0 to 20; if
                                // the next page returns 7, the offset becomes -1 and further
                                // scrolling loads nothing.
                                start_adv += 20;
                                if (news_Items.Count() < 20)
                                {

                                    start_adv = -1;
                                }
                                // Emptied after display so a later completion finds no leftover
                                // items.
                                news_Items.Clear();
                            }
                            else
                            {
                                Show_DisConnect();
                            }
                            break;




                        case "اخبار کارمندان":
                            mode_news = true;

                            if (news_Items != null && Params.connect)
                            {
                                foreach (var item in news_Items)
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title1, item.newsDate, item.newsLink, item.newsCode, this, false);
                                    Access.AddAdvCach(item.newsLink, item.title1, item.newsCode, false, item.newsDate);
                                }

                                start_adv += 20;
                                if (news_Items.Count() < 20)
                                {
                                    start_adv = -1;
                                }
                                news_Items.Clear();
                            }
                            else
                            {
                                Show_DisConnect();
                            }
                            break;

                        case "اخبار کارگران":
                            mode_news = true;

                            if (news_Items != null && Params.connect)
                            {
                                foreach (var item in news_Items)
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title1, item.newsDate, item.newsLink, item.newsCode, this, false);
                                    Access.AddAdvCach(item.newsLink, item.title1, item.newsCode, false, item.newsDate);
                                }

                                start_adv += 20;
                                if (news_Items.Count() < 20)
                                {
                                    start_adv = -1;
                                }
                                news_Items.Clear();
                            }
                            else
                            {
                                Show_DisConnect();
                            }
                            break;




                        case "اخبار سراسری":
                            mode_news = true;

                            if (news_Items != null && Params.connect)
                            {
                                foreach (var item in news_Items)
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title1, item.newsDate, item.newsLink, item.newsCode, this, false);
                                    Access.AddAdvCach(item.newsLink, item.title1, item.newsCode, false, item.newsDate);
                                }

                                start_adv += 20;
                                if (news_Items.Count() < 20)
                                {
                                    start_adv = -1;
                                }
                                news_Items.Clear();
                            }
                            else
                            {
                                Show_DisConnect();
                            }
                            break;




                        case "اخبار بانک ها":
                            mode_news = true;

                            if (news_Items != null && Params.connect)
                            {
                                foreach (var item in news_Items)
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title1, item.newsDate, item.newsLink, item.newsCode, this, false);
                                    Access.AddAdvCach(item.newsLink, item.title1, item.newsCode, false, item.newsDate);
                                }

                                start_adv += 20;
                                if (news_Items.Count() < 20)
                                {
                                    start_adv = -1;
                                }
                                news_Items.Clear();
                            }
                            else
                            {
                                Show_DisConnect();
                            }
                            break;




                    }
                    #endregion
                    if (!mode_news)
                    {

                  

                // Job and field-of-study results both arrive in adv_items_adv, so one branch
                // displays them; the last argument to Adv_News is true for ads and false for news.
                if (Lbl_Title_Adv.Text.Contains("استخدام "))
                        {
                            if (adv_items_adv != null && Params.connect)
                            {
                            foreach (var item in adv_items_adv)
                            {
                                new Adv_News(this.Pnl_Items_Adv, item.title, item.adDate, item.adLink, item.code.ToString(), this, true);
                                Access.AddAdvCach(item.adLink, item.title, item.code.ToString(), true, item.adDate);
                            }

                            start_adv += 20;
                            if (adv_items_adv.Count() < 20)
                            {
                                start_adv = -1;
                            }
                        }
                            else
                        {
                                Show_DisConnect();
                        }

                        // This return ends only the queued action, not the outer handler.
                        return;


                        }
                        else if (Lbl_Title_Adv.Text.Contains("آگهی های ویژه"))
                        {



                        if (adv_items_adv != null && Params.connect)
                        {
                            foreach (var item in adv_items_adv)
                            {
                                new Adv_News(this.Pnl_Items_Adv, item.title, item.adDate, item.adLink, item.code.ToString(), this, true);
                                Access.AddAdvCach(item.adLink, item.title, item.code.ToString(), true, item.adDate);
                            }

                            start_adv += 20;
                            if (adv_items_adv.Count() < 20)
                            {
                                start_adv = -1;
                            }
                        }
                        else
                        {
                            Show_DisConnect();
                        }




                        return;


                    }

                    else if (Lbl_Title_Adv.Text.Contains("آگهی های مهم"))
                        {
                        // The important list is fetched here on the UI thread in a single call,
                        // with no offset.
                        var iadv = rep.Important();
                        if (iadv != null && Params.connect)
                        {
                            foreach (var item in iadv)
                            {
                                // Each entry's date comes from the matching ad if there is one,
                                // otherwise from the matching news item; if neither exists the
                                // entry is shown with an empty date and empty code.
                                var list = rep.Adv_Info(item.link);
                                // A lookup that gets no answer ends the list as a lost connection.
                                if (list == null)
                                {
                                    Show_DisConnect();
                                    break;
                                }
                                if (list.Count == 0)
                                {
                                    var news = rep.News_Link(item.link);
                                    if (news == null)
                                    {
                                        Show_DisConnect();
                                        break;
                                    }
                                    if (news.Count == 0)
                                    {
                                        new Adv_News(this.Pnl_Items_Adv, item.title, "", item.link, "", this, true);
                                        Access.AddAdvCach(item.link, item.title, "", true, "");

                                    }
                                    else
                                    {
                                        new Adv_News(this.Pnl_Items_Adv, item.title, news[0].newsDate, item.link, "", this, true);
                                        Access.AddAdvCach(item.link, item.title, "", true, news[0].newsDate);
                                    }
                                }
                                else
                                {
                                    new Adv_News(this.Pnl_Items_Adv, item.title, list[0].adDate, item.link, "", this, true);
                                    Access.AddAdvCach(item.link, item.title, "", true, list[0].adDate);
                                }
                            }
                            // rep.Important takes no offset and gives the whole list at once, so
                            // the list ends here and scrolling asks for nothing more.
                            start_adv = -1;
                        }
                        else
                        {
                            Show_DisConnect();
                        }

                        



                    }

                    else
                        {
                        // The default province branch pages exactly like the featured and job
                        // branches.
                        if (adv_items_adv != null && Params.connect)
                        {
                            foreach (var item in adv_items_adv)
                            {
                                new Adv_News(this.Pnl_Items_Adv, item.title, item.adDate, item.adLink, item.code.ToString(), this, true);
                                Access.AddAdvCach(item.adLink, item.title, item.code.ToString(), true, item.adDate);
                            }

                            start_adv += 20;
                            if (adv_items_adv.Count() < 20)
                            {
                                start_adv = -1;
                            }
                        }
                        else
                        {
                            Show_DisConnect();
                        }



                        return;


                    }
                }


            }));
            // These run as soon as the action is queued, before the items are added.
            Pic_Wait_Adv.Visibility = Visibility.Hidden;
            Scr_Items_Adv.Visibility = Visibility.Visible;
            // The field holds the worker of the latest load, which is disposed once its results
            // are queued.
            worker.Dispose();
        }






        /// <summary>
        /// Gives the scroll viewer focus whenever the pointer moves over it.
        /// </summary>
        private void Scr_Items_Adv_MouseEnter(object sender, MouseEventArgs e)
        {
            Scr_Items_Adv.Focus();
        }


        #endregion

        #region "Adv_Page_Page"

        /// <summary>
        /// Leaves the detail page: pops the back stack and blanks the title and date. The spinner
        /// is left visible for the next load to replace.
        /// </summary>
        private void Img_Back_APage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
          

        Delete_Last_Back();
            Checking_Back();
            Pic_Wait_APage.Visibility = Visibility.Visible;


            Lbl_FirstTitle_APage.Text = "";
            Lbl_Date_APage.Text = "";

        }



        /// <summary>
        /// Every enable of the detail panel starts a fresh load of the ad at Params.address.
        /// </summary>
        private void Pnl_Adv_Page_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_Adv_Page.IsEnabled)
            {
                Lbl_FirstTitle_APage.Text = "";
                Pic_Wait_APage.Visibility = Visibility.Visible;
                Load_Data_APage();
            }
            Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// Cancels any running worker, clears the previous ad's data and blank-navigates the
        /// browser, then starts a new detail worker.
        /// </summary>
        private void Load_Data_APage()
        {
            try
            {
                


              
                Pic_Wait_APage.Visibility = Visibility.Visible;

                Pnl_Info_APage.Visibility = Visibility.Hidden;
                if (adv_items_apage == null)
                {
                    adv_items_apage = new List<adv>();

                }

                // Cancelling lets a detail worker that is still running stop resolving codes,
                // since its loops check CancellationPending.
                if (worker != null)
                {
                    worker.CancelAsync();
                   worker.Dispose();
                }
              
                adv_items_apage.Clear();
                // Navigating to about:blank removes the old ad's text while the new one loads.
                Web_APage.Navigate("about:blank");

                cities_APage.Clear();
                jobs_APage.Clear();
                majors_APage.Clear();
                worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                worker.DoWork += Worker_DoWork_APage;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted_APage;
                worker.RunWorkerAsync();
            }
            catch (Exception)
            {
            }




        }

        /// <summary>
        /// Fills the detail page from the first result, or reacts to a missing ad, then sets the
        /// bookmark icon and shows the panel.
        /// </summary>
        private void Worker_RunWorkerCompleted_APage(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {



                // A null result or a cleared Params.connect, both possible from the worker's
                // catch, ends in the disconnect notice.
                if (adv_items_apage == null || !Params.connect)
                {
                    Show_DisConnect();


                }
                else if (back_pages[back_pages.Count - 2].TabIndex == 10 && adv_items_apage.Count == 0)
                {
                    if (MessageBoxResult.Yes == MessageBox.Show("آگهی مورد نظر منقضی شده است. آیا می خواهید این آگهی از لیست علاقه مندی های شما حذف شود؟", "عدم وجود آگهی", MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign))
                    {
                        Access.DeleteFave(Params.address);
                    }
                    // The back handler uses neither argument, so null is passed for both.
                    Img_Back_APage_MouseLeftButtonUp(null, null);

                }
                else if (adv_items_apage.Count != 0 && !e.Cancelled)
                {
                    Lbl_FirstTitle_APage.Text = adv_items_apage[0].title;


                    Lbl_Date_APage.Text = adv_items_apage[0].adDate;



                    // fun.Convert_html turns the ad's matn field into the string the browser
                    // control renders.
                    Web_APage.NavigateToString(fun.Convert_html(adv_items_apage[0].matn));

                    // Each contact row and its separator are shown only when the field is not an
                    // empty string and are collapsed otherwise, so no blank rows remain.
                    if (adv_items_apage[0].tel != "")
                    {
                        Pnl_Tel_APage.Visibility = Visibility.Visible;
                        Pnl_TelSep_APage.Visibility = Visibility.Visible;
                        Lbl_Tel_APage.Text = adv_items_apage[0].tel;
                    }
                    else
                    {
                        Pnl_Tel_APage.Visibility = Visibility.Collapsed;
                        Pnl_TelSep_APage.Visibility = Visibility.Collapsed;
                    }

                    if (adv_items_apage[0].email != "")
                    {
                        Pnl_Email_APage.Visibility = Visibility.Visible;
                        Pnl_EmailSep_APage.Visibility = Visibility.Visible;
                        Lbl_Email_APage.Text = adv_items_apage[0].email;
                    }
                    else
                    {
                        Pnl_Email_APage.Visibility = Visibility.Collapsed;
                        Pnl_EmailSep_APage.Visibility = Visibility.Collapsed;
                    }

                    if (adv_items_apage[0].address != "")
                    {
                        Pnl_Address_APage.Visibility = Visibility.Visible;
                        Pnl_AddSep_APage.Visibility = Visibility.Visible;
                        Lbl_Address_APage.Text = adv_items_apage[0].address;
                    }
                    else
                    {
                        Pnl_Address_APage.Visibility = Visibility.Collapsed;
                        Pnl_AddSep_APage.Visibility = Visibility.Collapsed;
                    }

                    // title2 is also saved as Params.resume_address by the worker; a non-empty
                    // value shows the resume panel.
                    if (adv_items_apage[0].title2 != "")
                    {
                        Pnl_Resume_APage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Pnl_Resume_APage.Visibility = Visibility.Collapsed;
                    }
                    // Tags from the previous ad are removed before any are added.
                    Pnl_Tag_APage.Children.Clear();
                    // Tags come from the resolved title lists, not the raw codes; the key fields
                    // are checked again only to skip empty ones.
                    if (adv_items_apage[0].okeys != "" && adv_items_apage[0].okeys != null)
                    {
                        for (int i = 0; i < cities_APage.Count; i++)
                        {
                            if (e.Cancelled)
                            {
                                break;
                            }
                            new Tags(this.Pnl_Tag_APage, cities_APage[i], this.Pnl_Adv, this);

                        }
                    }

                    if (adv_items_apage[0].mkeys != "" && adv_items_apage[0].mkeys != null&& majors_APage != null)
                    {
                        for (int i = 0; i < majors_APage.Count; i++)
                        {
                            if (e.Cancelled)
                            {
                                break;
                            }
                            new Tags(this.Pnl_Tag_APage, majors_APage[i], this.Pnl_Adv, this);

                        }
                    }

                    if (adv_items_apage[0].jkeys != "" && adv_items_apage[0].jkeys != null && jobs_APage != null)
                    {
                        for (int i = 0; i < jobs_APage.Count; i++)
                        {
                            if (e.Cancelled)
                            {
                                break;
                            }
                            new Tags(this.Pnl_Tag_APage, jobs_APage[i], this.Pnl_Adv, this);

                        }
                    }
                }


               
                // Checked on every completion, even after an error, so the icon always matches the
                // current favourite state of Params.address.
                if (Access.isFav(Params.address))
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(@"pack://application:,,,/Images/ic_bookmark_on.png");

                    bitmap.EndInit();

                    this.Pic_Fav_APage.Source = bitmap;
                }
                else
                {
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.UriSource = new Uri(@"pack://application:,,,/Images/ic_bookmark_off.png");

                    bitmap.EndInit();

                    this.Pic_Fav_APage.Source = bitmap;
                }

                Pic_Wait_APage.Visibility = Visibility.Hidden;
                Pnl_Info_APage.Visibility = Visibility.Visible;
                Web_APage.IsEnabled = true;
            }));
            // Disposes whatever worker the field holds when this completion runs.
            worker.Dispose();


        }

        /// <summary>
        /// Loads the ad on the worker thread and resolves its comma-separated province,
        /// field-of-study and job codes into display titles.
        /// </summary>
        private void Worker_DoWork_APage(object sender, DoWorkEventArgs e)
        {



            try
            {
                // This local shadows the field, so cancellation is checked on the worker running
                // this call even if the field has since been replaced.
                BackgroundWorker worker = (BackgroundWorker)sender;
                adv_items_apage = rep.Adv_Info(Params.address).ToList();
                if (adv_items_apage != null && Params.connect)
                {
                    if (adv_items_apage.Count != 0)
                    {
                        // Stored for later use before any codes are resolved.
                        Params.resume_address = adv_items_apage[0].title2;

                        if (adv_items_apage[0].okeys != "" && adv_items_apage[0].okeys != null)
                        {
                            // Example: okeys "a,b" splits into two codes, so Province_Code runs
                            // twice and each found title is added.
                            string[] list = adv_items_apage[0].okeys.Split(',');
                            for (int i = 0; i < list.Count(); i++)
                            {
                                // A pending cancellation empties all three lists, so no partial
                                // tags are left for the completion handler.
                                if (worker.CancellationPending)
                                {
                                    cities_APage.Clear();
                                    jobs_APage.Clear();
                                    majors_APage.Clear();
                                    break;
                                }
                                var city = rep.Province_Code(list[i]).ToList();
                                // A code with no match adds nothing; when several match, only the
                                // first title is kept.
                                if (city.Count != 0) cities_APage.Add(city[0].pTitle);

                            }

                        }
                        if (adv_items_apage[0].mkeys != "" && adv_items_apage[0].mkeys != null)
                        {
                            string[] list = adv_items_apage[0].mkeys.Split(',');
                            for (int i = 0; i < list.Count(); i++)
                            {
                                if (worker.CancellationPending)
                                {
                                    cities_APage.Clear();
                                    jobs_APage.Clear();
                                    majors_APage.Clear();
                                    break;
                                }
                                var major = rep.Major_Code(list[i]).ToList();
                                if (major.Count != 0) majors_APage.Add(major[0].majorTitle);

                            }

                        }
                        if (adv_items_apage[0].jkeys != "" && adv_items_apage[0].jkeys != null)
                        {
                            string[] list = adv_items_apage[0].jkeys.Split(',');
                            for (int i = 0; i < list.Count(); i++)
                            {
                                if (worker.CancellationPending)
                                {
                                    cities_APage.Clear();
                                    jobs_APage.Clear();
                                    majors_APage.Clear();
                                    break;
                                }
                                var job = rep.Jobs_Code(list[i]).ToList();
                                if (job.Count != 0) jobs_APage.Add(job[0].jobTitle);

                            }

                        }
                    }

                }
            }
            catch (Exception)
            {
                // Any failure, such as a lookup that gets no answer, is reported as a lost
                // connection by clearing the shared flag. A code with no match is skipped above.
                Params.connect = false;
            }

        }

     
        /// <summary>
        /// Opens the current ad's web view when online, passing its title through Params.
        /// </summary>
        private void Pic_View_APage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            connect = fun.Connection();

            if (connect && !still_notconnect)
            {
                Params.title_web = Lbl_FirstTitle_APage.Text;
                // Back mode makes the list panel skip its reload and stop paging at the bottom
                // when the user comes back.
                Params.back_mode = true;
                MainTab.SelectedIndex = 13;
            }
            else
            {
                Show_DisConnect();
            }

        }

        #endregion
    }
}
