/*
 * Code-behind of the main window. It uses the tab control MainTab as the app's page navigator,
 * shows a tray icon, runs a once-a-second timer and loads data in the background on startup.
 * Window_Loaded checks the connection and shows cached settings from Access, then starts
 * worker_start. That worker's DoWork fills the shared fields set, imp, rel, dia_Start and
 * noti_Start off the UI thread, and its completion handler pushes them into labels and grids.
 * Every tab change passes through MainTab_SelectionChanged, which highlights one menu canvas,
 * enables one panel and records the visit in back_pages. Menu clicks clear data, recheck the
 * connection and set MainTab.SelectedIndex, sending users with an empty Params.email to tab 5
 * instead.
 */
namespace BrabeTra.View {
    using BrabeTra.DataBase.UserData;
    using BrabeTra.Ext_Class;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using WinForms = System.Windows.Forms;

    public partial class MainWindow : Window {
        /// <summary>
        /// Builds the window and its own parts: the home tab's back entry (MainTab raises its first
        /// SelectionChanged while InitializeComponent adds the tabs), the once-a-second timer, the
        /// tray icon, the digits-only filter of NumUD_Set and the fades of the copy notices.
        /// </summary>
        public MainWindow() {
            // MainTab_SelectionChanged reads back_pages[Count - 1], so with an empty list it would
            // index -1 on that first selection.
            back_pages.Add(new Back(0, "", "", "", "", ""));
            InitializeComponent();
            // Ticks go to Timer_Tick, but the timer is started only at the end of Window_Loaded,
            // after countdown has been read.
            Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            Timer.Tick += Timer_Tick;
            // The context menu strip is created here so the two entries below can be added to it,
            // wired to SMItem_Open_Click and SMItem_Close_Click.
            NotIco = new WinForms.NotifyIcon { Icon = Properties.Resources.ic_launcher_m_WqD_icon, ContextMenuStrip = new WinForms.ContextMenuStrip() };
            NotIco.Click += NotIco_Click;
            NotIco.DoubleClick += NotIco_DoubleClick;
            NotIco.ContextMenuStrip.Items.Add("باز کردن", null, SMItem_Open_Click);
            NotIco.ContextMenuStrip.Items.Add("خروج", null, SMItem_Close_Click);
            // Matches each run of characters that are not ASCII digits. For the text "12a3" it
            // finds "a", so the text counts as non-numeric.
            _regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            // The storyboards are stored under the keys Copy, CopyApage and CopyWeb so other
            // handlers can fetch them by key. ResourceDictionary.Add throws on a key that is
            // already present, so these adds must run only once per window.
            Resources.Add("Copy", Fade(Grd_Success_Copy));
            Resources.Add("CopyApage", Fade(Grd_Success_CopyApage));
            Resources.Add("CopyWeb", Fade(Grd_Success_CopyWeb));
        }
        /// <summary>
        /// A storyboard that fades the element from opacity 1 to 0. The element is targeted itself,
        /// since no name scope knows the elements built in code.
        /// </summary>
        private static System.Windows.Media.Animation.Storyboard Fade(UIElement element) {
            // With no FillBehavior set, the default HoldEnd keeps the opacity at 0 after the
            // second has passed, until the storyboard is started again.
            var fade = new System.Windows.Media.Animation.DoubleAnimation(1, 0, TimeSpan.FromSeconds(1));
            System.Windows.Media.Animation.Storyboard.SetTarget(fade, element);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(fade, new PropertyPath(OpacityProperty));
            var story = new System.Windows.Media.Animation.Storyboard();
            story.Children.Add(fade);
            return story;
        }
        /// <summary>
        /// Runs once when the window loads. The connection state decides whether the cached contact
        /// details are shown and the background refresh starts, or the disconnected panel is shown.
        /// Any exception shows the disconnected panel, and the countdown timer still starts afterwards.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                // The flag is cleared and saved at once, so this branch runs only on the first
                // launch for this user settings store.
                if (Properties.Settings.Default.First_time) {
                    Properties.Settings.Default.First_time = false;
                    Properties.Settings.Default.Save();
                    if (File.Exists(Params.data_path + @"/Brabetra/Content/person.dll")) {
                        File.ReadAllText(Params.data_path + @"/Brabetra/Content/person.dll");
                    }
                }
                // Built once and written into every tab's date label at the end of the try block.
                string today = "امروز : " + fun.ShamsiDate();
                // If this file is missing under Params.data_path, ReadAllText throws and the catch
                // below shows the disconnected panel instead.
                Params.style_web = File.ReadAllText(Params.data_path + @"/Brabetra/Content/Web_Brabetra.dll");
                connect = fun.Connection();
                MainTab.SelectedIndex = 0;
                if (connect && !still_notconnect) {
                    // The collections are created on the first load only; after that they are
                    // cleared. The worker may later replace both fields with the lists returned by
                    // rep.
                    if (rel == null) {
                        rel = new ObservableCollection<DataBase.Tables.adv>();
                    }
                    if (imp == null) {
                        imp = new ObservableCollection<DataBase.Tables.important>();
                    }
                    imp.Clear();
                    rel.Clear();
                    // Cached values from the local store appear before any network call. An empty
                    // list leaves the labels unchanged. The completion handler later overwrites
                    // them with server values and stores those again through Access.AddAppSet.
                    List<AppSetting> data = Access.Load_AppSet();
                    if (data.Count != 0) {
                        this.Lbl_Phone.Content = data[0].phone;
                        this.Lbl_Website.Content = data[0].website;
                        this.Lbl_EmailAddress.Content = data[0].email;
                        this.Lbl_Intro_Text.Text = string.Format("{0} \n {1}", data[0].intro1, data[0].intro2);
                    }
                    loadPerson();
                    // The worker also runs with no stored email. It then fetches only the settings,
                    // and its completion handler switches to tab 5 so a new user can fill the profile.
                    // The grids are hidden and the waiting icons shown while worker_start runs.
                    // Worker_RunWorkerCompleted_Start reverses this.
                    Dgv_Imp.Visibility = Visibility.Hidden;
                    Dgv_Rel.Visibility = Visibility.Hidden;
                    Icon_rel.Visibility = Visibility.Visible;
                    Icon_imp.Visibility = Visibility.Visible;
                    worker_start = new BackgroundWorker();
                    worker_start.WorkerSupportsCancellation = true;
                    worker_start.DoWork += new DoWorkEventHandler(Worker_DoWork_Start);
                    worker_start.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted_Start);
                    worker_start.RunWorkerAsync();
                    // With no stored email, Pnl_Main keeps its current enabled state.
                    if (Params.email != "") {
                        Pnl_Main.IsEnabled = true;
                    }
                    Pnl_DisConnect.Visibility = Visibility.Hidden;
                    Pnl_DisConnect.IsEnabled = false;
                } else {
                    still_notconnect = true;
                    Show_DisConnect();
                }
                // These steps run on both the connected and the disconnected path.
                AddNotyAccess();
                SetStartup();
                this.Lbl_Today_Main.Content = today;
                this.Lbl_Today_About.Content = today;
                this.Lbl_Today_Contact.Content = today;
                this.Lbl_Today_Adv.Content = today;
                this.Lbl_Today_APage.Content = today;
                // The ad page starts in its waiting state, with a blank title and date.
                Pic_Wait_APage.Visibility = Visibility.Visible;
                Lbl_FirstTitle_APage.Text = "";
                Lbl_Date_APage.Text = "";
                this.Lbl_Today_Search.Content = today;
                this.Lbl_Today_Your.Content = today;
                this.Lbl_Today_Setting.Content = today;
                this.Lbl_Today_SetAdv.Content = today;
                this.Lbl_Today_Fav.Content = today;
                this.Lbl_Today_News.Content = today;
                this.Lbl_Today_Bug.Content = today;
            } catch (Exception) {
                still_notconnect = true;
                Show_DisConnect();
            }
            // Runs after the try block, on every path. int.Parse needs NumUD_Set to hold a whole
            // number, which the digits-only input filter supports.
            countdown = int.Parse(NumUD_Set.Text);
            Timer.Start();
        }
        /// <summary>
        /// Runs on a thread-pool thread and touches no controls. It only assigns the shared fields
        /// that the completion handler reads on the UI thread. On a refresh run (Params.refresh
        /// true), it skips the dialog, push and field checks.
        /// </summary>
        private void Worker_DoWork_Start(object sender, DoWorkEventArgs e) {
            try {
                // The settings are fetched even without a stored email, so a new user still gets
                // them.
                set = rep.setting().ToList();
                if (Params.email != "") {
                    g_your = Params.gender;
                    imp = rep.Important();
                    // Uses the gender stored in g_your together with start_your.
                    rel = rep.related(g_your, start_your);
                    if (!Params.refresh) {
                        dia_Start = rep.Dialog();
                        noti_Start = rep.Push();
                    }
                }
                if (!Params.refresh) {
                    rep.Checking_Fields();
                }
            } catch (Exception) {
                // The exception is swallowed, so the completion handler sees no error in its event
                // args and relies on Params.connect and null fields instead.
                Params.connect = false;
            }
        }
        /// <summary>
        /// BeginInvoke only queues the lambda. The visibility changes and the Dispose call after it
        /// therefore run first: the waiting icons go away and the grids appear before the labels
        /// and grids are filled.
        /// </summary>
        private void Worker_RunWorkerCompleted_Start(object sender, RunWorkerCompletedEventArgs e) {
            Dispatcher.BeginInvoke(new Action(() => {
                // set stays null when setting() threw before the assignment.
                if (set == null || !Params.connect) {
                    Show_DisConnect();
                } else {
                    if (Params.email != "") {
                        loadPerson();
                        // Fixed positions in set: 0 is the email, 1 the website, 2 the phone, 5
                        // and 4 the two intro lines (shown in that order), and 6 is only stored.
                        // The list needs at least seven items.
                        this.Lbl_Phone.Content = set[2].text;
                        this.Lbl_Website.Content = set[1].text;
                        this.Lbl_EmailAddress.Content = set[0].text;
                        this.Lbl_Intro_Text.Text = string.Format("{0} \n {1}", set[5].text, set[4].text);
                        // Stored locally so the next Window_Loaded can show these values through
                        // Load_AppSet before going online.
                        Access.AddAppSet(set[2].text, set[0].text, set[1].text, set[5].text, set[4].text, set[6].text);
                        if (Params.email != "") {
                            rep.setOnline(Params.email);
                        }
                        // imp and rel are checked separately, so a failed run can call
                        // Show_DisConnect twice.
                        if (imp == null || !Params.connect) {
                            Show_DisConnect();
                        } else {
                            Fill_Important();
                        }
                        if (rel == null || !Params.connect) {
                            Show_DisConnect();
                        } else {
                            Fill_Related();
                        }
                        // Dialogs and push messages are shown only on a non-refresh run, matching
                        // DoWork, which fetched them only then. The flag is reset afterwards so
                        // the next run is a full one.
                        if (!Params.refresh) {
                            Check_Dialog();
                            Check_Push();
                        }
                        Params.refresh = false;
                    } else {
                        MainTab.SelectedIndex = 5;
                    }
                }
            }));
            Icon_rel.Visibility = Visibility.Hidden;
            Icon_imp.Visibility = Visibility.Hidden;
            Dgv_Imp.Visibility = Visibility.Visible;
            Dgv_Rel.Visibility = Visibility.Visible;
            // Disposed as soon as this handler finishes; Window_Loaded creates a new worker on
            // each load.
            worker_start.Dispose();
        }
        private void MainTab_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // x is the count before any add in this call, so back_pages[x - 1] is the newest
            // earlier entry. For example, with entries for tabs 0 and 8, selecting tab 2 adds a
            // third entry. Selecting tab 8 again then adds a fourth, because only the newest entry
            // is compared.
            int x = back_pages.Count;
            GC.Collect();
            GC.SuppressFinalize(this);
            // Most cases recheck the connection first. Cases 4, 9, 10, 11 and 12 skip the check
            // and always switch panels. Index 6 has no case, so selecting it changes nothing here.
            // Cases 7 and 13 switch panels without highlighting any menu item.
            switch (MainTab.SelectedIndex) {
                case 0:
                    // Unlike the other cases, the home case highlights its menu item and switches
                    // panels before checking the connection.
                    Disable_MenuItem();
                    this.Cnv_Home_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    // The "_click" suffix marks the selected canvas: MenuItem_Leave keeps the grey
                    // background while the Name contains it. Disable_MenuItem is called before
                    // each new highlight.
                    this.Cnv_Home_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_Main.Name);
                    connect = fun.Connection();
                    // The disconnected panel is shown only when the connection is down now and
                    // still_notconnect was set earlier. Otherwise the tab opens normally.
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Pnl_Main.IsEnabled = true;
                    }
                    break;
                case 1:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Disable_MenuItem();
                        this.Cnv_Search_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        this.Cnv_Search_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Search.Name);
                        Pnl_Search.IsEnabled = true;
                    }
                    break;
                case 2:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            // Only the advert tab stores Params.title_adv in its entry, which the
                            // special-ads check below then reads.
                            back_pages.Add(new Back(MainTab.SelectedIndex, Params.title_adv, "", "", "", "", -1, -1, ""));
                        }
                        // This reads the newest entry, the one for this tab. The VIP menu item is
                        // highlighted only when the advert list was opened with the special-ads
                        // title and is not already marked.
                        if (back_pages[back_pages.Count - 1].Title_Adv == "آگهی های ویژه" && !this.Cnv_VIP_MenuItem.Name.Contains("_click")) {
                            Disable_MenuItem();
                            this.Cnv_VIP_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                            this.Cnv_VIP_MenuItem.Name += "_click";
                        }
                        // When Params.tag is set, the panel is disabled and then re-enabled in the
                        // same call. It goes from false to true and raises IsEnabledChanged again
                        // even if it was already enabled. The flag is used once and cleared.
                        if (Params.tag) {
                            Pnl_Adv.IsEnabled = false;
                            Params.tag = false;
                        }
                        Disable_Panels(Pnl_Adv.Name);
                        Pnl_Adv.IsEnabled = true;
                    }
                    break;
                case 3:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Disable_MenuItem();
                        this.Cnv_About_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        this.Cnv_About_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_About.Name);
                        Pnl_About.IsEnabled = true;
                    }
                    break;
                case 4:
                    if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                        back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                    }
                    Disable_MenuItem();
                    this.Cnv_NotSet_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_NotSet_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_Setting.Name);
                    Pnl_Setting.IsEnabled = true;
                    break;
                case 5:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Disable_MenuItem();
                        this.Cnv_AdvSet_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        this.Cnv_AdvSet_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_SetAdv.Name);
                        Pnl_SetAdv.IsEnabled = true;
                    }
                    break;
                case 14:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Disable_MenuItem();
                        this.Cnv_Intro_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        this.Cnv_Intro_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Intro.Name);
                        Pnl_Intro.IsEnabled = true;
                    }
                    break;
                case 7:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            // Tabs 7 and 13 store Params.address in their entry instead of an
                            // empty string.
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", Params.address, "", "", "", -1, -1, ""));
                        }
                        Disable_Panels(Pnl_Adv_Page.Name);
                        Pnl_Adv_Page.IsEnabled = true;
                    }
                    break;
                case 8:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                        }
                        Disable_MenuItem();
                        this.Cnv_Relate_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                        this.Cnv_Relate_MenuItem.Name += "_click";
                        Disable_Panels(Pnl_Your.Name);
                        Pnl_Your.IsEnabled = true;
                    }
                    break;
                case 9:
                    if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                        back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                    }
                    Disable_MenuItem();
                    this.Cnv_News_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_News_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_News.Name);
                    Pnl_News.IsEnabled = true;
                    break;
                case 10:
                    if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                        back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                    }
                    if (Params.tag) {
                        Pnl_Favorite.IsEnabled = false;
                        Params.tag = false;
                    }
                    Disable_MenuItem();
                    this.Cnv_Fav_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_Fav_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_Favorite.Name);
                    Pnl_Favorite.IsEnabled = true;
                    break;
                case 11:
                    if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                        back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                    }
                    Disable_MenuItem();
                    this.Cnv_Contact_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_Contact_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_Contact.Name);
                    Pnl_Contact.IsEnabled = true;
                    break;
                case 12:
                    if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                        back_pages.Add(new Back(MainTab.SelectedIndex, "", "", "", "", "", -1, -1, ""));
                    }
                    Disable_MenuItem();
                    this.Cnv_Bug_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_Bug_MenuItem.Name += "_click";
                    Disable_Panels(Pnl_Bug.Name);
                    Pnl_Bug.IsEnabled = true;
                    break;
                case 13:
                    connect = fun.Connection();
                    if (!connect && still_notconnect) {
                        Show_DisConnect();
                    } else {
                        if (MainTab.SelectedIndex != back_pages[x - 1].TabIndex) {
                            back_pages.Add(new Back(MainTab.SelectedIndex, "", Params.address, "", "", "", -1, -1, ""));
                        }
                        Disable_Panels(Pnl_Browser.Name);
                        Pnl_Browser.IsEnabled = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// The placeholder text is kept in Tag. It is cleared on focus only while the box still
        /// shows it, so typed text is never wiped.
        /// </summary>
        private void Txt_Search_Enter(object sender, RoutedEventArgs e) {
            TextBox tb = (TextBox)sender;
            if (tb.Text == tb.Tag.ToString()) {
                tb.Text = "";
            }
        }
        /// <summary>
        /// An empty box gets the placeholder back from Tag when focus leaves.
        /// </summary>
        private void Txt_Search_Leave(object sender, RoutedEventArgs e) {
            TextBox tb = (TextBox)sender;
            if (tb.Text == "") {
                tb.Text = tb.Tag.ToString();
            }
        }
        /// <summary>
        /// Whenever the main window is activated, an open SearchFieldsWindow is brought back in
        /// front of it.
        /// </summary>
        private void Main_Activated(object sender, EventArgs e) {
            if (Application.Current.Windows.OfType<SearchFieldsWindow>().Any()) {
                Application.Current.Windows.OfType<SearchFieldsWindow>().FirstOrDefault().Activate();
            }
        }
        /// <summary>
        /// The page title is read by dynamic binding against the browser document. Web.Tag keeps
        /// the last title shown, which decides whether the label follows the new page. Example: Tag
        /// "A", label "A", new page "B": the label is cleared and becomes "B". If a menu click set
        /// the label to "X" first, Tag "B" differs, so "X" stays and becomes the new Tag.
        /// </summary>
        private void Web_LoadCompleted(object sender, NavigationEventArgs e) {
            if (MainTab.SelectedIndex == 13 && ((dynamic)Web.Document).Title != "") {
                Pic_Wait_Web.Visibility = Visibility.Hidden;
                Web.Visibility = Visibility.Visible;
                if (Web.Tag != null && Web.Tag.ToString() == Lbl_Title_Web.Text) {
                    Lbl_Title_Web.Text = "";
                }
                if (Lbl_Title_Web.Text == "") {
                    Lbl_Title_Web.Text = ((dynamic)Web.Document).Title;
                    Web.Tag = Lbl_Title_Web.Text;
                } else {
                    Web.Tag = Lbl_Title_Web.Text;
                }
            } else {
                // Loads on other tabs, or pages with an empty title, keep the browser hidden
                // behind the waiting picture.
                Pic_Wait_Web.Visibility = Visibility.Visible;
                Web.Visibility = Visibility.Hidden;
            }
        }
        private void MenuItem_Enter(object sender, MouseEventArgs e) {
            Canvas cnv = (Canvas)sender;
            // Hover highlight. MenuItem_Leave removes it only from canvases not marked as
            // selected.
            cnv.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
        }
        private void MenuItem_Leave(object sender, MouseEventArgs e) {
            Canvas cnv = (Canvas)sender;
            if (!cnv.Name.Contains("_click")) {
                cnv.Background = null;
            }
        }
        /// <summary>
        /// Besides clearing data, going home also empties the local cache through
        /// Access.Delete_Cach.
        /// </summary>
        private void Lbl_Home_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Clear_Data();
            Access.Delete_Cach();
            connect = fun.Connection();
            if (connect && !still_notconnect) {
                Pnl_DisConnect.IsEnabled = false;
                if (Params.email == "") {
                    MainTab.SelectedIndex = 5;
                } else {
                    MainTab.SelectedIndex = 0;
                }
            } else {
                Show_DisConnect();
            }
        }
        private void Lbl_View_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Clear_Data();
            connect = fun.Connection();
            if (connect && !still_notconnect) {
                if (Params.email == "") {
                    MainTab.SelectedIndex = 5;
                } else {
                    Disable_MenuItem();
                    this.Cnv_View_MenuItem.Background = new SolidColorBrush(Color.FromRgb(192, 192, 192));
                    this.Cnv_View_MenuItem.Name += "_click";
                    Pnl_DisConnect.IsEnabled = false;
                    if (Params.email == "") {
                        MainTab.SelectedIndex = 5;
                    } else {
                        // Setting SelectedIndex raises SelectionChanged at once, which adds a
                        // tab-13 entry unless the newest entry is already tab 13. back_pages[Count
                        // - 1] below is therefore normally that entry, and its title and address
                        // are set here.
                        MainTab.SelectedIndex = 13;
                        Web.Visibility = Visibility.Hidden;
                        Pic_Wait_Web.Visibility = Visibility.Visible;
                        Lbl_Title_Web.Text = "سایت آگهی شغلی";
                        back_pages[back_pages.Count - 1].Title_Adv = Lbl_Title_Web.Text;
                        back_pages[back_pages.Count - 1].Address_Adv = "https://jobsite.example";
                        // Cleared before the run, so the completion handler navigates only if this
                        // worker run fills set_checking again.
                        set_checking.Clear();
                        // A previous run still in progress is asked to cancel and disposed before
                        // a fresh worker replaces it in the shared field.
                        if (worker != null && worker.IsBusy) {
                            worker.CancelAsync();
                            worker.Dispose();
                        }
                        worker = new BackgroundWorker();
                        worker.WorkerSupportsCancellation = true;
                        worker.DoWork += new DoWorkEventHandler(Worker_DoWork_Web);
                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted_WebHome);
                        worker.RunWorkerAsync();
                    }
                }
            } else {
                Show_DisConnect();
            }
        }
        private void Worker_RunWorkerCompleted_WebHome(object sender, RunWorkerCompletedEventArgs e) {
            Dispatcher.BeginInvoke(new Action(() => {
                // A cancelled run, or one that left set_checking empty, leaves the browser on its
                // waiting picture.
                if (!e.Cancelled && set_checking.Count != 0) {
                    Web.Navigate("https://jobsite.example");
                }
            }));
            // Disposes whichever worker the field holds when this handler runs.
            worker.Dispose();
        }
        private void Lbl_Your_Item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // While clicked_your is set, clicks on this item do nothing.
            if (!clicked_your) {
                if (MainTab.SelectedIndex != 8) {
                    Clear_Data();
                    connect = fun.Connection();
                    if (connect && !still_notconnect) {
                        Pnl_DisConnect.IsEnabled = false;
                        if (Params.email == "") {
                            MainTab.SelectedIndex = 5;
                        } else {
                            MainTab.SelectedIndex = 8;
                        }
                    } else {
                        Show_DisConnect();
                    }
                } else {
                    // When tab 8 is already open, selecting it again would not change the
                    // selection. Instead, its item list is emptied and the panel is toggled off
                    // and on, so its IsEnabledChanged fires again.
                    Pnl_Items_Your.Children.Clear();
                    Pnl_Your.IsEnabled = false;
                    Pnl_Your.IsEnabled = true;
                }
            }
        }
    }
}
