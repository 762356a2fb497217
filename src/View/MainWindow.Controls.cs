/*
 * Builds the whole main window in code: InitializeComponent creates every named control through
 * small factory helpers, stores each in its field, hooks it to its event handler and nests it into
 * panels. The window's root Grid holds three layers in one cell: the menu-and-tabs dock, the
 * disconnect panel over it and the wait cover on top. Each page is a TabItem whose DockPanel docks
 * its parts to the top and lets the last one fill the rest. Make, Clickable, Caption, Fill, Filter
 * and Stack return the element they set up, so one nested expression can create, name, caption and
 * place a control. Every field stays null until InitializeComponent has run.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Management;
using System.Drawing;
using System.Drawing.Imaging;
using Image = System.Windows.Controls.Image;

namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set to this window by InitializeComponent, so code that uses the name Main reaches the
        /// window itself.
        /// </summary>
        internal MainWindow Main;
        /// <summary>
        /// Root Grid of the window: InitializeComponent puts DockPnl_Main, Pnl_DisConnect and
        /// Grd_Wait into its single cell in that order, so each one is drawn over the one before
        /// it.
        /// </summary>
        internal System.Windows.Controls.Grid DockPnl_Win;
        /// <summary>
        /// Holds the menu Grid and Pnl_Content with no Dock set, so the menu takes the DockPanel
        /// default of Left and Pnl_Content, as last child, fills the width right of it.
        /// </summary>
        internal System.Windows.Controls.DockPanel DockPnl_Main;
        /// <summary>
        /// Menu Grid that Stack fills with one Auto-height row per entry or separator, 22 rows in
        /// the order BuildMenu passes them.
        /// </summary>
        internal System.Windows.Controls.Grid StPnl_Menu;
        internal System.Windows.Controls.Canvas Cnv_View_MenuItem;
        /// <summary>
        /// Image here is the WPF Image control through the alias in the using list, not the
        /// System.Drawing class of the same name that the other using brings in.
        /// </summary>
        internal Image Img_View_Item;
        internal System.Windows.Controls.Label Lbl_View_Item;
        internal System.Windows.Controls.Canvas Cnv_Home_MenuItem;
        internal Image Img_Home_Item;
        internal System.Windows.Controls.Label Lbl_Home_Item;
        internal System.Windows.Controls.Canvas Cnv_Relate_MenuItem;
        internal Image Img_Relate_Item;
        internal System.Windows.Controls.Label Lbl_Relate_Item;
        internal System.Windows.Controls.Canvas Cnv_VIP_MenuItem;
        internal Image Img_VIP_Item;
        internal System.Windows.Controls.Label Lbl_VIP_Item;
        internal System.Windows.Controls.Canvas Cnv_Search_MenuItem;
        internal Image Img_Search_Item;
        internal System.Windows.Controls.Label Lbl_Search_Item;
        internal System.Windows.Controls.Canvas Cnv_News_MenuItem;
        internal Image Img_News_Item;
        internal System.Windows.Controls.Label Lbl_News_Item;
        internal System.Windows.Controls.Canvas Cnv_Fav_MenuItem;
        internal Image Img_Fav_Item;
        internal System.Windows.Controls.Label Lbl_Fav_Item;
        internal System.Windows.Controls.Canvas Cnv_Resume_MenuItem;
        internal Image Img_Resume_Item;
        internal System.Windows.Controls.Label Lbl_Resume_Item;
        internal System.Windows.Controls.Separator Sep_Menu1;
        internal System.Windows.Controls.Canvas Cnv_AdvSet_MenuItem;
        internal Image Img_AdvSet_Item;
        internal System.Windows.Controls.Label Lbl_AdvSet_Item;
        internal System.Windows.Controls.Canvas Cnv_NotSet_MenuItem;
        internal Image Img_NotSet_Item;
        internal System.Windows.Controls.Label Lbl_NotSet_Item;
        internal System.Windows.Controls.Separator Sep_Menu2;
        internal System.Windows.Controls.Canvas Cnv_AddAdv_MenuItem;
        internal Image Img_AddAdv_Item;
        internal System.Windows.Controls.Label Lbl_AddAdv_Item;
        internal System.Windows.Controls.Separator Sep_Menu3;
        internal System.Windows.Controls.Canvas Cnv_Contact_MenuItem;
        internal Image Img_Contact_Item;
        internal System.Windows.Controls.Label Lbl_Contact_Item;
        internal System.Windows.Controls.Canvas Cnv_About_MenuItem;
        internal Image Img_About_Item;
        internal System.Windows.Controls.Label Lbl_About_Item;
        internal System.Windows.Controls.Separator Sep_Menu4;
        internal System.Windows.Controls.Canvas Cnv_Intro_MenuItem;
        internal Image Img_Intro_Item;
        internal System.Windows.Controls.Label Lbl_Intro_Item;
        internal System.Windows.Controls.Canvas Cnv_Bug_MenuItem;
        internal Image Img_Bug_Item;
        internal System.Windows.Controls.Label Lbl_Bug_Item;
        internal System.Windows.Controls.Separator Sep_Menu5;
        internal System.Windows.Controls.Canvas Cnv_Update_MenuItem;
        internal Image Img_Update_Item;
        internal System.Windows.Controls.Label Lbl_Update_Item;
        internal System.Windows.Controls.Canvas Cnv_Timer_MenuItem;
        /// <summary>
        /// The timer entry holds only this TextBlock, with no image, no text and no click handler
        /// given in BuildMenu.
        /// </summary>
        internal System.Windows.Controls.TextBlock Lbl_Timer_Item;
        /// <summary>
        /// Grid holding only MainTab; it is the part of DockPnl_Main that fills the space beside
        /// the menu.
        /// </summary>
        internal System.Windows.Controls.Grid Pnl_Content;
        /// <summary>
        /// Page container; InitializeComponent adds the fifteen pages in a fixed order, so each
        /// page's index in Items follows that order, from Tab_Main at 0 to Tab_Intro at 14.
        /// </summary>
        internal System.Windows.Controls.TabControl MainTab;
        internal System.Windows.Controls.TabItem Tab_Main;
        internal System.Windows.Controls.DockPanel Pnl_Main;
        internal System.Windows.Controls.Canvas Main_Header;
        internal System.Windows.Controls.Label Lbl_Today_Main;
        internal System.Windows.Controls.Label Lbl_Search_Main;
        internal Image Img_Logo_main;
        internal System.Windows.Controls.TextBlock Lbl_Major;
        internal System.Windows.Controls.TextBlock Lbl_Job;
        internal System.Windows.Controls.TextBlock Lbl_State;
        internal System.Windows.Controls.Button Btn_Fav_Main;
        internal System.Windows.Controls.Grid Pnl_Fav_Main;
        internal Image Img_Fav_Main;
        internal System.Windows.Controls.Label Lbl_Fav_Main;
        internal System.Windows.Controls.Button Btn_General_Main;
        internal System.Windows.Controls.Grid Pnl_General_Main;
        internal Image Img_General_Main;
        internal System.Windows.Controls.Label Lbl_General_Main;
        internal System.Windows.Controls.Button Btn_Bank_Main;
        internal System.Windows.Controls.Grid Pnl_Bank_Main;
        internal Image Img_Bank_Main;
        internal System.Windows.Controls.Label Lbl_Bank_Main;
        internal System.Windows.Controls.Button Btn_News_Main;
        internal System.Windows.Controls.Grid Pnl_News_Main;
        internal Image Img_News_Main;
        internal System.Windows.Controls.Label Lbl_News_Main;
        internal System.Windows.Controls.Button Btn_Job_Main;
        internal System.Windows.Controls.Grid Pnl_Job_Main;
        internal Image Img_Job_Main;
        internal System.Windows.Controls.Label Lbl_Job_Main;
        internal System.Windows.Controls.Button Btn_City_Main;
        internal System.Windows.Controls.Grid Pnl_City_Main;
        internal Image Img_City_Main;
        internal System.Windows.Controls.Label Lbl_City_Main;
        internal System.Windows.Controls.Button Btn_VIP_Main;
        internal System.Windows.Controls.Grid Pnl_VIP_Main;
        internal Image Img_VIP_Main;
        internal System.Windows.Controls.Label Lbl_VIp_Main;
        internal System.Windows.Controls.Button Btn_Relate_Main;
        internal System.Windows.Controls.Grid Pnl_Relate_Main;
        internal Image Img_Relate_Main;
        internal System.Windows.Controls.Label Lbl_Relate_Main;
        internal System.Windows.Controls.GroupBox Gr_Relate_Adv;
        internal System.Windows.Controls.DataGrid Dgv_Rel;
        internal Image Icon_rel;
        internal System.Windows.Controls.Button Btn_More_RelatedAdv;
        internal System.Windows.Controls.GroupBox Gr_Important_Adv;
        internal System.Windows.Controls.DataGrid Dgv_Imp;
        internal Image Icon_imp;
        internal System.Windows.Controls.Button Btn_More_ImportantAdv;
        internal System.Windows.Controls.TabItem Tab_Search;
        internal System.Windows.Controls.DockPanel Pnl_Search;
        internal System.Windows.Controls.Canvas Search_Header;
        internal System.Windows.Controls.Label Lbl_Today_Search;
        internal Image Img_Logo_Search;
        internal System.Windows.Controls.Label Lbl_Title_Search;
        internal Image Img_Back_Search;
        internal Image Img_Icone_Search;
        internal System.Windows.Controls.TextBox Txt_Search;
        internal System.Windows.Controls.TextBlock Lbl_State_Search;
        internal System.Windows.Controls.TextBlock Lbl_Job_Search;
        internal System.Windows.Controls.TextBlock Lbl_Major_Search;
        internal System.Windows.Controls.Button Btn_Search;
        internal System.Windows.Controls.ScrollViewer Scr_Items_Search;
        internal System.Windows.Controls.StackPanel Pnl_Items_Search;
        /// <summary>
        /// The wait pictures are Grids added after their page's list into the same cell, so while
        /// visible each one lies over that list.
        /// </summary>
        internal System.Windows.Controls.Grid Pic_Wait_Search;
        internal System.Windows.Controls.Label Lbl_No_Adv_Search;
        internal System.Windows.Controls.TabItem Tab_Adv;
        internal System.Windows.Controls.DockPanel Pnl_Adv;
        internal System.Windows.Controls.Canvas Adv_Header;
        internal System.Windows.Controls.Label Lbl_Today_Adv;
        internal System.Windows.Controls.Label Lbl_Search_Adv;
        internal Image Img_Logo_Adv;
        internal System.Windows.Controls.TextBlock Lbl_Title_Adv;
        internal Image Img_Back_Adv;
        internal System.Windows.Controls.ScrollViewer Scr_Items_Adv;
        internal System.Windows.Controls.StackPanel Pnl_Items_Adv;
        internal System.Windows.Controls.Grid Pic_Wait_Adv;
        internal System.Windows.Controls.TabItem Tab_About;
        internal System.Windows.Controls.DockPanel Pnl_About;
        internal System.Windows.Controls.Canvas About_Header;
        internal System.Windows.Controls.Label Lbl_Today_About;
        internal System.Windows.Controls.Label Lbl_Search_About;
        internal Image Img_Logo_About;
        internal Image Img_Back_About;
        internal System.Windows.Controls.Label Lbl_Title_About;
        internal System.Windows.Controls.TextBlock Lbl_Text_About;
        internal System.Windows.Controls.WebBrowser Web_About;
        internal System.Windows.Controls.TabItem Tab_Setting;
        internal System.Windows.Controls.DockPanel Pnl_Setting;
        internal System.Windows.Controls.Canvas Setting_Header;
        internal System.Windows.Controls.Label Lbl_Today_Setting;
        internal System.Windows.Controls.Label Lbl_Search_Setting;
        internal Image Img_Logo_Setting;
        internal Image Img_Back_Setting_Copy;
        internal System.Windows.Controls.Label Lbl_Title_setting;
        internal System.Windows.Controls.Label Lbl_Title_Noti;
        internal System.Windows.Controls.CheckBox Chb_Noti_Set;
        internal System.Windows.Controls.Label Lbl_Auto_Update;
        internal System.Windows.Controls.Label Lbl_Update1_Set;
        internal System.Windows.Controls.Label Lbl_Update2_Set;
        /// <summary>
        /// A plain TextBox rather than a numeric control; whatever is typed into it goes first
        /// through NumUD_Update_PreviewTextInput.
        /// </summary>
        internal System.Windows.Controls.TextBox NumUD_Set;
        internal System.Windows.Controls.Label Lbl_Auto_Start;
        internal System.Windows.Controls.CheckBox Chb_AutoStart_Set;
        internal System.Windows.Controls.Button Btn_Submit_Set;
        internal System.Windows.Controls.TabItem Tab_SetAdv;
        internal System.Windows.Controls.DockPanel Pnl_SetAdv;
        internal System.Windows.Controls.Canvas SetAv_Header;
        internal System.Windows.Controls.Label Lbl_Today_SetAdv;
        internal System.Windows.Controls.Label Lbl_Search_SetAdv;
        internal Image Img_Logo_SetAdv;
        internal Image Img_Back_SetAdv;
        internal System.Windows.Controls.Label Lbl_Title_SetAdv;
        internal System.Windows.Controls.Label Lbl_S_SetAdv;
        internal System.Windows.Controls.TextBlock Lbl_State_SetAdv;
        internal Image Pic_Arrow;
        internal System.Windows.Controls.Label Lbl_J_SetAdv;
        internal System.Windows.Controls.TextBlock Lbl_Job_SetAdv;
        internal Image Pic_Arrow2;
        internal System.Windows.Controls.Label Lbl_M_SetAdv;
        internal System.Windows.Controls.TextBlock Lbl_Major_SetAdv;
        internal Image Pic_Arrow3;
        internal System.Windows.Controls.Label Lbl_G_SetAdv;
        /// <summary>
        /// The three radio buttons share one WrapPanel and set no GroupName, so WPF groups them by
        /// that parent and checking one clears the other two.
        /// </summary>
        internal System.Windows.Controls.RadioButton Rbtn_Female;
        internal System.Windows.Controls.RadioButton Rbtn_Male;
        internal System.Windows.Controls.RadioButton Rbtn_All;
        internal System.Windows.Controls.Label Lbl_E_SetAdv;
        internal System.Windows.Controls.TextBox Txt_Email_SetAdv;
        internal System.Windows.Controls.Button Btn_Submit_SetAdv;
        /// <summary>
        /// Added to MainTab as a bare TabItem: InitializeComponent gives it a name but no content
        /// or header, and it holds index 6 of MainTab.
        /// </summary>
        internal System.Windows.Controls.TabItem Tab_News_Page;
        internal System.Windows.Controls.TabItem Tab_Adv_Page;
        internal System.Windows.Controls.DockPanel Pnl_Adv_Page;
        internal System.Windows.Controls.Canvas APage_Header;
        internal System.Windows.Controls.Label Lbl_Today_APage;
        internal Image Img_Logo_APage;
        internal Image Pic_View_APage;
        internal System.Windows.Controls.TextBlock Lbl_View_APage;
        internal Image Pic_Fav_APage;
        internal System.Windows.Controls.TextBlock Lbl_Fav_APage;
        internal Image Pic_Share_APage;
        internal System.Windows.Controls.TextBlock Lbl_Share_APage;
        /// <summary>
        /// Lies in the ad page header's WrapPanel beside the icons; it starts Hidden, which keeps
        /// its space, so showing it later does not shift the back image after it.
        /// </summary>
        internal System.Windows.Controls.Grid Grd_Success_CopyApage;
        internal Image Pic_Share_Apage;
        internal System.Windows.Controls.TextBlock Lbl_Share_Apage;
        internal Image Img_Back_APage;
        internal System.Windows.Controls.DockPanel Pnl_Date_APage;
        internal System.Windows.Controls.TextBlock Lbl_Date_APage;
        internal System.Windows.Controls.TextBlock Lbl_FirstTitle_APage;
        internal System.Windows.Controls.Grid Pnl_Info_APage;
        internal System.Windows.Controls.TextBlock Lbl_Info_Title;
        internal System.Windows.Controls.Grid Pnl_Tel_APage;
        internal System.Windows.Controls.Label Lbl_T_APage;
        internal System.Windows.Controls.TextBlock Lbl_Tel_APage;
        internal System.Windows.Controls.Grid Pnl_TelSep_APage;
        internal System.Windows.Controls.Grid Pnl_Email_APage;
        internal System.Windows.Controls.Label Lbl_E_APage;
        /// <summary>
        /// A TextBox although its name marks it as a label; it sits in Pnl_Email_APage after
        /// Lbl_E_APage.
        /// </summary>
        internal System.Windows.Controls.TextBox Lbl_Email_APage;
        internal System.Windows.Controls.Grid Pnl_EmailSep_APage;
        internal System.Windows.Controls.Grid Pnl_Address_APage;
        internal System.Windows.Controls.Label Lbl_A_APage;
        internal System.Windows.Controls.TextBlock Lbl_Address_APage;
        internal System.Windows.Controls.Grid Pnl_AddSep_APage;
        internal System.Windows.Controls.Grid Pnl_Resume_APage;
        internal System.Windows.Controls.Button Btn_Resume_APage;
        internal System.Windows.Controls.Grid Pnl_ResSep_APage;
        internal System.Windows.Controls.ScrollViewer Scr_Tag_APage;
        internal System.Windows.Controls.WrapPanel Pnl_Tag_APage;
        internal System.Windows.Controls.WebBrowser Web_APage;
        internal System.Windows.Controls.Grid Pic_Wait_APage;
        internal System.Windows.Controls.TabItem Tab_Your_Adv;
        internal System.Windows.Controls.DockPanel Pnl_Your;
        internal System.Windows.Controls.Canvas Your_Header;
        internal System.Windows.Controls.Label Lbl_Today_Your;
        internal System.Windows.Controls.Label Lbl_Search_Your;
        internal Image Img_Logo_Your;
        internal System.Windows.Controls.Label Lbl_Title_Your;
        internal Image Img_Back_Your;
        internal System.Windows.Controls.TextBlock Lbl_State_Your;
        internal System.Windows.Controls.TextBlock Lbl_Job_Your;
        internal System.Windows.Controls.TextBlock Lbl_Major_Your;
        internal System.Windows.Controls.ScrollViewer Scr_Items_Your;
        internal System.Windows.Controls.StackPanel Pnl_Items_Your;
        internal System.Windows.Controls.Grid Pic_Wait_Your;
        internal System.Windows.Controls.TabItem Tab_News;
        internal System.Windows.Controls.DockPanel Pnl_News;
        internal System.Windows.Controls.Canvas News_Header;
        internal System.Windows.Controls.Label Lbl_Today_News;
        internal System.Windows.Controls.Label Lbl_Search_News;
        internal Image Img_Logo_News;
        internal Image Img_Back_News;
        internal System.Windows.Controls.Label Lbl_Title_News;
        internal System.Windows.Controls.Button Btn_Emp_News;
        internal System.Windows.Controls.Label Lbl_Emp;
        internal System.Windows.Controls.Button Btn_Eme_News;
        internal System.Windows.Controls.Label Lbl_Eme;
        internal System.Windows.Controls.Button Btn_Wor_News;
        internal System.Windows.Controls.Label Lbl_Wor;
        internal System.Windows.Controls.TabItem Tab_Favorite;
        internal System.Windows.Controls.DockPanel Pnl_Favorite;
        internal System.Windows.Controls.Canvas Fav_Header;
        internal System.Windows.Controls.Label Lbl_Today_Fav;
        internal System.Windows.Controls.Label Lbl_Search_Fav;
        internal Image Img_Logo_Fav;
        internal System.Windows.Controls.Label Lbl_Title_Fav;
        internal Image Img_Back_Fav;
        internal System.Windows.Controls.Label Lbl_Adv_Fav;
        internal System.Windows.Controls.Label Lbl_News_Fav;
        internal System.Windows.Controls.Label Lbl_No_Adv;
        internal System.Windows.Controls.Label Lbl_No_News;
        internal System.Windows.Controls.ScrollViewer Scr_Adv_Items;
        internal System.Windows.Controls.StackPanel Pnl_Adv_Items;
        internal System.Windows.Controls.ScrollViewer Scr_News_Items;
        internal System.Windows.Controls.StackPanel Pnl_News_Items;
        internal System.Windows.Controls.Grid Pic_Wait_Fav;
        internal System.Windows.Controls.TabItem Tab_Contact;
        internal System.Windows.Controls.DockPanel Pnl_Contact;
        internal System.Windows.Controls.Canvas Contact_Header;
        internal System.Windows.Controls.Label Lbl_Today_Contact;
        internal System.Windows.Controls.Label Lbl_Search_Contact;
        internal Image Img_Logo_Contact;
        internal Image Img_Back_Contact;
        internal System.Windows.Controls.Label Lbl_Title_Contact;
        internal System.Windows.Controls.Label Lbl_Ph;
        internal System.Windows.Controls.Label Lbl_Phone;
        internal System.Windows.Controls.Label Lbl_Web;
        internal System.Windows.Controls.Label Lbl_Website;
        internal System.Windows.Controls.Label Lbl_E;
        internal System.Windows.Controls.Label Lbl_EmailAddress;
        internal System.Windows.Controls.TextBox Rtxt_Text_Contact;
        internal System.Windows.Controls.Button Btn_Submit_Contact;
        internal System.Windows.Controls.TabItem Tab_Bug;
        internal System.Windows.Controls.DockPanel Pnl_Bug;
        internal System.Windows.Controls.Canvas Bug_Header;
        internal System.Windows.Controls.Label Lbl_Today_Bug;
        internal System.Windows.Controls.Label Lbl_Search_Bug;
        internal Image Img_Logo_Bug;
        internal Image Img_Back_Bug;
        internal System.Windows.Controls.Label Lbl_Title_Bug;
        internal System.Windows.Controls.TextBlock Lbl_Mes_Bug;
        internal System.Windows.Controls.TextBox Rtxt_Message_Bug;
        internal System.Windows.Controls.Button Btn_Sebd_Bug;
        internal System.Windows.Controls.TextBlock Lbl_Email;
        internal System.Windows.Controls.Button Btn_Email;
        internal System.Windows.Controls.TabItem Tab_Browser;
        internal System.Windows.Controls.DockPanel Pnl_Browser;
        internal Image Img_Back_Web;
        internal Image Img_BackWard;
        internal Image Img_ForeWard;
        internal Image Img_Refresh;
        internal Image Img_Share;
        internal System.Windows.Controls.Grid Grd_Success_CopyWeb;
        /// <summary>
        /// Holds the browser copy notice; Grd_Success_CopyWeb wraps it, and that Grid's visibility
        /// decides whether the notice shows.
        /// </summary>
        internal System.Windows.Controls.Border Lbl_Seccess_BorderWeb;
        internal System.Windows.Controls.TextBlock Lbl_Succeess_Web;
        internal System.Windows.Controls.TextBlock Lbl_Title_Web;
        internal System.Windows.Controls.WebBrowser Web;
        internal System.Windows.Controls.Grid Pic_Wait_Web;
        internal System.Windows.Controls.TabItem Tab_Intro;
        internal System.Windows.Controls.DockPanel Pnl_Intro;
        internal System.Windows.Controls.Canvas Intro_Header;
        internal System.Windows.Controls.Label Lbl_Today_Intro;
        internal System.Windows.Controls.Label Lbl_Search_Intro;
        internal Image Img_Logo_Intro;
        internal Image Img_Back_Intro;
        internal System.Windows.Controls.Label Lbl_Title_Intro;
        internal System.Windows.Controls.TextBlock Lbl_Intro_Text;
        internal System.Windows.Controls.Button Btn_Submit_Intro;
        internal System.Windows.Controls.Grid Grd_Success_Copy;
        internal System.Windows.Controls.Border Lbl_Seccess_Border;
        internal System.Windows.Controls.TextBlock Lbl_Succeess_Intro;
        /// <summary>
        /// Laid over DockPnl_Main in the root cell and under Grd_Wait; the reconnect button fills
        /// it, with the icon and the countdown drawn on top in that order.
        /// </summary>
        internal System.Windows.Controls.Grid Pnl_DisConnect;
        internal System.Windows.Controls.Button Btn_ReConnect;
        /// <summary>
        /// Declared new because Window already has an Icon property of type ImageSource; inside
        /// this class the name Icon means this Image, so the window's own icon has to be reached
        /// through base.Icon.
        /// </summary>
        internal new Image Icon;
        internal System.Windows.Controls.TextBlock Lbl_Disconnect_Count;
        /// <summary>
        /// Topmost layer of DockPnl_Win, as it is added last; while visible it covers the whole
        /// window and takes its clicks, and while Hidden it takes no input.
        /// </summary>
        internal System.Windows.Controls.Grid Grd_Wait;
        internal System.Windows.Controls.TextBlock Lbl_Wait;

        /// <summary>
        /// Builds the control tree and must run before any field is used. Window events are
        /// attached first, then the fifteen pages are built into MainTab, MainTab is wrapped in
        /// Pnl_Content and docked beside the menu, the disconnect panel and wait cover are built,
        /// and the three layers go into DockPnl_Win, which becomes the window Content last.
        /// MainTab_SelectionChanged is attached before the pages go in, so any selection change
        /// that adding them causes also reaches it.
        /// </summary>
        public void InitializeComponent()
        {
            Main = this;
            Name = "Main";
            Loaded += Window_Loaded;
            Closed += Main_Closed;
            Activated += Main_Activated;
            StateChanged += Main_StateChanged;
            Closing += Main_Closing;

            Make(out MainTab, "MainTab");
            MainTab.SelectionChanged += MainTab_SelectionChanged;
            MainTab.Items.Add(BuildMainTab());
            MainTab.Items.Add(BuildSearchTab());
            MainTab.Items.Add(BuildAdvTab());
            MainTab.Items.Add(BuildAboutTab());
            MainTab.Items.Add(BuildSettingTab());
            MainTab.Items.Add(BuildSetAdvTab());
            MainTab.Items.Add(Make(out Tab_News_Page, "Tab_News_Page"));
            MainTab.Items.Add(BuildAdvPageTab());
            MainTab.Items.Add(BuildYourTab());
            MainTab.Items.Add(BuildNewsTab());
            MainTab.Items.Add(BuildFavoriteTab());
            MainTab.Items.Add(BuildContactTab());
            MainTab.Items.Add(BuildBugTab());
            MainTab.Items.Add(BuildBrowserTab());
            MainTab.Items.Add(BuildIntroTab());

            Fill(Make(out Pnl_Content, "Pnl_Content"), MainTab);
            Fill(Make(out DockPnl_Main, "DockPnl_Main"), BuildMenu(), Pnl_Content);

            Make(out Pnl_DisConnect, "Pnl_DisConnect");
            Pnl_DisConnect.IsEnabledChanged += Pnl_Disconnect_IsEnabledChanged;
            Caption(Make(out Btn_ReConnect, "Btn_ReConnect"), "اتصال دوباره");
            Btn_ReConnect.Click += Btn_Reconnect_Click;
            // The countdown is drawn over the reconnect button, which fills the panel, and lets
            // the clicks through to it.
            Make(out Lbl_Disconnect_Count, "Lbl_Disconnect_Count").IsHitTestVisible = false;
            Fill(Pnl_DisConnect, Btn_ReConnect, Make(out Icon, "Icon"), Lbl_Disconnect_Count);

            // The wait cover lies over the whole window; it is shown only while a message or the
            // profile is being sent.
            Fill(Make(out Grd_Wait, "Grd_Wait"), Make(out Lbl_Wait, "Lbl_Wait"));
            Grd_Wait.Visibility = Visibility.Hidden;

            Fill(Make(out DockPnl_Win, "DockPnl_Win"), DockPnl_Main, Pnl_DisConnect, Grd_Wait);
            Content = DockPnl_Win;
        }

        /// <summary>
        /// Builds the side menu as a Grid with one Auto row per element, so entries stack top to
        /// bottom in argument order. Most entries come from BuildMenuItem; the update and timer
        /// entries are built by hand before the Stack call.
        /// </summary>
        private System.Windows.Controls.Grid BuildMenu()
        {
            // The separators are created first because the Stack call passes them through their
            // fields, which would still be null there otherwise.
            Make(out Sep_Menu1, "Sep_Menu1");
            Make(out Sep_Menu2, "Sep_Menu2");
            Make(out Sep_Menu3, "Sep_Menu3");
            Make(out Sep_Menu4, "Sep_Menu4");
            Make(out Sep_Menu5, "Sep_Menu5");

            // Only the label takes the update click; Img_Update_Item beside it gets no handler.
            Caption(Make(out Lbl_Update_Item, "Lbl_Update_Item"), "به روز رسانی");
            Lbl_Update_Item.MouseLeftButtonUp += Lbl_Update_Item_MouseLeftButtonUp;
            // MenuEntry only sizes the canvas, so unlike the entries from BuildMenuItem, this one
            // and the timer entry get no MenuItem_Enter or MenuItem_Leave hover handlers.
            Fill(MenuEntry(out Cnv_Update_MenuItem, "Cnv_Update_MenuItem"), Make(out Img_Update_Item, "Img_Update_Item"), Lbl_Update_Item);
            Fill(MenuEntry(out Cnv_Timer_MenuItem, "Cnv_Timer_MenuItem"), Make(out Lbl_Timer_Item, "Lbl_Timer_Item"));

            // Each argument takes the next Auto row: the first eight entries fill rows 0 to 7,
            // Sep_Menu1 row 8, and so on down to Cnv_Timer_MenuItem in row 21, so inserting an
            // element moves every row after it. Cnv_Relate_MenuItem uses
            // Lbl_Your_Item_MouseLeftButtonUp as its click handler.
            return Stack(Make(out StPnl_Menu, "StPnl_Menu"),
                BuildMenuItem(out Cnv_View_MenuItem, "Cnv_View_MenuItem", out Img_View_Item, "Img_View_Item", out Lbl_View_Item, "Lbl_View_Item", "سایت آگهی شغلی", Lbl_View_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Home_MenuItem, "Cnv_Home_MenuItem", out Img_Home_Item, "Img_Home_Item", out Lbl_Home_Item, "Lbl_Home_Item", "صفحه اصلی", Lbl_Home_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Relate_MenuItem, "Cnv_Relate_MenuItem", out Img_Relate_Item, "Img_Relate_Item", out Lbl_Relate_Item, "Lbl_Relate_Item", "آگهی های مرتبط", Lbl_Your_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_VIP_MenuItem, "Cnv_VIP_MenuItem", out Img_VIP_Item, "Img_VIP_Item", out Lbl_VIP_Item, "Lbl_VIP_Item", "آگهی های ویژه", Lbl_VIP_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Search_MenuItem, "Cnv_Search_MenuItem", out Img_Search_Item, "Img_Search_Item", out Lbl_Search_Item, "Lbl_Search_Item", "جست و جو", Lbl_Search_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_News_MenuItem, "Cnv_News_MenuItem", out Img_News_Item, "Img_News_Item", out Lbl_News_Item, "Lbl_News_Item", "اخبار", Lbl_News_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Fav_MenuItem, "Cnv_Fav_MenuItem", out Img_Fav_Item, "Img_Fav_Item", out Lbl_Fav_Item, "Lbl_Fav_Item", "علاقه مندی ها", Lbl_Fav_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Resume_MenuItem, "Cnv_Resume_MenuItem", out Img_Resume_Item, "Img_Resume_Item", out Lbl_Resume_Item, "Lbl_Resume_Item", "رزومه ساز رایگان", Lbl_Resume_Item_MouseLeftButtonUp),
                Sep_Menu1,
                BuildMenuItem(out Cnv_AdvSet_MenuItem, "Cnv_AdvSet_MenuItem", out Img_AdvSet_Item, "Img_AdvSet_Item", out Lbl_AdvSet_Item, "Lbl_AdvSet_Item", "تنظیمات آگهی", Lbl_SetAdv_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_NotSet_MenuItem, "Cnv_NotSet_MenuItem", out Img_NotSet_Item, "Img_NotSet_Item", out Lbl_NotSet_Item, "Lbl_NotSet_Item", "تنظیمات", Lbl_Setting_Item_MouseLeftButtonUp),
                Sep_Menu2,
                BuildMenuItem(out Cnv_AddAdv_MenuItem, "Cnv_AddAdv_MenuItem", out Img_AddAdv_Item, "Img_AddAdv_Item", out Lbl_AddAdv_Item, "Lbl_AddAdv_Item", "درج آگهی استخدام", Lbl_AddAdv_Item_MouseLeftButtonUp),
                Sep_Menu3,
                BuildMenuItem(out Cnv_Contact_MenuItem, "Cnv_Contact_MenuItem", out Img_Contact_Item, "Img_Contact_Item", out Lbl_Contact_Item, "Lbl_Contact_Item", "تماس با ما", Lbl_COntact_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_About_MenuItem, "Cnv_About_MenuItem", out Img_About_Item, "Img_About_Item", out Lbl_About_Item, "Lbl_About_Item", "درباره ما", Lbl_About_Item_MouseLeftButtonUp),
                Sep_Menu4,
                BuildMenuItem(out Cnv_Intro_MenuItem, "Cnv_Intro_MenuItem", out Img_Intro_Item, "Img_Intro_Item", out Lbl_Intro_Item, "Lbl_Intro_Item", "معرفی به دوستان", Lbl_Share_Item_MouseLeftButtonUp),
                BuildMenuItem(out Cnv_Bug_MenuItem, "Cnv_Bug_MenuItem", out Img_Bug_Item, "Img_Bug_Item", out Lbl_Bug_Item, "Lbl_Bug_Item", "گزارش خطا", Lbl_Bug_Item_MouseLeftButtonUp),
                Sep_Menu5,
                Cnv_Update_MenuItem,
                Cnv_Timer_MenuItem);
        }

        /// <summary>
        /// Home page: header, three filter boxes and eight shortcut buttons dock to the top, then
        /// the related-ads group docks under them and the important-ads group, passed last, fills
        /// what is left.
        /// </summary>
        private System.Windows.Controls.TabItem BuildMainTab()
        {
            // SearchLabel wires this header's search label to Lbl_Search_Main_MouseLeftButtonUp,
            // the handler that every page header's search label shares.
            var header = Header(out Main_Header, "Main_Header",
                Make(out Lbl_Today_Main, "Lbl_Today_Main"),
                SearchLabel(out Lbl_Search_Main, "Lbl_Search_Main"),
                Make(out Img_Logo_main, "Img_Logo_main"));

            // Each filter is its own Grid holding one TextBlock; the click handler sits on the
            // Grid, and MouseLeftButtonUp bubbles up from the TextBlock to it.
            var filters = Fill(new System.Windows.Controls.WrapPanel(),
                Filter(new System.Windows.Controls.Grid(), Lbl_Major_MouseLeftButtonUp, Make(out Lbl_Major, "Lbl_Major")),
                Filter(new System.Windows.Controls.Grid(), Lbl_Job_MouseLeftButtonUp, Make(out Lbl_Job, "Lbl_Job")),
                Filter(new System.Windows.Controls.Grid(), Lbl_State_MouseLeftButtonUp, Make(out Lbl_State, "Lbl_State")));

            // The WrapPanel lets the eight buttons flow onto further lines when the page is too
            // narrow for one row.
            var buttons = Fill(new System.Windows.Controls.WrapPanel(),
                MainButton(out Btn_Fav_Main, "Btn_Fav_Main", out Pnl_Fav_Main, "Pnl_Fav_Main", out Img_Fav_Main, "Img_Fav_Main", out Lbl_Fav_Main, "Lbl_Fav_Main", "علاقه مندی ها", Btn_Fav_Main_Click),
                MainButton(out Btn_General_Main, "Btn_General_Main", out Pnl_General_Main, "Pnl_General_Main", out Img_General_Main, "Img_General_Main", out Lbl_General_Main, "Lbl_General_Main", "اخبار سراسری", Btn_General_Main_Click),
                MainButton(out Btn_Bank_Main, "Btn_Bank_Main", out Pnl_Bank_Main, "Pnl_Bank_Main", out Img_Bank_Main, "Img_Bank_Main", out Lbl_Bank_Main, "Lbl_Bank_Main", "اخبار بانک ها", Btn_Bank_Main_Click),
                MainButton(out Btn_News_Main, "Btn_News_Main", out Pnl_News_Main, "Pnl_News_Main", out Img_News_Main, "Img_News_Main", out Lbl_News_Main, "Lbl_News_Main", "اخبار", Btn_News_Main_Click),
                MainButton(out Btn_Job_Main, "Btn_Job_Main", out Pnl_Job_Main, "Pnl_Job_Main", out Img_Job_Main, "Img_Job_Main", out Lbl_Job_Main, "Lbl_Job_Main", "تخصص ها", Btn_Job_Main_Click),
                MainButton(out Btn_City_Main, "Btn_City_Main", out Pnl_City_Main, "Pnl_City_Main", out Img_City_Main, "Img_City_Main", out Lbl_City_Main, "Lbl_City_Main", "استان ها", Btn_City_Main_Click),
                MainButton(out Btn_VIP_Main, "Btn_VIP_Main", out Pnl_VIP_Main, "Pnl_VIP_Main", out Img_VIP_Main, "Img_VIP_Main", out Lbl_VIp_Main, "Lbl_VIp_Main", "آگهی های ویژه", Btn_VIP_Main_Click),
                MainButton(out Btn_Relate_Main, "Btn_Relate_Main", out Pnl_Relate_Main, "Pnl_Relate_Main", out Img_Relate_Main, "Img_Relate_Main", out Lbl_Relate_Main, "Lbl_Relate_Main", "آگهی های مرتبط", Btn_Relate_Main_Click));
            // The VIP button takes the menu's VIP handler on MouseLeftButtonUp besides its own
            // Btn_VIP_Main_Click.
            Btn_VIP_Main.MouseLeftButtonUp += Lbl_VIP_Item_MouseLeftButtonUp;

            Make(out Dgv_Rel, "Dgv_Rel");
            // The one column binds to the property named title on each row item; the path is
            // looked up by name when rows are shown, so an item without that property shows an
            // empty cell.
            Dgv_Rel.Columns.Add(new System.Windows.Controls.DataGridTextColumn { Binding = new System.Windows.Data.Binding("title") });
            // SelectedCellsChanged is raised for cells added to and removed from the selection, so
            // the handler also runs when the selection is cleared.
            Dgv_Rel.SelectedCellsChanged += Dgv_Rel_SelectedCellsChanged;
            Dgv_Rel.MouseEnter += Dgv_Rel_MouseEnter;
            MoreButton(out Btn_More_RelatedAdv, "Btn_More_RelatedAdv", "همه آگهی های مرتبط");
            Btn_More_RelatedAdv.Click += Btn_More_RelatedAdv_Click;
            Make(out Gr_Relate_Adv, "Gr_Relate_Adv");
            // Dgv_Rel, Icon_rel and Btn_More_RelatedAdv share this Grid's one cell and draw in
            // that order, so the icon and button lie over the list.
            Gr_Relate_Adv.Content = Fill(new System.Windows.Controls.Grid(), Dgv_Rel, Make(out Icon_rel, "Icon_rel"), Btn_More_RelatedAdv);

            // Built the same way as the related group; only the names, caption and handlers
            // differ.
            Make(out Dgv_Imp, "Dgv_Imp");
            Dgv_Imp.Columns.Add(new System.Windows.Controls.DataGridTextColumn { Binding = new System.Windows.Data.Binding("title") });
            Dgv_Imp.SelectedCellsChanged += Dgv_Imp_SelectedCellsChanged;
            Dgv_Imp.MouseEnter += Dgv_Imp_MouseEnter;
            MoreButton(out Btn_More_ImportantAdv, "Btn_More_ImportantAdv", "همه آگهی های مهم");
            Btn_More_ImportantAdv.Click += Btn_More_ImportantAdv_Click;
            Make(out Gr_Important_Adv, "Gr_Important_Adv");
            Gr_Important_Adv.Content = Fill(new System.Windows.Controls.Grid(), Dgv_Imp, Make(out Icon_imp, "Icon_imp"), Btn_More_ImportantAdv);

            // Of the five parts, the first four dock to the top in order and Gr_Important_Adv, as
            // the last, fills the rest of the page.
            return BuildPage(out Tab_Main, "Tab_Main", out Pnl_Main, "Pnl_Main", Pnl_Main_IsEnabledChanged,
                header, filters, buttons, Gr_Relate_Adv, Gr_Important_Adv);
        }

        /// <summary>
        /// Search page: a header with a back image, a search bar, then a results area that fills
        /// the remaining height.
        /// </summary>
        private System.Windows.Controls.TabItem BuildSearchTab()
        {
            var header = Header(out Search_Header, "Search_Header",
                Make(out Lbl_Today_Search, "Lbl_Today_Search"),
                Make(out Img_Logo_Search, "Img_Logo_Search"),
                Make(out Lbl_Title_Search, "Lbl_Title_Search"),
                Clickable(out Img_Back_Search, "Img_Back_Search", "ic_back.png", Img_Back_Search_MouseLeftButtonUp));

            Make(out Txt_Search, "Txt_Search");
            // Tag is the hint that the focus handlers clear and restore.
            Txt_Search.Tag = "جست و جو کنید ....";
            // These focus handlers are shared with the contact and bug text boxes, so all three
            // work through the text each keeps in its Tag.
            Txt_Search.GotFocus += Txt_Search_Enter;
            Txt_Search.LostFocus += Txt_Search_Leave;
            Caption(Make(out Btn_Search, "Btn_Search"), "جست و جو");
            Btn_Search.Click += Btn_Search_Click;

            // The WrapPanel lines up the icon, text box, three filter boxes and button, and on a
            // narrow window moves the later ones onto a new line instead of cutting them off.
            var searchBar = Fill(new System.Windows.Controls.WrapPanel(),
                Make(out Img_Icone_Search, "Img_Icone_Search"),
                Txt_Search,
                Filter(new System.Windows.Controls.DockPanel(), Lbl_State_Search_MouseLeftButtonUp, Make(out Lbl_State_Search, "Lbl_State_Search")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Job_Search_MouseLeftButtonUp, Make(out Lbl_Job_Search, "Lbl_Job_Search")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Major_Search_MouseLeftButtonUp, Make(out Lbl_Major_Search, "Lbl_Major_Search")),
                Btn_Search);

            Make(out Scr_Items_Search, "Scr_Items_Search");
            // ScrollChanged is raised on any change of offset, extent or viewport, so the handler
            // runs when items are added and the list grows, not only when the user scrolls.
            Scr_Items_Search.ScrollChanged += Scr_Items_Search_ScrollChanged;
            // The StackPanel is where result items go; the viewer measures it with unlimited
            // height, so it grows with each item and the viewer scrolls.
            Scr_Items_Search.Content = Make(out Pnl_Items_Search, "Pnl_Items_Search");

            // The list, the wait picture and the no-ads label share one cell in that order, so the
            // wait picture and the label, when visible, lie over the list.
            var results = Fill(new System.Windows.Controls.Grid(),
                Scr_Items_Search,
                Make(out Pic_Wait_Search, "Pic_Wait_Search"),
                Make(out Lbl_No_Adv_Search, "Lbl_No_Adv_Search"));

            // Header and search bar dock to the top and the results Grid fills the remaining
            // height.
            return BuildPage(out Tab_Search, "Tab_Search", out Pnl_Search, "Pnl_Search", Pnl_Search_IsEnabledChanged,
                header, searchBar, results);
        }

        /// <summary>
        /// Ads list page, laid out like the search page without the search bar: header on top, list
        /// filling the rest.
        /// </summary>
        private System.Windows.Controls.TabItem BuildAdvTab()
        {
            var header = Header(out Adv_Header, "Adv_Header",
                Make(out Lbl_Today_Adv, "Lbl_Today_Adv"),
                SearchLabel(out Lbl_Search_Adv, "Lbl_Search_Adv"),
                Make(out Img_Logo_Adv, "Img_Logo_Adv"),
                Make(out Lbl_Title_Adv, "Lbl_Title_Adv"),
                Clickable(out Img_Back_Adv, "Img_Back_Adv", "ic_back.png", Img_Back_Adv_MouseLeftButtonUp));

            Make(out Scr_Items_Adv, "Scr_Items_Adv");
            Scr_Items_Adv.ScrollChanged += Scr_Items_Adv_ScrollChanged;
            // The same ScrollChanged and MouseEnter pair is attached to Scr_Items_Your,
            // Scr_Adv_Items and Scr_News_Items, each with its own handlers.
            Scr_Items_Adv.MouseEnter += Scr_Items_Adv_MouseEnter;
            Scr_Items_Adv.Content = Make(out Pnl_Items_Adv, "Pnl_Items_Adv");

            // Pic_Wait_Adv is added after the viewer, so in the shared cell it lies over the list.
            var items = Fill(new System.Windows.Controls.Grid(), Scr_Items_Adv, Make(out Pic_Wait_Adv, "Pic_Wait_Adv"));

            return BuildPage(out Tab_Adv, "Tab_Adv", out Pnl_Adv, "Pnl_Adv", Pnl_Adv_IsEnabledChanged,
                header, items);
        }

        /// <summary>
        /// About page: Lbl_Text_About docks under the header and Web_About, passed last, fills the
        /// rest.
        /// </summary>
        private System.Windows.Controls.TabItem BuildAboutTab()
        {
            var header = Header(out About_Header, "About_Header",
                Make(out Lbl_Today_About, "Lbl_Today_About"),
                SearchLabel(out Lbl_Search_About, "Lbl_Search_About"),
                Make(out Img_Logo_About, "Img_Logo_About"),
                Clickable(out Img_Back_About, "Img_Back_About", "ic_back.png", Img_Back_About_MouseLeftButtonUp),
                Make(out Lbl_Title_About, "Lbl_Title_About"));

            return BuildPage(out Tab_About, "Tab_About", out Pnl_About, "Pnl_About", Pnl_About_IsEnabledChanged,
                header,
                Make(out Lbl_Text_About, "Lbl_Text_About"),
                Make(out Web_About, "Web_About"));
        }

        private System.Windows.Controls.TabItem BuildSettingTab()
        {
            var header = Header(out Setting_Header, "Setting_Header",
                Make(out Lbl_Today_Setting, "Lbl_Today_Setting"),
                SearchLabel(out Lbl_Search_Setting, "Lbl_Search_Setting"),
                Make(out Img_Logo_Setting, "Img_Logo_Setting"),
                Clickable(out Img_Back_Setting_Copy, "Img_Back_Setting_Copy", "ic_back.png", Img_Back_Setting_MouseLeftButtonUp),
                Make(out Lbl_Title_setting, "Lbl_Title_setting"));

            Make(out NumUD_Set, "NumUD_Set");
            // PreviewTextInput is raised before the TextBox takes the typed text, so a handler
            // that marks it handled keeps that text out of the box.
            NumUD_Set.PreviewTextInput += NumUD_Update_PreviewTextInput;
            Caption(Make(out Btn_Submit_Set, "Btn_Submit_Set"), "ثبت تنظیمات");
            Btn_Submit_Set.Click += Btn_Submit_Set_Click;

            // The settings body stacks in one column: the notification title and check box, the
            // auto-update labels with NumUD_Set, the autostart label and check box, then the
            // submit button.
            var body = Fill(new System.Windows.Controls.StackPanel(),
                Make(out Lbl_Title_Noti, "Lbl_Title_Noti"),
                Caption(Make(out Chb_Noti_Set, "Chb_Noti_Set"), "نمایش آگهی های جدید"),
                Make(out Lbl_Auto_Update, "Lbl_Auto_Update"),
                Make(out Lbl_Update1_Set, "Lbl_Update1_Set"),
                Make(out Lbl_Update2_Set, "Lbl_Update2_Set"),
                NumUD_Set,
                Make(out Lbl_Auto_Start, "Lbl_Auto_Start"),
                Caption(Make(out Chb_AutoStart_Set, "Chb_AutoStart_Set"), "اجرا با شروع ویندوز"),
                Btn_Submit_Set);

            // Header on top, and the settings StackPanel fills the rest of the page.
            return BuildPage(out Tab_Setting, "Tab_Setting", out Pnl_Setting, "Pnl_Setting", Pnl_Setting_IsEnabledChanged,
                header, body);
        }

        /// <summary>
        /// The ad-settings page. Each of the three filter rows is clickable as a whole through its
        /// panel's handler, and shows its caption beside the chosen value.
        /// </summary>
        private System.Windows.Controls.TabItem BuildSetAdvTab()
        {
            var header = Header(out SetAv_Header, "SetAv_Header",
                Make(out Lbl_Today_SetAdv, "Lbl_Today_SetAdv"),
                SearchLabel(out Lbl_Search_SetAdv, "Lbl_Search_SetAdv"),
                Make(out Img_Logo_SetAdv, "Img_Logo_SetAdv"),
                Clickable(out Img_Back_SetAdv, "Img_Back_SetAdv", "ic_back.png", Img_Back_SetAdv_MouseLeftButtonUp),
                Make(out Lbl_Title_SetAdv, "Lbl_Title_SetAdv"));

            Make(out Txt_Email_SetAdv, "Txt_Email_SetAdv");
            // The e-mail box has focus handlers of its own rather than the shared Txt_Search_Enter
            // and Txt_Search_Leave, and no Tag is set for it.
            Txt_Email_SetAdv.GotFocus += Txt_Email_SetAdv_GotFocus;
            Txt_Email_SetAdv.LostFocus += Txt_Email_SetAdv_LostFocus;
            Caption(Make(out Btn_Submit_SetAdv, "Btn_Submit_SetAdv"), "ثبت");
            Btn_Submit_SetAdv.Click += Btn_Submit_SetAdv_Click;

            // Each filter row is a DockPanel whose children have no Dock set, so caption and value
            // line up from the left and the arrow, as last child, fills what remains.
            var body = Fill(new System.Windows.Controls.StackPanel(),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_State_Set_MouseLeftButtonUp,
                    Caption(Make(out Lbl_S_SetAdv, "Lbl_S_SetAdv"), "استان"),
                    Make(out Lbl_State_SetAdv, "Lbl_State_SetAdv"),
                    Make(out Pic_Arrow, "Pic_Arrow")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Job_Set_MouseLeftButtonUp,
                    Caption(Make(out Lbl_J_SetAdv, "Lbl_J_SetAdv"), "شغل"),
                    Make(out Lbl_Job_SetAdv, "Lbl_Job_SetAdv"),
                    Make(out Pic_Arrow2, "Pic_Arrow2")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Major_Set_MouseLeftButtonUp,
                    Caption(Make(out Lbl_M_SetAdv, "Lbl_M_SetAdv"), "رشته تحصیلی"),
                    Make(out Lbl_Major_SetAdv, "Lbl_Major_SetAdv"),
                    Make(out Pic_Arrow3, "Pic_Arrow3")),
                Make(out Lbl_G_SetAdv, "Lbl_G_SetAdv"),
                Fill(new System.Windows.Controls.WrapPanel(),
                    Caption(Make(out Rbtn_Female, "Rbtn_Female"), "زن"),
                    Caption(Make(out Rbtn_Male, "Rbtn_Male"), "مرد"),
                    Caption(Make(out Rbtn_All, "Rbtn_All"), "همه")),
                Caption(Make(out Lbl_E_SetAdv, "Lbl_E_SetAdv"), "ایمیل"),
                Txt_Email_SetAdv,
                Btn_Submit_SetAdv);

            // Header on top, and the ad-settings StackPanel fills the rest of the page.
            return BuildPage(out Tab_SetAdv, "Tab_SetAdv", out Pnl_SetAdv, "Pnl_SetAdv", Pnl_SetAdv_IsEnabledChanged,
                header, body);
        }

        /// <summary>
        /// Ad detail page: a header of view, bookmark and share images with their captions, then
        /// the date, title, contact details, tags and the page's own browser.
        /// </summary>
        private System.Windows.Controls.TabItem BuildAdvPageTab()
        {
            // Inside this header the share-success Grid stands in line with the icons.
            var header = Header(out APage_Header, "APage_Header",
                Make(out Lbl_Today_APage, "Lbl_Today_APage"),
                Make(out Img_Logo_APage, "Img_Logo_APage"),
                Clickable(out Pic_View_APage, "Pic_View_APage", "ic_view.png", Pic_View_APage_MouseLeftButtonUp),
                Caption(Make(out Lbl_View_APage, "Lbl_View_APage"), "مشاهده در سایت"),
                Clickable(out Pic_Fav_APage, "Pic_Fav_APage", "ic_bookmark_off.png", Pic_Fav_APage_MouseLeftButtonUp),
                Caption(Make(out Lbl_Fav_APage, "Lbl_Fav_APage"), "نشان کردن"),
                Clickable(out Pic_Share_APage, "Pic_Share_APage", "ic_share.png", Pic_Share_APage_MouseLeftButtonUp),
                Caption(Make(out Lbl_Share_APage, "Lbl_Share_APage"), "اشتراک گذاری"),
                Fill(Make(out Grd_Success_CopyApage, "Grd_Success_CopyApage"),
                    Make(out Pic_Share_Apage, "Pic_Share_Apage"),
                    Caption(Make(out Lbl_Share_Apage, "Lbl_Share_Apage"), "متن کپی شد")),
                Clickable(out Img_Back_APage, "Img_Back_APage", "ic_back.png", Img_Back_APage_MouseLeftButtonUp));
            // The copy notices start hidden, as the timer leaves them after their fade.
            Grd_Success_CopyApage.Visibility = Visibility.Hidden;

            // The resume button goes alone into Pnl_Resume_APage, which Stack places between the
            // address separator and Pnl_ResSep_APage.
            Caption(Make(out Btn_Resume_APage, "Btn_Resume_APage"), "ارسال رزومه");
            Btn_Resume_APage.Click += Btn_Resume_APage_Click;

            // Stack gives each of the nine children its own Auto row: the title in row 0, then the
            // tel, e-mail, address and resume panels each followed by its separator, ending with
            // Pnl_ResSep_APage in row 8. A collapsed panel leaves its Auto row at zero height, so
            // the rows below close up.
            var info = Stack(Make(out Pnl_Info_APage, "Pnl_Info_APage"),
                Make(out Lbl_Info_Title, "Lbl_Info_Title"),
                Fill(Make(out Pnl_Tel_APage, "Pnl_Tel_APage"),
                    Make(out Lbl_T_APage, "Lbl_T_APage"),
                    Make(out Lbl_Tel_APage, "Lbl_Tel_APage")),
                Make(out Pnl_TelSep_APage, "Pnl_TelSep_APage"),
                Fill(Make(out Pnl_Email_APage, "Pnl_Email_APage"),
                    Make(out Lbl_E_APage, "Lbl_E_APage"),
                    Make(out Lbl_Email_APage, "Lbl_Email_APage")),
                Make(out Pnl_EmailSep_APage, "Pnl_EmailSep_APage"),
                Fill(Make(out Pnl_Address_APage, "Pnl_Address_APage"),
                    Make(out Lbl_A_APage, "Lbl_A_APage"),
                    Make(out Lbl_Address_APage, "Lbl_Address_APage")),
                Make(out Pnl_AddSep_APage, "Pnl_AddSep_APage"),
                Fill(Make(out Pnl_Resume_APage, "Pnl_Resume_APage"), Btn_Resume_APage),
                Make(out Pnl_ResSep_APage, "Pnl_ResSep_APage"));

            Make(out Scr_Tag_APage, "Scr_Tag_APage");
            // The tags go into a WrapPanel inside a ScrollViewer whose width is fixed by default,
            // so they flow onto new lines and scroll vertically when they run past the height.
            Scr_Tag_APage.Content = Make(out Pnl_Tag_APage, "Pnl_Tag_APage");

            Make(out Web_APage, "Web_APage");
            Web_APage.MouseEnter += Web_APage_MouseEnter;
            // Pic_Wait_APage is added after Web_APage in the same cell.
            var content = Fill(new System.Windows.Controls.Grid(), Web_APage, Make(out Pic_Wait_APage, "Pic_Wait_APage"));

            // Header, date panel, first title, info Grid and tag viewer dock to the top in that
            // order, and the browser Grid, passed last, fills the rest.
            return BuildPage(out Tab_Adv_Page, "Tab_Adv_Page", out Pnl_Adv_Page, "Pnl_Adv_Page", Pnl_Adv_Page_IsEnabledChanged,
                header,
                Fill(Make(out Pnl_Date_APage, "Pnl_Date_APage"), Make(out Lbl_Date_APage, "Lbl_Date_APage")),
                Make(out Lbl_FirstTitle_APage, "Lbl_FirstTitle_APage"),
                info,
                Scr_Tag_APage,
                content);
        }

        /// <summary>
        /// Page with a header, three filter boxes and a scrolling list, laid out like the search
        /// page.
        /// </summary>
        private System.Windows.Controls.TabItem BuildYourTab()
        {
            var header = Header(out Your_Header, "Your_Header",
                Make(out Lbl_Today_Your, "Lbl_Today_Your"),
                SearchLabel(out Lbl_Search_Your, "Lbl_Search_Your"),
                Make(out Img_Logo_Your, "Img_Logo_Your"),
                Make(out Lbl_Title_Your, "Lbl_Title_Your"),
                Clickable(out Img_Back_Your, "Img_Back_Your", "ic_back.png", Img_Back_Your_MouseLeftButtonUp));

            // Each filter is a DockPanel with one TextBlock, clickable through the panel's handler
            // as the click bubbles up from the text.
            var filters = Fill(new System.Windows.Controls.WrapPanel(),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_State_Your_MouseLeftButtonUp, Make(out Lbl_State_Your, "Lbl_State_Your")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Job_Your_MouseLeftButtonUp, Make(out Lbl_Job_Your, "Lbl_Job_Your")),
                Filter(new System.Windows.Controls.DockPanel(), Lbl_Major_Your_MouseLeftButtonUp, Make(out Lbl_Major_Your, "Lbl_Major_Your")));

            Make(out Scr_Items_Your, "Scr_Items_Your");
            Scr_Items_Your.ScrollChanged += Scr_Items_Your_ScrollChanged;
            Scr_Items_Your.MouseEnter += Scr_Items_Your_MouseEnter;
            Scr_Items_Your.Content = Make(out Pnl_Items_Your, "Pnl_Items_Your");

            var items = Fill(new System.Windows.Controls.Grid(), Scr_Items_Your, Make(out Pic_Wait_Your, "Pic_Wait_Your"));

            // Header and filters dock to the top, and the list with its wait picture fills the
            // rest.
            return BuildPage(out Tab_Your_Adv, "Tab_Your_Adv", out Pnl_Your, "Pnl_Your", Pnl_Your_IsEnabledChanged,
                header, filters, items);
        }

        /// <summary>
        /// News page: three buttons in a WrapPanel under the header, each with its own click
        /// handler.
        /// </summary>
        private System.Windows.Controls.TabItem BuildNewsTab()
        {
            var header = Header(out News_Header, "News_Header",
                Make(out Lbl_Today_News, "Lbl_Today_News"),
                SearchLabel(out Lbl_Search_News, "Lbl_Search_News"),
                Make(out Img_Logo_News, "Img_Logo_News"),
                Clickable(out Img_Back_News, "Img_Back_News", "ic_back.png", Img_Back_News_MouseLeftButtonUp),
                Make(out Lbl_Title_News, "Lbl_Title_News"));

            Make(out Btn_Emp_News, "Btn_Emp_News");
            Btn_Emp_News.Click += Btn_Emp_News_Click;
            // Each button's Content is a named Label, so the caption can be reached later through
            // Lbl_Emp, Lbl_Eme or Lbl_Wor.
            Btn_Emp_News.Content = Caption(Make(out Lbl_Emp, "Lbl_Emp"), "اخبار استخدامی");
            Make(out Btn_Eme_News, "Btn_Eme_News");
            Btn_Eme_News.Click += Btn_Eme_News_Click;
            Btn_Eme_News.Content = Caption(Make(out Lbl_Eme, "Lbl_Eme"), "اخبار کارمندان");
            Make(out Btn_Wor_News, "Btn_Wor_News");
            Btn_Wor_News.Click += Btn_Wor_News_Click;
            Btn_Wor_News.Content = Caption(Make(out Lbl_Wor, "Lbl_Wor"), "اخبار کارگران");

            return BuildPage(out Tab_News, "Tab_News", out Pnl_News, "Pnl_News", Pnl_News_IsEnabledChanged,
                header,
                Fill(new System.Windows.Controls.WrapPanel(), Btn_Emp_News, Btn_Eme_News, Btn_Wor_News));
        }

        private System.Windows.Controls.TabItem BuildFavoriteTab()
        {
            var header = Header(out Fav_Header, "Fav_Header",
                Make(out Lbl_Today_Fav, "Lbl_Today_Fav"),
                SearchLabel(out Lbl_Search_Fav, "Lbl_Search_Fav"),
                Make(out Img_Logo_Fav, "Img_Logo_Fav"),
                Make(out Lbl_Title_Fav, "Lbl_Title_Fav"),
                Clickable(out Img_Back_Fav, "Img_Back_Fav", "ic_back.png", Img_Back_Fav_MouseLeftButtonUp));

            // The ads list opens first: Worker_RunWorkerCompleted_Fav shows the list whose label has
            // the top border of 5 that Lbl_Adv_Fav_MouseLeftButtonUp gives the chosen one.
            Caption(Clickable(out Lbl_Adv_Fav, "Lbl_Adv_Fav", Lbl_Adv_Fav_MouseLeftButtonUp), "آگهی ها").BorderThickness = new Thickness(0, 5, 0, 0);
            // The two clickable labels side by side switch between the ads list and the news list.
            var switcher = Fill(new System.Windows.Controls.WrapPanel(),
                Lbl_Adv_Fav,
                Caption(Clickable(out Lbl_News_Fav, "Lbl_News_Fav", Lbl_News_Fav_MouseLeftButtonUp), "اخبار"));

            Make(out Scr_Adv_Items, "Scr_Adv_Items");
            Scr_Adv_Items.ScrollChanged += Scr_Adv_Items_ScrollChanged;
            Scr_Adv_Items.MouseEnter += Scr_Adv_Items_MouseEnter;
            Scr_Adv_Items.Content = Make(out Pnl_Adv_Items, "Pnl_Adv_Items");

            // The news list is built like the ads list, with its own ScrollViewer, StackPanel and
            // handlers, so each list keeps its own scroll position.
            Make(out Scr_News_Items, "Scr_News_Items");
            Scr_News_Items.ScrollChanged += Scr_News_Items_ScrollChanged;
            Scr_News_Items.MouseEnter += Scr_News_Items_MouseEnter;
            Scr_News_Items.Content = Make(out Pnl_News_Items, "Pnl_News_Items");

            // The two empty-list labels, both lists and the wait picture share one cell in that
            // order, so a visible list covers the labels and the wait picture covers everything.
            var items = Fill(new System.Windows.Controls.Grid(),
                Make(out Lbl_No_Adv, "Lbl_No_Adv"),
                Make(out Lbl_No_News, "Lbl_No_News"),
                Scr_Adv_Items,
                Scr_News_Items,
                Make(out Pic_Wait_Fav, "Pic_Wait_Fav"));

            // Header and switch labels dock to the top, and the shared list cell fills the rest.
            return BuildPage(out Tab_Favorite, "Tab_Favorite", out Pnl_Favorite, "Pnl_Favorite", Pnl_Favorite_IsEnabledChanged,
                header, switcher, items);
        }

        private System.Windows.Controls.TabItem BuildContactTab()
        {
            var header = Header(out Contact_Header, "Contact_Header",
                Make(out Lbl_Today_Contact, "Lbl_Today_Contact"),
                SearchLabel(out Lbl_Search_Contact, "Lbl_Search_Contact"),
                Make(out Img_Logo_Contact, "Img_Logo_Contact"),
                Clickable(out Img_Back_Contact, "Img_Back_Contact", "ic_back.png", Img_Back_Contact_MouseLeftButtonUp),
                Make(out Lbl_Title_Contact, "Lbl_Title_Contact"));

            Make(out Rtxt_Text_Contact, "Rtxt_Text_Contact");
            // Its Tag, which the focus handlers restore, is the empty text that the send button
            // checks for.
            Rtxt_Text_Contact.Tag = "";
            Rtxt_Text_Contact.GotFocus += Txt_Search_Enter;
            Rtxt_Text_Contact.LostFocus += Txt_Search_Leave;
            Caption(Make(out Btn_Submit_Contact, "Btn_Submit_Contact"), "ارسال پیام");
            Btn_Submit_Contact.Click += Btn_Submit_Contact_Click;

            // The contact details are six separate labels stacked in one column above the message
            // box and the send button.
            var body = Fill(new System.Windows.Controls.StackPanel(),
                Make(out Lbl_Ph, "Lbl_Ph"),
                Make(out Lbl_Phone, "Lbl_Phone"),
                Make(out Lbl_Web, "Lbl_Web"),
                Make(out Lbl_Website, "Lbl_Website"),
                Make(out Lbl_E, "Lbl_E"),
                Make(out Lbl_EmailAddress, "Lbl_EmailAddress"),
                Rtxt_Text_Contact,
                Btn_Submit_Contact);

            // Header on top, and the contact StackPanel fills the rest of the page.
            return BuildPage(out Tab_Contact, "Tab_Contact", out Pnl_Contact, "Pnl_Contact", Pnl_Contact_IsEnabledChanged,
                header, body);
        }

        /// <summary>
        /// Error-report page: a message label, the message box and send button, then the e-mail
        /// text and its button.
        /// </summary>
        private System.Windows.Controls.TabItem BuildBugTab()
        {
            var header = Header(out Bug_Header, "Bug_Header",
                Make(out Lbl_Today_Bug, "Lbl_Today_Bug"),
                SearchLabel(out Lbl_Search_Bug, "Lbl_Search_Bug"),
                Make(out Img_Logo_Bug, "Img_Logo_Bug"),
                Clickable(out Img_Back_Bug, "Img_Back_Bug", "ic_back.png", Img_Back_Bug_MouseLeftButtonUp),
                Make(out Lbl_Title_Bug, "Lbl_Title_Bug"));

            Make(out Rtxt_Message_Bug, "Rtxt_Message_Bug");
            // Same Tag and focus-handler setup as Rtxt_Text_Contact; LostFocus is attached before
            // GotFocus here, which makes no difference as they are separate events.
            Rtxt_Message_Bug.Tag = "";
            Rtxt_Message_Bug.LostFocus += Txt_Search_Leave;
            Rtxt_Message_Bug.GotFocus += Txt_Search_Enter;
            Caption(Make(out Btn_Sebd_Bug, "Btn_Sebd_Bug"), "ارسال گزارش");
            Btn_Sebd_Bug.Click += Btn_Sebd_Bug_Click;

            var body = Fill(new System.Windows.Controls.StackPanel(),
                Make(out Lbl_Mes_Bug, "Lbl_Mes_Bug"),
                Rtxt_Message_Bug,
                Btn_Sebd_Bug,
                Make(out Lbl_Email, "Lbl_Email"),
                Caption(Make(out Btn_Email, "Btn_Email"), "ایمیل"));

            // Header on top, and the report StackPanel fills the rest of the page.
            return BuildPage(out Tab_Bug, "Tab_Bug", out Pnl_Bug, "Pnl_Bug", Pnl_Bug_IsEnabledChanged,
                header, body);
        }

        /// <summary>
        /// Browser page: no dated header, only a toolbar of clickable images and a title, with the
        /// WebBrowser and its wait picture filling the rest.
        /// </summary>
        private System.Windows.Controls.TabItem BuildBrowserTab()
        {
            Make(out Lbl_Seccess_BorderWeb, "Lbl_Seccess_BorderWeb");
            // A Border takes a single Child rather than Children, so the notice text is set on it
            // directly instead of through Fill.
            Lbl_Seccess_BorderWeb.Child = Caption(Make(out Lbl_Succeess_Web, "Lbl_Succeess_Web"), "متن کپی شد");

            var toolbar = Fill(new System.Windows.Controls.WrapPanel(),
                Clickable(out Img_Back_Web, "Img_Back_Web", "ic_back.png", Img_Back_Web_MouseLeftButtonUp),
                Clickable(out Img_BackWard, "Img_BackWard", "ic_backward.png", Img_BackWard_MouseLeftButtonUp),
                Clickable(out Img_ForeWard, "Img_ForeWard", "ic_forward.png", Img_ForeWard_MouseLeftButtonUp),
                Clickable(out Img_Refresh, "Img_Refresh", "ic_refresh.png", Img_arrow_refresh_MouseLeftButtonUp),
                Clickable(out Img_Share, "Img_Share", "ic_share.png", Img_arrow_Share_MouseLeftButtonUp),
                Fill(Make(out Grd_Success_CopyWeb, "Grd_Success_CopyWeb"), Lbl_Seccess_BorderWeb),
                Make(out Lbl_Title_Web, "Lbl_Title_Web"));
            // Hidden keeps the notice's space in the toolbar, so showing it later does not move
            // Lbl_Title_Web after it.
            Grd_Success_CopyWeb.Visibility = Visibility.Hidden;

            Make(out Web, "Web");
            // For one navigation Navigated is raised when the new document begins to load and
            // LoadCompleted when it has finished, so the two handlers run in that order.
            Web.LoadCompleted += Web_LoadCompleted;
            Web.Navigated += Web_Navigated;
            Web.MouseEnter += Web_MouseEnter;

            // Pic_Wait_Web is added after Web in the same cell.
            var content = Fill(new System.Windows.Controls.Grid(), Web, Make(out Pic_Wait_Web, "Pic_Wait_Web"));

            return BuildPage(out Tab_Browser, "Tab_Browser", out Pnl_Browser, "Pnl_Browser", Pnl_Browser_IsEnabledChanged,
                toolbar, content);
        }

        /// <summary>
        /// Intro page: the intro text, a copy button and the copy notice stacked below them.
        /// </summary>
        private System.Windows.Controls.TabItem BuildIntroTab()
        {
            var header = Header(out Intro_Header, "Intro_Header",
                Make(out Lbl_Today_Intro, "Lbl_Today_Intro"),
                SearchLabel(out Lbl_Search_Intro, "Lbl_Search_Intro"),
                Make(out Img_Logo_Intro, "Img_Logo_Intro"),
                Clickable(out Img_Back_Intro, "Img_Back_Intro", "ic_back.png", Img_Back_Contact_MouseLeftButtonUp),
                Make(out Lbl_Title_Intro, "Lbl_Title_Intro"));

            Caption(Make(out Btn_Submit_Intro, "Btn_Submit_Intro"), "کپی متن");
            Btn_Submit_Intro.Click += Btn_Submit_Intro_Click;
            Make(out Lbl_Seccess_Border, "Lbl_Seccess_Border");
            // As in the browser toolbar, the notice text sits in a Border that is then wrapped in
            // a Grid, and the Grid's visibility decides whether it shows.
            Lbl_Seccess_Border.Child = Caption(Make(out Lbl_Succeess_Intro, "Lbl_Succeess_Intro"), "متن کپی شد");

            var body = Fill(new System.Windows.Controls.StackPanel(),
                Make(out Lbl_Intro_Text, "Lbl_Intro_Text"),
                Btn_Submit_Intro,
                Fill(Make(out Grd_Success_Copy, "Grd_Success_Copy"), Lbl_Seccess_Border));
            // Hidden rather than Collapsed, so the StackPanel keeps room for the notice and
            // nothing below it moves when it appears.
            Grd_Success_Copy.Visibility = Visibility.Hidden;

            return BuildPage(out Tab_Intro, "Tab_Intro", out Pnl_Intro, "Pnl_Intro", Pnl_Intro_IsEnabledChanged,
                header, body);
        }

        /// <summary>
        /// Builds one menu entry: a sized Canvas with hover handlers, holding an image and a
        /// captioned Label that both take the same click handler, so a click on either one has the
        /// same effect.
        /// </summary>
        private System.Windows.Controls.Canvas BuildMenuItem(out System.Windows.Controls.Canvas canvas, string canvasName, out Image image, string imageName, out System.Windows.Controls.Label label, string labelName, string caption, MouseButtonEventHandler click)
        {
            MenuEntry(out canvas, canvasName);
            canvas.MouseEnter += MenuItem_Enter;
            canvas.MouseLeave += MenuItem_Leave;
            // The image goes through the three-argument Clickable, which only names it and hooks
            // the click; its picture is not chosen in this method.
            Fill(canvas, Clickable(out image, imageName, click), Caption(Clickable(out label, labelName, click), caption));
            return canvas;
        }

        /// <summary>
        /// The search label of a page header. Every page's opens the search tab the same way.
        /// </summary>
        private System.Windows.Controls.Label SearchLabel(out System.Windows.Controls.Label label, string name)
        {
            return Caption(Clickable(out label, name, Lbl_Search_Main_MouseLeftButtonUp), "جست و جو");
        }

        /// <summary>
        /// A menu entry's Canvas. A Canvas takes no size from its children, so each entry gets one,
        /// and its Auto row in StPnl_Menu then stacks it under the entry before.
        /// </summary>
        private static System.Windows.Controls.Canvas MenuEntry(out System.Windows.Controls.Canvas canvas, string name)
        {
            Make(out canvas, name);
            canvas.Width = 160;
            // Every entry gets 160 by 30, so the seventeen entry canvases in StPnl_Menu take 510
            // units of height before the five separators.
            canvas.Height = 30;
            return canvas;
        }

        /// <summary>
        /// A page header: a Canvas of fixed height, so that the page below starts under it, with
        /// the children side by side in a WrapPanel, so that they do not overlap.
        /// </summary>
        private static System.Windows.Controls.Canvas Header(out System.Windows.Controls.Canvas header, string name, params UIElement[] children)
        {
            // A Canvas measures its children with unlimited room, so the WrapPanel inside keeps
            // every child on one line rather than wrapping.
            Make(out header, name).Height = 40;
            return Fill(header, Fill(new System.Windows.Controls.WrapPanel(), children));
        }

        /// <summary>
        /// A "more" button of a home group. It shares the group's Grid cell with the list, so it
        /// sits in the bottom corner at its own size instead of stretching over the rows.
        /// </summary>
        private static System.Windows.Controls.Button MoreButton(out System.Windows.Controls.Button button, string name, string caption)
        {
            Caption(Make(out button, name), caption);
            button.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            button.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            return button;
        }

        private static System.Windows.Controls.Button MainButton(out System.Windows.Controls.Button button, string buttonName, out System.Windows.Controls.Grid panel, string panelName, out Image image, string imageName, out System.Windows.Controls.Label label, string labelName, string caption, RoutedEventHandler click)
        {
            Make(out button, buttonName);
            button.Click += click;
            // The image and label share the Grid's one cell, with the label drawn over the image.
            Fill(Make(out panel, panelName), Make(out image, imageName), Caption(Make(out label, labelName), caption));
            button.Content = panel;
            return button;
        }

        /// <summary>
        /// Creates the page's DockPanel with its IsEnabledChanged handler, docks the children, and
        /// makes the panel the Content of a new TabItem; tab and panel also come back through the
        /// out fields.
        /// </summary>
        private static System.Windows.Controls.TabItem BuildPage(out System.Windows.Controls.TabItem tab, string tabName, out System.Windows.Controls.DockPanel panel, string panelName, DependencyPropertyChangedEventHandler enabledChanged, params UIElement[] children)
        {
            Make(out panel, panelName);
            // IsEnabled is inherited, so this handler also runs when the panel's effective state
            // changes because an ancestor such as its TabItem is enabled or disabled.
            panel.IsEnabledChanged += enabledChanged;
            DockTop(panel, children);
            Make(out tab, tabName);
            tab.Content = panel;
            return tab;
        }

        /// <summary>
        /// Creates the element with new T(), sets its Name, and both stores it in the out field and
        /// returns it, so one call can assign a field and stand as an argument. Name must be a
        /// valid identifier, or setting it throws.
        /// </summary>
        private static T Make<T>(out T element, string name) where T : FrameworkElement, new()
        {
            element = new T();
            element.Name = name;
            return element;
        }

        /// <summary>
        /// MouseLeftButtonUp bubbles, so a click on anything inside the element reaches this
        /// handler too.
        /// </summary>
        private static T Clickable<T>(out T element, string name, MouseButtonEventHandler click) where T : FrameworkElement, new()
        {
            Make(out element, name);
            element.MouseLeftButtonUp += click;
            return element;
        }

        /// <summary>
        /// A clickable picture from src/Images. An Image takes its size from its Source, and with
        /// none it is empty and no click reaches it, so it gets the picture and a size.
        /// </summary>
        private static Image Clickable(out Image image, string name, string picture, MouseButtonEventHandler click)
        {
            // Three arguments select the generic Clickable with T as Image, not this overload
            // again, so there is no recursion here.
            Clickable(out image, name, click);
            // A pack application URI, resolved against the resources built into the application;
            // the picture name must match a file compiled under Images.
            image.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/" + picture));
            // A fixed 24 by 24 box whatever the picture's own pixel size; the Image's default
            // Uniform stretch scales the picture into it.
            image.Width = image.Height = 24;
            return image;
        }

        /// <summary>
        /// Gives a control its caption and returns it, so the call can stand where the control is
        /// passed.
        /// </summary>
        private static T Caption<T>(T control, object caption) where T : System.Windows.Controls.ContentControl
        {
            control.Content = caption;
            return control;
        }

        /// <summary>
        /// TextBlock is not a ContentControl, so it has this overload that sets Text; for a
        /// TextBlock argument the non-generic overload is chosen.
        /// </summary>
        private static System.Windows.Controls.TextBlock Caption(System.Windows.Controls.TextBlock block, string caption)
        {
            block.Text = caption;
            return block;
        }

        private static T Filter<T>(T panel, MouseButtonEventHandler click, params UIElement[] children) where T : System.Windows.Controls.Panel
        {
            // The handler goes on the panel, not on the children, and the event bubbles, so a
            // click on any child counts for the whole filter.
            panel.MouseLeftButtonUp += click;
            return Fill(panel, children);
        }

        private static T Fill<T>(T panel, params UIElement[] children) where T : System.Windows.Controls.Panel
        {
            // Children are added in argument order, which for a Grid or Canvas is also drawing
            // order: the last one lies on top.
            foreach (UIElement child in children)
                panel.Children.Add(child);
            return panel;
        }

        private static System.Windows.Controls.Grid Stack(System.Windows.Controls.Grid grid, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                // Every child gets a new Auto row, so the row count equals the child count, and a
                // collapsed child takes no height.
                grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = GridLength.Auto });
                // Count - 1 is the row just added: for the third child the Grid has three rows and
                // the child goes to row 2.
                System.Windows.Controls.Grid.SetRow(child, grid.RowDefinitions.Count - 1);
                grid.Children.Add(child);
            }
            return grid;
        }

        private static void DockTop(System.Windows.Controls.DockPanel panel, params UIElement[] children)
        {
            for (int i = 0; i < children.Length; i++)
            {
                // All but the last child dock to the top; the last gets no Dock setting and, with
                // LastChildFill left at its default of true, fills the rest. With one child
                // nothing is docked and it fills the panel; with none the loop does nothing.
                if (i < children.Length - 1)
                    System.Windows.Controls.DockPanel.SetDock(children[i], System.Windows.Controls.Dock.Top);
                panel.Children.Add(children[i]);
            }
        }
    }
}
