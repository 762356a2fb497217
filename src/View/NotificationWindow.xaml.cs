/*
 * Slides a small popup in from the right edge of the primary screen and fills it from rep.Push
 * when the id is not -1. A 5 ms DispatcherTimer then fades it out and closes it. The tick only
 * watches Left to see when the slide-in has ended; the movement itself is left to DAni_Enter. A
 * click on the popup hands its action on through Params fields or a new PushWindow and sets
 * closed, which the tick turns into a fade-out.
 */
using BrabeTra.DataBase;
using BrabeTra.Ext_Class;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BrabeTra.View
{
    public partial class NotificationWindow : Window
    {
        bool closed = false;
        string t = "";
        string text = "";
        string pAddress = "";
        string bAddress = "";
        string btn = "اطلاعات بیشتر";
        string status = "اختیاری";
        string picname = "";
        int code = -1;
        DateTime loaded_at;
        bool sliding_in = true;
        repository rep = new repository();
        DispatcherTimer Tm = new DispatcherTimer();
        public NotificationWindow(string title, int id)
        {
            InitializeComponent();
            Tm.Interval = TimeSpan.FromMilliseconds(5);
            Tm.Tick += new EventHandler(timer_Tick);
            t = title;
            code = id;
            Params.noti = true;
            // The resting Left is the screen width minus the window width minus a 10-pixel gap,
            // e.g. 1920 − 300 − 10 = 1610 for a 300-wide window; timer_Tick checks Left against
            // the same value.
            DAni_Enter.To = SystemParameters.PrimaryScreenWidth - Width - 10;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Params.push_link = "";
            if (code != -1)
            {
                // A null result leaves only the title, and the timer below still starts, so the
                // popup fades and closes as any other.
                var r = rep.Push(code);
                if (r != null)
                {
                    text = r[0].matn;
                    pAddress = r[0].address;
                    bAddress = r[0].btnLink;
                    btn = r[0].btnText;
                    status = r[0].status;
                    picname = r[0].pic;
                }
            }
            Lbl_Title2.Text = t;
            Top = SystemParameters.PrimaryScreenHeight - this.Height - 50;
            // Setting Left to the screen width places the popup just past the right edge, and the
            // 10-second timeout counts from this point, so it includes the slide-in.
            Left = SystemParameters.PrimaryScreenWidth;
            loaded_at = DateTime.Now;
            Tm.Start();
        }

        private void Img_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (text != null && text != "")
            {
                PushWindow w = new PushWindow(t, text, bAddress, btn, picname, code);
                w.Show();
                closed = true;
                return;
            }
            else if (pAddress != "")
            {
                Params.push_link = pAddress;
                Params.push_title = t;
                closed = true;
                return;
            }
            else if (code == -1)
            {
                Params.push_your = true;
                closed = true;
                return;
            }
        }

        private void Img_Close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            closed = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (sliding_in)
            {
                if (Left <= SystemParameters.PrimaryScreenWidth - this.Width - 10)
                {
                    Params.noti = false;
                    sliding_in = false;
                    return;
                }
            }
            else
            {
                Topmost = false;
                // A popup with any status other than "اجباری" fades 10 seconds after loading; one
                // with that status waits for closed.
                if ((DateTime.Now > loaded_at.AddSeconds(10) && status != "اجباری") || closed)
                {
                    Disappear();
                }
                else if (closed)
                {
                    Disappear();
                }
            }
        }

        private void Disappear()
        {
            if (this.Opacity > 0)
            {
                // Each tick takes 0.05 off the opacity, so a fully opaque popup fades over about
                // 20 ticks before the timer stops and the window closes.
                this.Opacity -= 0.05;
                return;
            }
            Tm.Stop();
            this.Close();
        }
    }
}
