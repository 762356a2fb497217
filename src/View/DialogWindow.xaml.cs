/*
 * Shows a draggable dialog with a title, body text, an optional action button and an optional
 * picture. The values passed to the constructor are only applied to the controls once the window
 * has loaded. The result is left in Params.dia_ref: the link when the button is pressed, or an
 * empty string when the close image is clicked.
 */
using BrabeTra.DataBase.Tables;
using BrabeTra.Ext_Class;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace BrabeTra.View
{
    public partial class DialogWindow : Window
    {
        string t = "";
        string text = "";
        string address = "";
        string btn = "اطلاعات بیشتر";
        string picname = "";
        Functions fun = new Functions();
        public DialogWindow(string title, string description, string link, string btnText, string pic)
        {
            InitializeComponent();
            t = title;
            text = description;
            address = link;
            btn = btnText;
            picname = pic;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Lbl_Title.Text = t;
            Txt_Text.Text = text;
            Btn_Dialog.Content = btn;
            // An empty button text collapses the button, so the close image is the only way out
            // and Params.dia_ref ends up empty.
            if (btn == "")
            {
                Btn_Dialog.Visibility = Visibility.Collapsed;
            }
            // Download_File runs before the picture path is built from Params.data_path plus
            // "/Brabetra/Images", and it is called even when picname is empty; only a non-empty
            // name gets an image.
            fun.Download_File(picname);
            string path = Params.data_path + "/Brabetra" + "/Images";
            if (picname != "")
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri(path + "/" + picname);
                img.EndInit();
                Img_Dialog.Source = img;
            }
        }

        private void Img_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Params.dia_ref = "";
            this.Close();
        }

        private void Btn_Dialog_Click(object sender, RoutedEventArgs e)
        {
            Params.dia_ref = address;
            this.Close();
        }

        private void Logo_Box_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
