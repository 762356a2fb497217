/*
 * Drives the advanced-settings, notification-settings and favorites panels of the main window.
 * When the advanced-settings panel is enabled, the saved city, jobs, majors and gender in Params
 * are copied into *_set working copies, which the picker dialogs edit and the labels display.
 * Submitting validates the labels and the email, then a BackgroundWorker writes the user record
 * and copies the *_set values back into Params only on success. The completion handler reads the
 * shared rep_person, rep_email and IsValid fields set by that worker to choose its message and
 * refresh labels elsewhere in the window. The favorites panel resets its paging counters and
 * lists, then loads pages through Load_Data_Fav, which each list's scroll handler calls again when
 * the list reaches its bottom.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BrabeTra.DataBase.Tables;
using System.Reflection;
using BrabeTra.Ext_Class;

namespace BrabeTra.View
{
    public partial class MainWindow
    {
        #region
        /// <summary>
        /// Runs on both enable and disable. On enable it seeds the editable *_set copies from the
        /// committed Params values, so picker edits stay apart from Params until a submit succeeds.
        /// On disable only g_your is reset to the committed gender.
        /// </summary>
        private void Pnl_SetAdv_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Cursor = Cursors.Arrow;
            if (Pnl_SetAdv.IsEnabled)
            {
                // The pickers write the *_set fields and the labels read them;
                // Worker_DoWork_Submit copies them back into Params only after the server reports
                // success.
                Params.city_set = Params.city;
                Params.city_code_set = Params.city_code;
                Params.jobs_set = Params.jobs;
                Params.jobs_code_set = Params.jobs_code;
                Params.majors_set = Params.majors;
                Params.majors_code_set = Params.majors_code;
                g_your = Params.gender;
                // An empty city shows the not-selected placeholder. Btn_Submit_SetAdv_Click later
                // compares label text against this same placeholder string to detect a missing
                // choice, so the two strings must stay identical.
                if (Params.city_set == "")
                    Lbl_State_SetAdv.Text = "انتخاب نشده";
                else
                    Lbl_State_SetAdv.Text = Params.city_set;
                // Jobs are joined with " , " between items and nothing after the last, so entries
                // A, B, C give "A , B , C". A null or empty list falls back to the placeholder.
                // Count() is the LINQ extension and is evaluated again on each loop pass.
                if (Params.jobs_set == null || Params.jobs_set.Count() == 0)
                    Lbl_Job_SetAdv.Text = "انتخاب نشده";
                else
                {
                    Lbl_Job_SetAdv.Text = "";
                    for (int i = 0; i < Params.jobs_set.Count(); i++)
                    {
                        if (i == Params.jobs_set.Count() - 1)
                            Lbl_Job_SetAdv.Text += Params.jobs_set[i];
                        else
                            Lbl_Job_SetAdv.Text += Params.jobs_set[i] + " , ";
                    }
                }
                // Majors follow the same join and placeholder rule as jobs.
                if (Params.majors_set == null || Params.majors_set.Count() == 0)
                    Lbl_Major_SetAdv.Text = "انتخاب نشده";
                else
                {
                    Lbl_Major_SetAdv.Text = "";
                    for (int i = 0; i < Params.majors_set.Count(); i++)
                    {
                        if (i == Params.majors_set.Count() - 1)
                            Lbl_Major_SetAdv.Text += Params.majors_set[i];
                        else
                            Lbl_Major_SetAdv.Text += Params.majors_set[i] + " , ";
                    }
                }
                // A radio button is checked only when g_your equals its gender string. If g_your
                // matches none of the three, no button is checked and submit stops with the gender
                // message.
                if (g_your == "همه")
                    Rbtn_All.IsChecked = true;

                if (g_your == "مرد")
                    Rbtn_Male.IsChecked = true;

                if (g_your == "زن")
                    Rbtn_Female.IsChecked = true;

                // Gives the email box left-to-right flow and black text, the same state the
                // GotFocus handler sets when it clears the placeholder.
                Txt_Email_SetAdv.Text = Params.email;
                Txt_Email_SetAdv.FlowDirection = FlowDirection.LeftToRight;
                Txt_Email_SetAdv.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
            else
                g_your = Params.gender;
        }

        /// <summary>
        /// Opens the province picker only while connected, with the "set" mode argument. After the
        /// modal dialog closes, the label is refreshed from Params.city_set, so the picker is
        /// expected to leave its choice there. The window is dimmed to 0.7 opacity while the dialog
        /// is open.
        /// </summary>
        private void Lbl_State_Set_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                var picker = new SearchFieldsWindow(this, "انتخاب استان", "normal", "set");
                Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                Opacity = 1;
                if (Params.city_set == "")
                    Lbl_State_SetAdv.Text = "انتخاب نشده";
                else
                    Lbl_State_SetAdv.Text = Params.city_set;
            }
        }

        /// <summary>
        /// Same flow as the province picker, but for jobs. The label is rebuilt from
        /// Params.jobs_set with the same " , " join used when the panel opens.
        /// </summary>
        private void Lbl_Job_Set_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                var picker = new SearchFieldsWindow(this, "انتخاب شغل", "normal", "set");
                Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                Opacity = 1;
                if (Params.jobs_set == null || Params.jobs_set.Count() == 0)
                    Lbl_Job_SetAdv.Text = "انتخاب نشده";
                else
                {
                    Lbl_Job_SetAdv.Text = "";
                    for (int i = 0; i < Params.jobs_set.Count(); i++)
                    {
                        if (i == Params.jobs_set.Count() - 1)
                            Lbl_Job_SetAdv.Text += Params.jobs_set[i];
                        else
                            Lbl_Job_SetAdv.Text += Params.jobs_set[i] + " , ";
                    }
                }
            }
        }

        /// <summary>
        /// Same flow again for majors, rebuilding the label from Params.majors_set.
        /// </summary>
        private void Lbl_Major_Set_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (connect && !still_notconnect)
            {
                var picker = new SearchFieldsWindow(this, "انتخاب رشته تحصیلی", "normal", "set");
                Opacity = 0.7;
                picker.ShowDialog();
                picker.Dispose();
                Opacity = 1;
                if (Params.majors_set == null || Params.majors_set.Count() == 0)
                    Lbl_Major_SetAdv.Text = "انتخاب نشده";
                else
                {
                    Lbl_Major_SetAdv.Text = "";
                    for (int i = 0; i < Params.majors_set.Count(); i++)
                    {
                        if (i == Params.majors_set.Count() - 1)
                            Lbl_Major_SetAdv.Text += Params.majors_set[i];
                        else
                            Lbl_Major_SetAdv.Text += Params.majors_set[i] + " , ";
                    }
                }
            }
        }

        /// <summary>
        /// Rechecks the connection first; when offline, Show_DisConnect runs and nothing is
        /// validated. The checks run in this order: province, then at least one job or major, then
        /// a gender button, then a non-empty, non-placeholder email, then IsValidEmail. The first
        /// failing check shows its message and stops, and the worker starts only when all of them
        /// pass.
        /// </summary>
        private void Btn_Submit_SetAdv_Click(object sender, RoutedEventArgs e)
        {
            connect = fun.Connection();
            if (connect && !still_notconnect)
            {
                var send = false;
                if (Lbl_State_SetAdv.Text == "انتخاب نشده")
                    MessageBox.Show("لطفاً یک استان را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                else if (Lbl_Job_SetAdv.Text == "انتخاب نشده" && Lbl_Major_SetAdv.Text == "انتخاب نشده")
                    MessageBox.Show("لطفاً حداقل یک شغل و یا رشته را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                else if (Rbtn_All.IsChecked == false && Rbtn_Male.IsChecked == false && Rbtn_Female.IsChecked == false)
                    MessageBox.Show("لطفاً جنسیت مورد نظر را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                else
                    send = true;
                if (send == true)
                {
                    // Both an empty box and the grey placeholder text count as no email.
                    if (Txt_Email_SetAdv.Text != "" && Txt_Email_SetAdv.Text != "ایمیل را وارد کنید ...")
                    {
                        if (IsValidEmail(Txt_Email_SetAdv.Text))
                        {
                            // g_your takes the checked button's Content text, and the worker sends
                            // that string as the gender.
                            if (Convert.ToBoolean(Rbtn_All.IsChecked))
                                g_your = Rbtn_All.Content.ToString();

                            if (Convert.ToBoolean(Rbtn_Male.IsChecked))
                                g_your = Rbtn_Male.Content.ToString();

                            if (Convert.ToBoolean(Rbtn_Female.IsChecked))
                                g_your = Rbtn_Female.Content.ToString();

                            // email_submit is captured here on the UI thread, and the worker reads
                            // this field instead of the text box.
                            email_submit = Txt_Email_SetAdv.Text;
                            // All three result codes are set to -1 before the worker starts. If
                            // the worker throws before assigning them, rep_person stays -1 and
                            // IsValid stays -1, and the completion handler shows its failure
                            // message.
                            rep_person = rep_email = IsValid = -1;
                            users.Clear();
                            Grd_Wait.Visibility = Visibility.Visible;
                            Lbl_Wait.Text = "در حال ذخیره سازی اطلاعات ....";
                            Lbl_Wait.Visibility = Visibility.Visible;
                            // Each submit creates a new worker and stores it in the shared worker
                            // field. The completion handler disposes it, and Load_Data_Fav reuses
                            // the same field.
                            worker = new BackgroundWorker();
                            worker.WorkerSupportsCancellation = true;
                            worker.DoWork += Worker_DoWork_Submit;
                            worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Submit;
                            worker.RunWorkerAsync();
                        }
                        else
                            MessageBox.Show("ایمیل وارد شده نامعتبر است", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    }
                    else
                        MessageBox.Show("لطفاً ایمیل خود را وارد کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                }
                Cursor = Cursors.Arrow;
            }
            else
                Show_DisConnect();
        }

        /// <summary>
        /// Runs after Worker_DoWork_Submit finishes. The result handling is queued to the
        /// dispatcher, while this handler hides the wait overlay and disposes the worker directly.
        /// The three branches cover a new user with a new email, a new user with an existing email,
        /// and an existing user, and each does the same work. On IsValid == 1 it copies the chosen
        /// province, jobs and majors into the your-fields and labels, calls addPersonAccess and
        /// EditNotyAccess(0), and may call Show_NewAdv. Any other value shows the failure message.
        /// </summary>
        private void Worker_RunWorkerCompleted_Submit(object sender, RunWorkerCompletedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (rep_person == 0)
                {
                    if (rep_email == 0)
                    {
                        if (IsValid == 1)
                        {
                            // A chained assignment: the SetAdv label text flows right to left into
                            // Lbl_State_Your, then Lbl_State, then c_your, so all four end up
                            // holding the same string.
                            c_your = Lbl_State.Text = Lbl_State_Your.Text = Lbl_State_SetAdv.Text;
                            j_your = Lbl_Job.Text = Lbl_Job_Your.Text = Lbl_Job_SetAdv.Text;
                            m_your = Lbl_Major.Text = Lbl_Major_Your.Text = Lbl_Major_SetAdv.Text;
                            addPersonAccess();
                            MessageBox.Show("تنظیمات شما با موفقیت ثبت شد\nهمینک از قسمت آگهی های مرتبط، قادر به مشاهده آگهی های مرتبط با تنظیماتتان خواهید بود", "تایید", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.RightAlign);

                            // This handler passes 0 to EditNotyAccess, while the
                            // notification-settings submit calls it without an argument.
                            EditNotyAccess(0);
                            // The worker sets new_adv from rep.related only on success. The value
                            // -1 means no new advertisement to show, and show_update must also be
                            // true before Show_NewAdv runs.
                            if (new_adv != -1 && show_update == true)
                                Show_NewAdv(new_adv);

                        }
                        else
                            MessageBox.Show("ارسال اطلاعات با اشکال مواجه شده است", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        if (IsValid == 1)
                        {
                            {
                                c_your = Lbl_State.Text = Lbl_State_Your.Text = Lbl_State_SetAdv.Text;
                                j_your = Lbl_Job.Text = Lbl_Job_Your.Text = Lbl_Job_SetAdv.Text;
                                m_your = Lbl_Major.Text = Lbl_Major_Your.Text = Lbl_Major_SetAdv.Text;
                                addPersonAccess();
                                MessageBox.Show("تنظیمات شما با موفقیت ثبت شد\nهمینک از قسمت آگهی های مرتبط، قادر به مشاهده آگهی های مرتبط با تنظیماتتان خواهید بود", "تایید", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.RightAlign);

                                EditNotyAccess(0);
                                if (new_adv != -1 && show_update == true)
                                    Show_NewAdv(new_adv);
                            }
                        }
                        else
                            MessageBox.Show("ارسال اطلاعات با اشکال مواجه شده است", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                    }
                }
                else
                {
                    if (IsValid == 1)
                    {
                        c_your = Lbl_State.Text = Lbl_State_Your.Text = Lbl_State_SetAdv.Text;
                        j_your = Lbl_Job.Text = Lbl_Job_Your.Text = Lbl_Job_SetAdv.Text;
                        m_your = Lbl_Major.Text = Lbl_Major_Your.Text = Lbl_Major_SetAdv.Text;
                        addPersonAccess();
                        MessageBox.Show("تنظیمات شما با موفقیت ثبت شد\nهمینک از قسمت آگهی های مرتبط، قادر به مشاهده آگهی های مرتبط با تنظیماتتان خواهید بود", "تایید", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.RightAlign);

                        EditNotyAccess(0);
                        if (new_adv != -1 && show_update == true)
                            Show_NewAdv(new_adv);
                    }
                    else
                        MessageBox.Show("ارسال اطلاعات با اشکال مواجه شده است", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.RightAlign);
                }
            }));

            Grd_Wait.Visibility = Visibility.Hidden;
            Lbl_Wait.Visibility = Visibility.Hidden;
            worker.Dispose();
        }

        /// <summary>
        /// Background side of the submit. It loads rep.setting into set, then looks up rep.person
        /// by the current Params.userID. If that returns 0, it looks up the submitted email: a
        /// second 0 adds a new record with status 1, and otherwise the existing id for that email
        /// is adopted and the record updated. A nonzero first lookup updates the record under the
        /// current id. Any exception sets Params.connect to false.
        /// </summary>
        private void Worker_DoWork_Submit(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The Shamsi date, time of day, OS string and assembly version are gathered once
                // and passed to whichever add or update call runs.
                var date = fun.ShamsiDate();
                var ptime = DateTime.Now.TimeOfDay.ToString();
                var os = Environment.OSVersion.ToString();
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                set = rep.setting().ToList();
                rep_person = rep.person(Params.userID);

                if (rep_person == 0)
                {
                    rep_email = rep.person(email_submit);

                    if (rep_email == 0)
                    {
                        status = 1;
                        IsValid = rep.AddUserInformation(os, date, ptime, version, email_submit, g_your, status);

                        if (IsValid == 1)
                        {
                            // The working *_set values are committed into Params only after
                            // IsValid == 1. On any other result Params keeps the previous
                            // selection.
                            Params.city = Params.city_set;
                            Params.city_code = Params.city_code_set;
                            Params.jobs = Params.jobs_set;
                            Params.jobs_code = Params.jobs_code_set;
                            Params.majors = Params.majors_set;
                            Params.majors_code = Params.majors_code_set;
                            Params.gender = g_your;

                            // After a successful save, users is reloaded for the submitted email
                            // and new_adv is fetched for the chosen gender. The completion handler
                            // reads new_adv.
                            users = rep.User_Email(email_submit).ToList();

                            new_adv = rep.related(g_your);
                        }
                    }
                    else
                    {
                        // The email already belongs to a user, so that user's id from the first
                        // list entry becomes Params.userID before the update call.
                        List<users> id_person = rep.User_Email(email_submit);

                        if (id_person == null)
                            Show_DisConnect();
                        else
                        {
                            Params.userID = id_person[0].userID;

                            IsValid = rep.AddAndEditUserInformation(Params.userID, os, date, ptime, version, email_submit, g_your, status);

                            if (IsValid == 1)
                            {
                                Params.city = Params.city_set;
                                Params.city_code = Params.city_code_set;
                                Params.jobs = Params.jobs_set;
                                Params.jobs_code = Params.jobs_code_set;
                                Params.majors = Params.majors_set;
                                Params.majors_code = Params.majors_code_set;
                                Params.gender = g_your;

                                users = rep.User_Email(email_submit).ToList();
                                new_adv = rep.related(g_your);
                            }
                        }
                    }
                }
                else
                {
                    IsValid = rep.AddAndEditUserInformation(Params.userID, os, date, ptime, version, email_submit, g_your, status);

                    if (IsValid == 1)
                    {
                        Params.city = Params.city_set;
                        Params.city_code = Params.city_code_set;
                        Params.jobs = Params.jobs_set;
                        Params.jobs_code = Params.jobs_code_set;
                        Params.majors = Params.majors_set;
                        Params.majors_code = Params.majors_code_set;
                        Params.gender = g_your;

                        users = rep.User_Email(email_submit).ToList();
                        new_adv = rep.related(g_your);
                    }
                }
            }
            catch (Exception)
            {
                Params.connect = false;
            }
        }

        /// <summary>
        /// Clears the placeholder when the box gains focus and switches it to left-to-right black
        /// text. fun.SetLang_English runs on every focus, whether or not the placeholder was
        /// present.
        /// </summary>
        private void Txt_Email_SetAdv_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Txt_Email_SetAdv.Text == "ایمیل را وارد کنید ...")
            {
                Txt_Email_SetAdv.Text = "";
                Txt_Email_SetAdv.FlowDirection = FlowDirection.LeftToRight;
                Txt_Email_SetAdv.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }

            fun.SetLang_English();
        }

        /// <summary>
        /// Restores the grey, right-to-left placeholder only when the box is left empty. The submit
        /// check treats this exact string as no email.
        /// </summary>
        private void Txt_Email_SetAdv_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Txt_Email_SetAdv.Text == "")
            {
                Txt_Email_SetAdv.Text = "ایمیل را وارد کنید ...";
                Txt_Email_SetAdv.FlowDirection = FlowDirection.RightToLeft;
                Txt_Email_SetAdv.Foreground = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
            }
        }
        #endregion

        #region
        /// <summary>
        /// Back button: clears the data, drops the last history entry, then navigates according to
        /// what remains. The favorites back button uses the same three calls in the same order.
        /// </summary>
        private void Img_Back_Setting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }

        private void Pnl_Setting_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void Btn_Submit_Set_Click(object sender, RoutedEventArgs e)
        {
            // The interval must be 120 to 999 seconds. Anything outside that, or text that is not a
            // number, is reset to 120.
            int interval;
            if (!int.TryParse(NumUD_Set.Text, out interval) || interval < 120 || interval > 999)
            {
                // The box is reset before the message appears, so clicking submit again sends the
                // default of 120.
                NumUD_Set.Text = "120";
                MessageBox.Show("لطفا زمان به روزرسانی را بین 120 تا 999 ثانیه وارد نمایید", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
                EditNotyAccess();
        }
        #endregion

        #region
        private void Img_Back_Fav_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clear_Data();
            Delete_Last_Back();
            Checking_Back();
        }

        /// <summary>
        /// On enable, both paging offsets are zeroed and both lists emptied and scrolled to the top
        /// before loading, so each visit starts from the first page. The last history entry is
        /// marked as showing the advertisements list.
        /// </summary>
        private void Pnl_Favorite_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Pnl_Favorite.IsEnabled)
            {
                start_fav_new = start_fav_adv = 0;

                Pnl_Adv_Items.Children.Clear();
                Pnl_News_Items.Children.Clear();

                Scr_Adv_Items.ScrollToHome();
                Scr_News_Items.ScrollToHome();

                Lbl_No_Adv.Visibility = Lbl_No_News.Visibility = Scr_News_Items.Visibility = Scr_Adv_Items.Visibility = Visibility.Hidden;
                Pic_Wait_Fav.Visibility = Visibility.Visible;
                // back_pages must hold at least one entry here. Its last entry records which list
                // and scroll offset to restore.
                back_pages[back_pages.Count - 1].Title_Adv = "Scr_Adv_Items";
                Load_Data_Fav();
            }

            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Records the current offset and list name in the last history entry on every scroll
        /// change. The next page is requested when the view is at the bottom, the list is not
        /// empty, and the offset is not 0. The offset check keeps a list that fits without
        /// scrolling, where the offset and ScrollableHeight are both 0, from counting as at the
        /// bottom.
        /// </summary>
        private void Scr_Adv_Items_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            back_pages[back_pages.Count - 1].scroll = scrollViewer.VerticalOffset;
            back_pages[back_pages.Count - 1].Title_Adv = "Scr_Adv_Items";
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight && Pnl_Adv_Items.Children.Count != 0 && scrollViewer.VerticalOffset != 0)
                Load_Data_Fav();
        }

        /// <summary>
        /// Mirror of the advertisements scroll handler for the news list, with the same
        /// bottom-of-list rule and history update.
        /// </summary>
        private void Scr_News_Items_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            back_pages[back_pages.Count - 1].scroll = scrollViewer.VerticalOffset;
            back_pages[back_pages.Count - 1].Title_Adv = "Scr_News_Items";
            if (scrollViewer.VerticalOffset == scrollViewer.ScrollableHeight && Pnl_News_Items.Children.Count != 0 && scrollViewer.VerticalOffset != 0)
                Load_Data_Fav();
        }

        /// <summary>
        /// Switches to the advertisements tab. It gives that label a top border and an orange
        /// background, resets the news label to green with no border, and hides the news list. It
        /// then shows either the advertisement list or its empty message, depending on whether any
        /// items are loaded.
        /// </summary>
        private void Lbl_Adv_Fav_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            back_pages[back_pages.Count - 1].Title_Adv = "Scr_Adv_Items";
            Lbl_No_News.Visibility = Visibility.Hidden;
            Scr_News_Items.Visibility = Visibility.Hidden;
            Lbl_Adv_Fav.BorderThickness = new Thickness(0, 5, 0, 0);
            Lbl_Adv_Fav.Background = new SolidColorBrush(Color.FromArgb(255, 211, 94, 32));
            Lbl_News_Fav.BorderThickness = new Thickness(0);
            Lbl_News_Fav.Background = new SolidColorBrush(Color.FromArgb(255, 0, 130, 65));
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

        /// <summary>
        /// Switches to the news tab, swapping the highlight colours and border used by the
        /// advertisements handler. It shows the news list or its empty message depending on whether
        /// any items are loaded.
        /// </summary>
        private void Lbl_News_Fav_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            back_pages[back_pages.Count - 1].Title_Adv = "Scr_News_Items";
            Lbl_No_Adv.Visibility = Visibility.Hidden;
            Scr_Adv_Items.Visibility = Visibility.Hidden;
            Lbl_Adv_Fav.BorderThickness = new Thickness(0);
            Lbl_Adv_Fav.Background = new SolidColorBrush(Color.FromArgb(255, 0, 130, 65));
            Lbl_News_Fav.BorderThickness = new Thickness(0,5,0,0);
            Lbl_News_Fav.Background = new SolidColorBrush(Color.FromArgb(255, 211, 94, 32));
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

        /// <summary>
        /// Hides both lists and empty messages and shows the wait image, then starts
        /// Worker_DoWork_Fav with Worker_RunWorkerCompleted_Fav as its completion handler. The
        /// panel-enable handler resets start_fav_adv and start_fav_new to 0 before calling this;
        /// the scroll handlers call it without resetting them.
        /// </summary>
        private void Load_Data_Fav()
        {
            Lbl_No_Adv.Visibility = Lbl_No_News.Visibility = Scr_News_Items.Visibility = Scr_Adv_Items.Visibility = Visibility.Hidden;
            Pic_Wait_Fav.Visibility = Visibility.Visible;
            // This replaces the shared worker field, which the advanced-settings submit also uses.
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork_Fav;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted_Fav;
            worker.RunWorkerAsync();
        }
        #endregion
    }
}
