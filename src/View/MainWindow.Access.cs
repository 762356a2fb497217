/*
 * Keeps the main window's profile and notification settings in two text files under
 * Params.data_path/Brabetra/Content, one brace-wrapped record per line with fields separated by
 * "|*". loadPerson reads the stored profile into the labels, the radio buttons and Params. It can
 * start a BackgroundWorker that looks the e-mail up through rep; when that finishes, the userID is
 * resolved and EditPersonAccess rewrites the profile file. AddNotyAccess loads the settings record
 * into the controls and EditNotyAccess saves it back, while the count overload stores the
 * advert-count baseline that Show_NewAdv compares against. These methods share state through
 * c_your, j_your, m_your, g_your, users, email_load, worker_user and Diff_NewAdv.
 */
using BrabeTra.DataBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Net.NetworkInformation;
using BrabeTra.DataBase.UserData;
using setting = BrabeTra.DataBase.UserData.setting;
using BrabeTra.DataBase.Tables;
using BrabeTra.Ext_Class;
using System.Windows.Controls;
using System.Windows.Media;
using WinForms = System.Windows.Forms;
using Microsoft.Win32;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Access

        /// <summary>
        /// Fills the profile controls and Params from the stored person records. A null list is
        /// treated as a lost connection, and an empty list switches MainTab to tab index 5 instead.
        /// </summary>
        public void loadPerson()
        {
            var Person = Access.Load_Person();

            if (Person == null)
            {
                Show_DisConnect();
                return;
            }
            if (Person.Count() > 0)
            {
                // Refreshes only when a stored name differs from what the settings labels already
                // show, so calling it again with unchanged data does nothing, including no new
                // lookup.
                if (Lbl_State_SetAdv.Text != Person[0].ostan ||
                    Lbl_Job_SetAdv.Text != Person[0].shoghl ||
                    Lbl_Major_SetAdv.Text != Person[0].reshte)
                {
                    #region Set From DataBase

                    Txt_Email_SetAdv.Text = Person[0].email;
                    Txt_Email_SetAdv.FlowDirection = FlowDirection.LeftToRight;
                    Txt_Email_SetAdv.Foreground = new SolidColorBrush(new System.Windows.Media.Color()
                    {
                        A = 255,
                        R = 0,
                        G = 0,
                        B = 0
                    }); // از دیتابیس گرفته شده .

                    // An empty stored value shows the placeholder label but leaves the matching
                    // *_your field empty, so the placeholder text never reaches Params or the
                    // saved file.
                    if (Person[0].ostan == "")
                    {
                        Lbl_State_SetAdv.Text = "انتخاب نشده";
                        c_your = "";
                    }
                    else
                    {
                        Lbl_State_SetAdv.Text = Person[0].ostan;
                        c_your = Lbl_State_SetAdv.Text;
                    }

                    if (Person[0].shoghl == "")
                    {
                        Lbl_Job_SetAdv.Text = "انتخاب نشده";
                        j_your = "";
                    }
                    else
                    {
                        Lbl_Job_SetAdv.Text = Person[0].shoghl;
                        j_your = Lbl_Job_SetAdv.Text;
                    }

                    if (Person[0].reshte == "")
                    {
                        Lbl_Major_SetAdv.Text = "انتخاب نشده";
                        m_your = "";
                    }
                    else
                    {
                        Lbl_Major_SetAdv.Text = Person[0].reshte;
                        m_your = Lbl_Major_SetAdv.Text;
                    }

                    Params.email = Person[0].email;
                    // Record 0 holds the display names and record 1 the matching codes, so a
                    // second record is read whenever the first exists.
                    Params.city_code = Person[1].ostan;
                    Params.jobs_code = Person[1].shoghl;
                    Params.majors_code = Person[1].reshte;
                    Params.gender = Person[0].jensiat;

                    Lbl_State_Your.Text = Lbl_State.Text = Lbl_State_SetAdv.Text;
                    Lbl_Job_Your.Text = Lbl_Job.Text = Lbl_Job_SetAdv.Text;
                    Lbl_Major_Your.Text = Lbl_Major.Text = Lbl_Major_SetAdv.Text;

                    g_your = Person[0].jensiat;
                    // A stored gender matching none of the three cases leaves every radio button
                    // as it was, though g_your still takes the stored value.
                    switch (Person[0].jensiat)
                    {
                        case "همه":
                            Rbtn_All.IsChecked = true;
                            break;
                        case "مرد":
                            Rbtn_Male.IsChecked = true;
                            break;
                        case "زن":
                            Rbtn_Female.IsChecked = true;
                            break;
                    }
                    #endregion

                    // A userID of -1 means the account is not resolved yet, so the e-mail is
                    // looked up off the UI thread and the completion handler stores the result.
                    if (Person[0].userID == -1)
                    {
                        email_load = Params.email;
                        worker_user = new BackgroundWorker();
                        worker_user.DoWork += Worker_DoWork_User;
                        worker_user.RunWorkerCompleted += Worker_RunWorkerCompleted_User;
                        worker_user.RunWorkerAsync();
                    }
                    else
                        Params.userID = Person[0].userID;

                    #region Array Code
                    Params.city = c_your.Trim();
                    // Jobs and majors are comma-separated lists. For example "a, b,,c" splits to
                    // "a", " b", "c" (empty entries dropped) and trims to "a", "b", "c"; an empty
                    // string gives a zero-length array.
                    string[] jobs = j_your.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    Params.jobs = new string[jobs.Count()];
                    for (int i = 0; i < jobs.Count(); i++)
                        Params.jobs[i] = jobs[i].Trim();

                    string[] majors = m_your.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    Params.majors = new string[majors.Count()];
                    for (int i = 0; i < majors.Count(); i++)
                        Params.majors[i] = majors[i].Trim();
                    #endregion

                    // With a non-empty e-mail and userID -1, this starts a second lookup and
                    // replaces worker_user while the first may still be running; both completions call
                    // EditPersonAccess.
                    if (Txt_Email_SetAdv.Text != "")
                    {
                        email_load = Params.email;
                        worker_user = new BackgroundWorker();
                        worker_user.DoWork += Worker_DoWork_User;
                        worker_user.RunWorkerCompleted += Worker_RunWorkerCompleted_User;
                        worker_user.RunWorkerAsync();
                    }
                }
                
            }
            else
                MainTab.SelectedIndex = 5;
        }

        /// <summary>
        /// Runs after the lookup. If users is null or the connection flag is false it shows the
        /// disconnect view; otherwise it takes the first match's userID, or -1 for no match, and
        /// persists it through EditPersonAccess.
        /// </summary>
        private void Worker_RunWorkerCompleted_User(object sender, RunWorkerCompletedEventArgs e)
        {
            if (users != null && Params.connect == true)
            {
                Params.userID = users.Count == 0 ? -1 : users[0].userID;
                EditPersonAccess();
            }
            else
                Show_DisConnect();
        }

        private void Worker_DoWork_User(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a worker thread. On failure users keeps its earlier value, so the
                // completion handler relies on Params.connect being false to notice the failure.
                users = rep.User_Email(email_load).ToList();
            }
            catch (Exception)
            {
                Params.connect = false;
            }
        }

        /// <summary>
        /// Saves the profile typed in the settings tab, using the userID from the last lookup.
        /// Unlike EditPersonAccess it takes the e-mail from the text box and the gender from
        /// g_your, and it reports errors in a message box.
        /// </summary>
        public void addPersonAccess()
        {
            try
            {
                if (users != null && Params.connect == true)
                {
                    if (users.Count == 0)
                        Params.userID = -1;
                    else
                        Params.userID = users[0].userID;

                    Params.email = Txt_Email_SetAdv.Text;

                    // ID 1 carries the names and ID 2 the codes, matching the order in which
                    // loadPerson reads Person[0] and Person[1].
                    List<person> personList = new List<person>()
                {
                new person(1, Txt_Email_SetAdv.Text, c_your, j_your, m_your, g_your, Params.userID),
                new person(2, Txt_Email_SetAdv.Text, Params.city_code, Params.jobs_code, Params.majors_code, g_your, Params.userID) };

                    string[] lines = new string[personList.Count];
                    int i = 0;
                    foreach (person p in personList)
                    {
                        lines[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}",
                            p.ID, p.email, p.ostan, p.shoghl, p.reshte, p.jensiat, p.userID) + "}";
                        i++;
                    }
                    // WriteAllLines replaces the whole file, so both records are always rewritten
                    // together.
                    File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
                }
                else
                    Show_DisConnect();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }
        /// <summary>
        /// Rewrites the profile from Params and the *_your fields without touching the UI. Any
        /// exception is swallowed, which leaves the previous file in place.
        /// </summary>
        public void EditPersonAccess()
        {
            try
            {
                #region a
                List<person> personList = new List<person>()
                {
                new person(1, Params.email, c_your, j_your, m_your, Params.gender, Params.userID),
                new person(2, Params.email, Params.city_code, Params.jobs_code, Params.majors_code, Params.gender, Params.userID) };

                string[] lines = new string[personList.Count];
                int i = 0;
                foreach (person p in personList)
                {
                    lines[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}",
                        p.ID, p.email, p.ostan, p.shoghl, p.reshte, p.jensiat, p.userID) + "}";
                    i++;
                }
                #endregion
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves the settings tab as a single record with ID 1, keeping the stored count and
        /// forcing the last field to false.
        /// </summary>
        public void EditNotyAccess()
        {
            try
            {
                bool notify = false, auto_start = false;
                // IsChecked is a nullable bool, so an indeterminate (null) checkbox counts as
                // false here.
                if (Chb_Noti_Set.IsChecked == true)
                    notify = true;
                if (Chb_AutoStart_Set.IsChecked == true)
                    auto_start = true;

                // The stored count is carried over so that saving the options does not reset the
                // advert baseline; with no stored record it starts at 0.
                var data = Access.Load_Setting();
                int count = 0;
                if (data.Count != 0)
                    count = data[0].count;

                #region a
                // int.Parse throws on a non-numeric interval, so nothing is written and the
                // exception message is shown instead of the success message.
                List<setting> settingList = new List<setting>()
                {new setting(1, notify, int.Parse(NumUD_Set.Text), auto_start, count, false)
                 };

                string[] lines = new string[settingList.Count];
                int i = 0;
                foreach (setting s in settingList)
                {
                    lines[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}",
                        1, s.notification.ToString(), s.updt, s.auto_Run.ToString(), s.count, s.open) + "}";
                    i++;
                }
                #endregion
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", lines);

                MessageBox.Show("ثبت با موفقیت انجام شد");
                // The startup setting is applied only after the file is written and the success
                // message has been closed.
                SetStartup();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Stores count as the new baseline in every stored settings line and keeps their other
        /// fields. With no stored settings it writes an empty file.
        /// </summary>
        public void EditNotyAccess(int count)
        {
            #region Notify Init
            try
            {
                var data = Access.Load_Setting();

                #region a
                string[] lines = new string[data.Count];
                int i = 0;
                foreach (setting s in data)
                {
                    lines[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}",
                        1, s.notification.ToString(), s.updt, s.auto_Run.ToString(), count, s.open) + "}";
                    i++;
                }
                #endregion
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", lines);
                // Cleared only once the new baseline is stored.
                Diff_NewAdv = 0;
            }
            catch (Exception)
            {
            }
            #endregion
        }

        /// <summary>
        /// Compares the fetched advert total with the stored baseline; -1 or an equal number does
        /// nothing.
        /// </summary>
        private void Show_NewAdv(int new_adv_number)
        {
            int count = Access.Count_rel();
            if (new_adv_number != count && new_adv_number != -1)
            {
                // A lower nonzero total becomes the new baseline, so later increases are measured
                // from it; zero is never stored.
                if (new_adv_number < count)
                {
                    if (new_adv_number != 0)
                        EditNotyAccess(new_adv_number);
                }
                else
                {
                    long Diff = new_adv_number - count;
                    // Diff_NewAdv remembers the last difference announced, so a popup appears only
                    // when the surplus grows. With a baseline of 10, a total of 13 shows 3; a
                    // second 13 shows nothing; 15 shows 5.
                    if (Diff > 0 && Diff_NewAdv < Diff)
                    {
                        Diff_NewAdv = new_adv_number - count;
                        NotIco.Text = string.Format("نرم افزار آگهی یاب\nتعداد آگهی های جدید: {0}", (new_adv_number - count));

                        NotificationWindow win = new NotificationWindow((new_adv_number - count).ToString() + " آگهی جدید مرتبط با شما ", -1);
                        win.Show();
                        win.Closed += NotificationWindow_Closed;
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the stored settings into the controls and rewrites the record with its last field
        /// set to false. Without a stored record it writes one from the current controls with count
        /// 0. File errors are not caught here.
        /// </summary>
        public void AddNotyAccess()
        {
            var data = Access.Load_Setting();
            if (data.Count() > 0)
            {
                Chb_Noti_Set.IsChecked = data[0].notification;
                show_update = data[0].notification;
                NumUD_Set.Text = data[0].updt.ToString();
                Chb_AutoStart_Set.IsChecked = data[0].auto_Run;

                string[] lines = new string[1];
                lines[0] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}",
                    1, data[0].notification, data[0].updt, data[0].auto_Run, data[0].count, false) + "}";
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", lines);
            }
            else
            {
                string[] lines = new string[1];
                // On a nullable bool, ToString gives "True", "False" or an empty string when it is
                // null, and that text is stored as-is.
                lines[0] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}",
                    1, Chb_Noti_Set.IsChecked.ToString(), NumUD_Set.Text,
                    Chb_AutoStart_Set.IsChecked.ToString(), 0,false) + "}";
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", lines);
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when _regex finds no match anywhere in the text.
        /// </summary>
        private bool IsTextAllowed(string text)
        {
            return !_regex.IsMatch(text);
        }
    }
}
