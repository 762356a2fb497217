/*
 * Implements a picker dialog for provinces, jobs or majors, or for a plain list of provinces or
 * jobs, chosen by the title string passed in. On the first search it starts a BackgroundWorker
 * that loads the whole list from the repository. Completion binds that list to the grid and
 * redraws the selection panel if the shared Params values changed during the load, then clears
 * First. Later searches filter the loaded list in memory. Grid clicks and the submit button read
 * chosen titles back, look up their codes and write both into the static Params fields before
 * closing.
 */
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.Ext_Class;
using BrabeTra.Ext_Class.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for SearchFieldsWindow.xaml
    /// </summary>
    public partial class SearchFieldsWindow : Window
    {
        /// <summary>
        /// ti is the window title and picks every branch below; mode "normal" builds a multi-item
        /// selection, any other mode acts as search mode; where_is "other" targets
        /// Params.city/jobs/majors, any other value the matching *_set fields.
        /// </summary>
        private string ti = "", mode = "normal", searchtxt = "", city = "", where_is = "";
        Window win;
        repository rep = new repository();
        Functions fun = new Functions();
        /// <summary>
        /// Each list is filled once by Worker_DoWork, filtered by search and used to map a chosen
        /// title back to its code.
        /// </summary>
        ObservableCollection<province> cities_list = new ObservableCollection<province>();
        ObservableCollection<jobs> jobs_list = new ObservableCollection<jobs>();
        ObservableCollection<majors> majors_list = new ObservableCollection<majors>();
        /// <summary>
        /// Runs only the first, database-bound load, so the UI thread stays responsive while it
        /// runs.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// mfield and jfield hold copies of the shared majors or jobs arrays, taken just before the
        /// repository edit calls, so completion can tell whether those arrays changed.
        /// </summary>
        List<string> mfield = new List<string>();
        List<string> jfield = new List<string>();
        /// <summary>
        /// Stays true until the first load completes; while true, search() starts the worker
        /// instead of filtering.
        /// </summary>
        bool First = true;

        /// <summary>
        /// place defaults to "other", which selects the non-set Params fields throughout.
        /// </summary>
        public SearchFieldsWindow(Window w, string title, string mode = "normal", string place = "other")
        {
            this.InitializeComponent();
            this.ti = title;
            this.mode = mode;
            this.win = w;
            where_is = place;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the province value as it was when the window opened; the completion handler
            // may restore Params.city from this copy.
            Params.city2 = Params.city;

            // CancelAsync in Window_Closing throws InvalidOperationException unless the worker
            // allows cancellation.
            worker.WorkerSupportsCancellation = true;
            // Without a connection the window closes at once and the owner is switched to
            // disconnect mode, before any list is loaded.
            if (!fun.Connection())
            {
                Params.connect = false;
                fun.Disconnect_Mode(win);
                this.Close();
                return;
            }

            // Centres over the owner window, e.g. owner Top 100 and Height 600 with this Height
            // 400 gives Top 100 + (600 − 400) / 2 = 200.
            this.Top = win.Top + (win.Height - this.Height) / 2;
            this.Left = win.Left + (win.Width - this.Width) / 2;

            this.Pnl_Submit.Visibility = System.Windows.Visibility.Visible;
            this.Pnl_Selected.Visibility = System.Windows.Visibility.Visible;

            Lbl_Title.Content = ti;
            dgv.Items.Clear();
            // Fills the selection panel from what Params already holds, so reopening shows earlier
            // choices. The last else-if is also reached in normal mode when the normal field is
            // empty or holds the unselected marker, and then shows the search value.
            if (ti == "انتخاب استان")
            {
                if (mode == "normal" && Params.city != "" && Params.city != "انتخاب نشده" && where_is == "other")
                    new Selected(this.Pnl_Selected, Params.city, ti, false);
                else if (mode == "normal" && Params.city_set != "" && Params.city_set != "انتخاب نشده" && where_is != "other")
                    new Selected(this.Pnl_Selected, Params.city_set, ti, false);
                else if (Params.city_search != "")
                    new Selected(this.Pnl_Selected, Params.city_search, ti, true);
            }
            else if (ti == "انتخاب شغل")
            {
                // In normal mode every stored job is shown, skipping empty entries and the
                // unselected marker string.
                if (mode == "normal" && where_is == "other")
                {
                    if (Params.jobs != null)
                        for (int i = 0; i < Params.jobs.Count(); i++)
                        {
                            if (Params.jobs[i] != "" && Params.jobs[i] != "انتخاب نشده")
                                new Selected(this.Pnl_Selected, Params.jobs[i], ti, false);
                        }
                }
                else if (mode == "normal" && where_is != "other")
                {
                    if (Params.jobs_set != null)
                        for (int i = 0; i < Params.jobs_set.Count(); i++)
                        {
                            if (Params.jobs_set[i] != "" && Params.jobs_set[i] != "انتخاب نشده")
                                new Selected(this.Pnl_Selected, Params.jobs_set[i], ti, false);
                        }
                }
                else if (Params.job_search != "")
                    new Selected(this.Pnl_Selected, Params.job_search, ti, true);
            }
            else if (ti == "انتخاب رشته تحصیلی")
            {
                // Same three-way choice as for jobs, over the majors fields.
                if (mode == "normal" && where_is == "other")
                {
                    if (Params.majors != null)
                        for (int i = 0; i < Params.majors.Count(); i++)
                        {
                            if (Params.majors[i] != "" && Params.majors[i] != "انتخاب نشده")
                                new Selected(this.Pnl_Selected, Params.majors[i], ti, false);
                        }
                }
                else if (mode == "normal" && where_is != "other")
                {
                    if (Params.majors_set != null)
                        for (int i = 0; i < Params.majors_set.Count(); i++)
                        {
                            if (Params.majors_set[i] != "" && Params.majors_set[i] != "انتخاب نشده")
                                new Selected(this.Pnl_Selected, Params.majors_set[i], ti, false);
                        }
                }
                else if (Params.major_search != "")
                    new Selected(this.Pnl_Selected, Params.major_search, ti, true);
            }
            else if (ti == "تخصص ها")
            {
                // The two list-only titles need no submit or selection panel; a grid click writes
                // Params.title_adv and closes.
                this.Pnl_Submit.Visibility = System.Windows.Visibility.Collapsed;
                this.Pnl_Selected.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (ti == "استان ها")
            {
                this.Pnl_Submit.Visibility = System.Windows.Visibility.Collapsed;
                this.Pnl_Selected.Visibility = System.Windows.Visibility.Collapsed;
            }

            this.Txt_Search.Focus();
        }

        private void Btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            // If the initial load is still running, the button only closes the window and writes
            // nothing to Params.
            if (!worker.IsBusy)
            {
                // The province picker keeps only the first selected title, even when the panel
                // holds more.
                if (ti == "انتخاب استان")
                {
                    string[] selected;
                    selected = Get_Selected();
                    if (mode == "normal")
                    {
                        if (selected.Count() != 0)
                        {
                            if (where_is == "other")
                            {
                                Params.city = selected[0];
                                // The code is found by exact title match against the loaded
                                // province list.
                                Params.city_code = cities_list.Where(c => c.pTitle == selected[0]).FirstOrDefault().pCode;
                                this.Close();
                            }
                            else
                            {
                                Params.city_set = selected[0];
                                Params.city_code_set = cities_list.Where(c => c.pTitle == selected[0]).FirstOrDefault().pCode;
                                this.Close();
                            }
                        }
                        else
                        {
                            // In normal mode a province is required, so the window stays open.
                            MessageBox.Show("انتخاب حداقل یک مورد الزامی است", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            this.Txt_Search.Focus();
                        }
                    }
                    else
                    {
                        // Search mode allows an empty pick and then clears both the search title
                        // and its code.
                        if (selected.Count() != 0)
                        {
                            Params.city_search = selected[0];
                            Params.city_search_code = cities_list.Where(c => c.pTitle == selected[0]).FirstOrDefault().pCode;
                        }
                        else
                        {
                            Params.city_search = "";
                            Params.city_search_code = "";
                        }
                        this.Close();
                    }
                }
                else if (ti == "انتخاب شغل")
                {
                    string[] selected;
                    selected = Get_Selected();
                    if (mode == "normal")
                    {
                        if (selected.Count() != 0)
                        {
                            if (where_is == "other")
                            {
                                Params.jobs_code = "";
                                // Params.jobs gets the full selection, while the code string holds
                                // at most three codes.
                                Params.jobs = selected;
                                // Builds three comma-separated slots. For example, selected {A, B}
                                // with codes 5 and 7 gives "5,7,", one title with code 5 gives
                                // "5,,", and any selection past the third is not coded.
                                for (int i = 0; i < 3; i++)
                                {
                                    if (i < selected.Count())
                                        Params.jobs_code += jobs_list.Where(j => j.jobTitle == selected[i]).FirstOrDefault().jobCode;
                                    if (i < 2)
                                        Params.jobs_code += ",";
                                }
                                this.Close();
                            }
                            else
                            {
                                Params.jobs_code_set = "";
                                Params.jobs_set = selected;
                                for (int i = 0; i < 3; i++)
                                {
                                    if (i < selected.Count())
                                        Params.jobs_code_set += jobs_list.Where(j => j.jobTitle == selected[i]).FirstOrDefault().jobCode;
                                    if (i < 2)
                                        Params.jobs_code_set += ",";
                                }
                                this.Close();
                            }
                        }
                        else
                        {
                            // An empty job pick is accepted for the "other" place only if
                            // Params.majors holds at least one entry, so at least one job or major
                            // remains.
                            if (where_is == "other")
                            {
                                if (Params.majors != null)
                                {
                                    if (Params.majors.Count() == 0)
                                    {
                                        MessageBox.Show("لطفاً حداقل یک شغل و یا رشته را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                                        this.Txt_Search.Focus();
                                    }
                                    else
                                    {
                                        // Clearing keeps the three-slot shape: a null array and a
                                        // code string of two commas with no codes.
                                        Params.jobs = null;
                                        Params.jobs_code = ",,";
                                        this.Close();
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("لطفاً حداقل یک شغل و یا رشته را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                                    this.Txt_Search.Focus();
                                }
                            }
                            else
                            {
                                // For the set place an empty pick is always accepted and cleared
                                // the same way.
                                Params.jobs_set = null;
                                Params.jobs_code_set = ",,";
                                this.Close();
                            }
                        }
                    }
                    else
                    {
                        // Search mode keeps the first selected job, or clears the search fields
                        // when none is chosen, and always closes.
                        if (selected.Count() != 0)
                        {
                            Params.job_search = selected[0];
                            Params.job_search_code = jobs_list.Where(j => j.jobTitle == selected[0]).FirstOrDefault().jobCode;
                        }
                        else
                        {
                            Params.job_search = "";
                            Params.job_search_code = "";
                        }
                        this.Close();
                    }
                }
                else if (ti == "انتخاب رشته تحصیلی")
                {
                    // Mirrors the job branch for majors, using the same three-slot code string.
                    string[] selected;
                    selected = Get_Selected();
                    if (mode == "normal")
                    {
                        if (selected.Count() != 0)
                        {
                            if (where_is == "other")
                            {
                                Params.majors_code = "";
                                Params.majors = selected;
                                for (int i = 0; i < 3; i++)
                                {
                                    if (i < selected.Count())
                                        Params.majors_code += majors_list.Where(j => j.majorTitle == selected[i]).FirstOrDefault().majorCode;
                                    if (i < 2)
                                        Params.majors_code += ",";
                                }
                                this.Close();
                            }
                            else
                            {
                                Params.majors_code_set = "";
                                Params.majors_set = selected;
                                for (int i = 0; i < 3; i++)
                                {
                                    if (i < selected.Count())
                                        Params.majors_code_set += majors_list.Where(j => j.majorTitle == selected[i]).FirstOrDefault().majorCode;
                                    if (i < 2)
                                        Params.majors_code_set += ",";
                                }
                                this.Close();
                            }
                        }
                        else
                        {
                            // An empty majors pick for the "other" place needs at least one stored
                            // job, the reverse of the job check.
                            if (where_is == "other")
                            {
                                if (Params.jobs != null)
                                {
                                    if (Params.jobs.Count() == 0)
                                    {
                                        MessageBox.Show("لطفاً حداقل یک شغل و یا رشته را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                                        this.Txt_Search.Focus();
                                    }
                                    else
                                    {
                                        Params.majors = null;
                                        Params.majors_code = ",,";
                                        this.Close();
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("لطفاً حداقل یک شغل و یا رشته را انتخاب کنید", "خطا", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                                    this.Txt_Search.Focus();
                                }
                            }
                            else
                            {
                                Params.majors_set = null;
                                Params.majors_code_set = ",,";
                                this.Close();
                            }
                        }
                    }
                    else
                    {
                        // Search mode for majors stores one title and its code, or clears both.
                        if (selected.Count() != 0)
                        {
                            Params.major_search = selected[0];
                            Params.major_search_code = majors_list.Where(j => j.majorTitle == selected[0]).FirstOrDefault().majorCode;
                        }
                        else
                        {
                            Params.major_search = "";
                            Params.major_search_code = "";
                        }
                        this.Close();
                    }
                }
            }
            else
            {
                this.Close();
            }
        }

        private void Img_Back_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Going back from a list-only picker leaves Params.title_adv empty, so the caller sees
            // that nothing was picked.
            if (ti == "استان ها")
                Params.title_adv = "";
            else if (ti == "تخصص ها")
                Params.title_adv = "";

            this.Close();
        }

        private void Txt_Search_Enter(object sender, RoutedEventArgs e)
        {
            // Calls fun.SetLang_Persian on entering the box, then removes the hint text.
            fun.SetLang_Persian();
            this.Txt_Search.Text = "";
        }

        private void Txt_Search_Leave(object sender, RoutedEventArgs e)
        {
            // Puts back the hint string, which search() treats as no query.
            if (this.Txt_Search.Text == "")
            {
                this.Txt_Search.Text = "جست و جو کنید ...";
            }
        }

        private void Txt_Search_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keystrokes are ignored while the first load runs; the completion handler searches
            // again with the text typed by then.
            if (!worker.IsBusy)
            {
                searchtxt = Txt_Search.Text;
                search();
            }
        }

        private void Img_Search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!worker.IsBusy)
            {
                searchtxt = Txt_Search.Text;
                search();
            }
        }

        private void dgv_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Rows carry only their title text, so the title is parsed from the row's string form.
            string title = "";
            if (dgv.SelectedIndex != -1)
            {
                // With several rows selected, the last one's title is the one used.
                foreach (var item in dgv.SelectedItems)
                {
                    // For a row whose text is "{ Name = abc }", splitting on '=', '{' and '}'
                    // without empty parts gives " Name " and " abc ", and index 1 trimmed is
                    // "abc".
                    title = item.ToString().Split(new char[] { '=', '{', '}' }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
                }

                if (ti != "استان ها" && ti != "تخصص ها")
                {
                    // Normal mode adds the title to Pnl_Selected and keeps the window open for
                    // more picks. Search mode takes one title, writes it and its code to the
                    // search fields, and closes.
                    if (mode == "normal")
                    {
                        new Selected(this.Pnl_Selected, title, ti, false);
                        Txt_Search.Focus();
                    }
                    else
                    {
                        new Selected(this.Pnl_Selected, title, ti, true);
                        if (ti == "انتخاب استان")
                        {
                            Params.city_search = title;
                            Params.city_search_code = cities_list.Where(c => c.pTitle == title).FirstOrDefault().pCode;
                        }
                        else if (ti == "انتخاب شغل")
                        {
                            Params.job_search = title;
                            Params.job_search_code = jobs_list.Where(j => j.jobTitle == title).FirstOrDefault().jobCode;
                        }
                        else if (ti == "انتخاب رشته تحصیلی")
                        {
                            Params.major_search = title;
                            Params.major_search_code = majors_list.Where(j => j.majorTitle == title).FirstOrDefault().majorCode;
                        }
                        this.Close();
                    }
                }
                else if (ti == "تخصص ها")
                {
                    Params.title_adv = title;
                    this.Close();
                }
                else if (ti == "استان ها")
                {
                    Params.title_adv = title;
                    this.Close();
                }
            }
            // Clears the grid selection after each click, so the next click is judged on its own
            // selection.
            dgv.SelectedIndex = -1;
        }

        //get all selected items from panel selected
        public string[] Get_Selected()
        {
            int count_child = Pnl_Selected.Children.Count;
            int j = 0;
            string[] selected = new string[count_child];
            foreach (Grid c in Pnl_Selected.Children)
            {
                foreach (Border b in c.Children)
                {
                    foreach (object g in ((Grid)((Label)b.Child).Content).Children)
                    {
                        if (g.GetType() == typeof(TextBlock))
                        {
                            TextBlock txt = (TextBlock)g;
                            selected[j] = txt.Text;
                            j++;
                        }
                    }
                }
            }
            return selected;
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Forces a full garbage collection before the window closes.
            GC.Collect();
            GC.SuppressFinalize(this);
            this.Close();
        }

        public void search()
        {
            // Starts from an empty query, so while the box shows the hint nothing is loaded or
            // filtered.
            searchtxt = "";
            if (Txt_Search.Text != "جست و جو کنید ...")
            {
                searchtxt = Txt_Search.Text;
                // Each search checks the connection again and closes into disconnect mode if it
                // fails.
                if (!fun.Connection())
                {
                    fun.Disconnect_Mode(win);
                    this.Close();
                    return;
                }

                // Handlers are attached only here, while First is still true, and the worker is
                // started with the current text as its query.
                if (First)
                {
                    worker.DoWork += Worker_DoWork;
                    worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                }
                // A separate check rather than an else; it still fails on the first call because
                // First changes only in the asynchronous completion handler.
                if (!First)
                {
                    if (ti == "انتخاب استان" || ti == "استان ها")
                    {
                        // Contains is ordinal and case-sensitive; an empty query matches every
                        // row, so clearing the box shows the whole list.
                        var result = cities_list.Where(c => c.pTitle.Contains(searchtxt)).ToList();
                        if (result != null)
                            dgv.ItemsSource = result.Select(s => new PickerRow<string>(s.pTitle)).ToList();
                        // Clearing the filtered list does not touch the grid, which is bound to
                        // the separate list of rows made by ToList.
                        result.Clear();
                    }
                    else if (ti == "انتخاب شغل" || ti == "تخصص ها")
                    {
                        var result = jobs_list.Where(j => j.jobTitle.Contains(searchtxt)).ToList();
                        if (result != null)
                            dgv.ItemsSource = result.Select(s => new JobRow<string>(s.jobTitle)).ToList();
                        result.Clear();
                    }
                    else if (ti == "انتخاب رشته تحصیلی")
                    {
                        var result = majors_list.Where(m => m.majorTitle.Contains(searchtxt)).ToList();
                        if (result != null)
                            dgv.ItemsSource = result.Select(s => new MajorRow<string>(s.majorTitle)).ToList();
                        result.Clear();
                    }
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread and only during the first load, reading the fields and Params
        /// set by the UI thread.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (First)
            {
                if (ti == "انتخاب استان" || ti == "استان ها")
                {
                    // The current query is passed to the repository loader, and the result
                    // replaces the empty list made at construction.
                    cities_list = rep.all_provinces2(searchtxt);

                    // The current value is copied into city before rep.Edit_Fields_City runs;
                    // completion compares Params.city with this copy. Only an "other"-place call
                    // with a non-empty Params.email makes this call.
                    if (mode == "normal" && ti == "انتخاب استان" && Params.email != "" && where_is == "other")
                    {
                        city = Params.city;
                        rep.Edit_Fields_City();
                    }
                    else if (mode == "normal" && ti == "انتخاب استان" && where_is != "other")
                    {
                        city = Params.city_set;
                        rep.Edit_Fields_City_Set();
                    }
                }
                else if (ti == "انتخاب شغل" || ti == "تخصص ها")
                {
                    jobs_list = rep.all_jobs2(searchtxt);

                    // jfield takes a copy of the job array before the repository call, so
                    // completion can compare element by element.
                    if (mode == "normal" && ti == "انتخاب شغل" && Params.email != "" && Params.jobs != null && where_is == "other")
                    {
                        jfield = Params.jobs.ToList();
                        rep.Edit_Fields_Jobs();
                    }
                    else if (mode == "normal" && ti == "انتخاب شغل" && Params.jobs_set != null && where_is != "other")
                    {
                        jfield = Params.jobs_set.ToList();
                        rep.Edit_Fields_Jobs_Set();
                    }
                }
                else if (ti == "انتخاب رشته تحصیلی")
                {
                    majors_list = rep.all_Major2(searchtxt);

                    // Unlike the job and province branches, the title is not rechecked here
                    // because this branch already belongs to the major picker only.
                    if (mode == "normal" && Params.email != "" && Params.majors != null && where_is == "other")
                    {
                        mfield = Params.majors.ToList();
                        rep.Edit_Fields_Majors();
                    }
                    else if (mode == "normal" && Params.majors_set != null && where_is != "other")
                    {
                        mfield = Params.majors_set.ToList();
                        rep.Edit_Fields_Majors_Set();
                    }
                }
            }
        }
        /// <summary>
        /// The UI work is queued on the window's Dispatcher, so it touches the grid and panels on
        /// the UI thread.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // If Params.connect became false during the load, the window closes into
                // disconnect mode instead of showing a list.
                if (Params.connect)
                {
                    Icon.Visibility = System.Windows.Visibility.Hidden;
                    if (First)
                    {
                        if (ti == "انتخاب استان" || ti == "استان ها")
                        {
                            // A null list from the repository is treated as a lost connection.
                            if (cities_list != null)
                                dgv.ItemsSource = cities_list.Select(s => new PickerRow<string>(s.pTitle)).ToList();
                            else
                            {
                                Params.connect = false;
                                fun.Disconnect_Mode(win);
                                this.Close();
                                return;
                            }

                            // If Params.city no longer equals the copy taken before the repository
                            // call, Params.city is reset to the value saved at window load and the
                            // panel is rebuilt from it.
                            if (mode == "normal" && ti == "انتخاب استان" && Params.email != "" && where_is == "other" && Params.city != city)
                            {
                                Params.city = Params.city2;
                                this.Pnl_Selected.Children.Clear();
                                new Selected(this.Pnl_Selected, Params.city, ti, false);
                            }

                            // For the set place the panel is rebuilt from the current
                            // Params.city_set, which is not reset.
                            if (mode == "normal" && ti == "انتخاب استان" && where_is != "other" && Params.city_set != city)
                            {
                                this.Pnl_Selected.Children.Clear();
                                new Selected(this.Pnl_Selected, Params.city_set, ti, false);
                            }
                        }
                        else if (ti == "انتخاب شغل" || ti == "تخصص ها")
                        {
                            if (jobs_list != null)
                                dgv.ItemsSource = jobs_list.Select(s => new JobRow<string>(s.jobTitle)).ToList();
                            else
                            {
                                Params.connect = false;
                                fun.Disconnect_Mode(win);
                                this.Close();
                                return;
                            }

                            // Compares the current job array with the copy by length and then by
                            // position. For example, copy {A, B} and current {A, C} differ at
                            // index 1, so the panel is cleared and rebuilt from the current array.
                            if (mode == "normal" && ti == "انتخاب شغل" && Params.email != "" && Params.jobs != null && where_is == "other")
                            {
                                bool isChanged = false;
                                if (Params.jobs.Count() == jfield.Count)
                                {
                                    for (int i = 0; i < Params.jobs.Count(); i++)
                                    {
                                        if (Params.jobs[i] != jfield[i])
                                        {
                                            isChanged = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    isChanged = true;
                                }
                                if (isChanged)
                                {
                                    this.Pnl_Selected.Children.Clear();
                                    for (int i = 0; i < Params.jobs.Count(); i++)
                                    {
                                        if (Params.jobs[i] != "" && Params.jobs[i] != "انتخاب نشده")
                                            new Selected(this.Pnl_Selected, Params.jobs[i], ti, false);
                                    }
                                }
                            }
                            else if (mode == "normal" && ti == "انتخاب شغل" && Params.jobs_set != null && where_is != "other")
                            {
                                bool isChanged = false;
                                if (Params.jobs_set.Count() == jfield.Count)
                                {
                                    for (int i = 0; i < Params.jobs_set.Count(); i++)
                                    {
                                        if (Params.jobs_set[i] != jfield[i])
                                        {
                                            isChanged = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    isChanged = true;
                                }
                                if (isChanged)
                                {
                                    this.Pnl_Selected.Children.Clear();
                                    for (int i = 0; i < Params.jobs_set.Count(); i++)
                                    {
                                        if (Params.jobs_set[i] != "" && Params.jobs_set[i] != "انتخاب نشده")
                                            new Selected(this.Pnl_Selected, Params.jobs_set[i], ti, false);
                                    }
                                }
                            }
                        }
                        else if (ti == "انتخاب رشته تحصیلی")
                        {
                            if (majors_list != null)
                                dgv.ItemsSource = majors_list.Select(s => new MajorRow<string>(s.majorTitle)).ToList();
                            else
                            {
                                Params.connect = false;
                                fun.Disconnect_Mode(win);
                                this.Close();
                                return;
                            }

                            // Rebuilds the majors panel only when the array differs in length or
                            // any position from the copy taken before the repository call.
                            if (mode == "normal" && Params.email != "" && Params.majors != null && where_is == "other")
                            {
                                bool isChanged = false;
                                if (Params.majors.Count() == mfield.Count)
                                {
                                    for (int i = 0; i < Params.majors.Count(); i++)
                                    {
                                        if (Params.majors[i] != mfield[i])
                                        {
                                            isChanged = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    isChanged = true;
                                }
                                if (isChanged)
                                {
                                    this.Pnl_Selected.Children.Clear();
                                    for (int i = 0; i < Params.majors.Count(); i++)
                                    {
                                        if (Params.majors[i] != "" && Params.majors[i] != "انتخاب نشده")
                                            new Selected(this.Pnl_Selected, Params.majors[i], ti, false);
                                    }
                                }
                            }
                            else if (mode == "normal" && Params.majors_set != null && where_is != "other")
                            {
                                bool isChanged = false;
                                if (Params.majors_set.Count() == mfield.Count)
                                {
                                    for (int i = 0; i < Params.majors_set.Count(); i++)
                                    {
                                        if (Params.majors_set[i] != mfield[i])
                                        {
                                            isChanged = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    isChanged = true;
                                }
                                if (isChanged)
                                {
                                    this.Pnl_Selected.Children.Clear();
                                    for (int i = 0; i < Params.majors_set.Count(); i++)
                                    {
                                        if (Params.majors_set[i] != "" && Params.majors_set[i] != "انتخاب نشده")
                                            new Selected(this.Pnl_Selected, Params.majors_set[i], ti, false);
                                    }
                                }
                            }
                        }
                        // First is cleared before calling search(), so that call filters the
                        // loaded list instead of starting the worker again.
                        First = false;
                        this.Txt_Search.Focus();
                        // Applies any text typed while the load ran, which the TextChanged handler
                        // skipped because the worker was busy.
                        if (this.Txt_Search.Text != "")
                        {
                            searchtxt = Txt_Search.Text;
                            search();
                        }
                    }
                }
                else
                {
                    // Reached when Params.connect is false after the load.
                    fun.Disconnect_Mode(win);
                    this.Close();
                    return;
                }
            }));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Requests cancellation and then releases the worker when the window closes.
            worker.CancelAsync();
            worker.Dispose();
        }

        /// <summary>
        /// Guards the dispose pattern so a second call does nothing.
        /// </summary>
        private bool bDisposed = false;
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle true; it is released only through Dispose(true).
        /// </summary>
        private SafeHandle objSafeHandle = new SafeFileHandle(IntPtr.Zero, true);

        /// <summary>
        /// Window does not implement IDisposable, so this runs only when called directly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }       

        protected virtual void Dispose(bool bDispose)
        {
            if (bDisposed)
                return;

            if (bDispose)
            {
                objSafeHandle.Dispose();
            }

            bDisposed = true;
        }
    }
    /// <summary>
    /// A row of the picker's grid: one title, shown in the grid's one column (Name). Its text has
    /// the form "{ Name = title }", which dgv_MouseLeftButtonUp reads the title back from.
    /// PickerRow holds provinces, JobRow jobs and MajorRow majors.
    /// </summary>
    public class PickerRow<T>
    {
        /// <summary>
        /// Bound to the grid's one column; the private setter means a row's title is fixed once
        /// built.
        /// </summary>
        public T Name { get; private set; }
        public PickerRow(T name) { Name = name; }
        public override string ToString() { return "{ Name = " + Name + " }"; }
    }
    /// <summary>
    /// JobRow and MajorRow add no members, so every row type gives the same string form and the
    /// click handler parses them alike.
    /// </summary>
    public class JobRow<T> : PickerRow<T> { public JobRow(T name) : base(name) { } }
    public class MajorRow<T> : PickerRow<T> { public MajorRow(T name) : base(name) { } }
}
