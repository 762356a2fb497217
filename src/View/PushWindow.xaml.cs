/*
 * Shows a popup with a title, text, an optional button and an optional image, and reports the
 * user's choice through the shared Params fields. The constructor only stores its arguments.
 * Window_Loaded fills the controls, writes Params.push_title, and then loads the image from the
 * data folder. The close picture sets Params.push_ref to an empty string, while the button sets it
 * to the link.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BrabeTra.Ext_Class;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace BrabeTra.View
{
    public partial class PushWindow : Window
    {
        String t = "";
        String text = "";
        String address = "";
        String btn = "اطلاعات بیشتر";
        String picname = "";
        int id = -1;

        Functions fun = new Functions();

        public PushWindow(String title, String description, String link, String btnText, String pic, int ID)
        {
            InitializeComponent();
            t = title;
            text = description;
            address = link;
            btn = btnText;
            picname = pic;
            id = ID;
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Lbl_Title.Text = t;
            Txt_Text.Text = text;
            Btn_Push.Content = btn;
            Params.push_title = t;
            

            // An empty caption hides the button, so the close picture is the only exit and
            // push_ref ends up empty.
            if (btn == "")
            {
                Btn_Push.Visibility = Visibility.Collapsed;
            }

            // This call runs even when picname is empty, and it runs before the bitmap reads its
            // path.
            fun.Download_File(picname);
            String path = Params.data_path + "/Brabetra/Images";

            if (picname != "")
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                // The Uri constructor needs an absolute path, so a relative data_path here throws
                // UriFormatException.
                img.UriSource = new Uri(path + "/" + picname);
                img.EndInit();
                Img_Push.Source = img;
            }
           
        }

        private void Pic_Close_Click(object sender, MouseButtonEventArgs e)
        {
            Params.push_ref = "";
            Close();
        }

        private void Btn_Push_Click(object sender, RoutedEventArgs e)
        {
            Params.push_ref = address;
            Close();
        }

        private void Logo_Box_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button is held and throws
            // InvalidOperationException if it is not pressed.
            DragMove();
        }

    }
}
