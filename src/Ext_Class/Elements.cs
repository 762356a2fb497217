/*
 * Builds small clickable WPF elements at run time and appends each to a panel supplied by the
 * caller: Selected adds removable selection chips, Adv_News adds ad or news rows, and Tags adds
 * tag chips. Each constructor does all the work, and its event handlers keep the instance alive.
 * Later, the handlers find their data by walking the element tree and matching substrings of
 * element names such as "Lbl_Text", "Address", "Lbl_Code", "_active", "Odd", "Even" and "_Hover".
 * Those naming conventions therefore act as shared state between construction and the handlers.
 * The navigation handlers write into the static Params class and then switch the selected page of
 * a TabControl found in the window's content Grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace BrabeTra.Ext_Class
{
    namespace Elements
    {
        //============================= Dynamic WrapPanel_Selecteds ==============================
        //========================================================================================

        public class Selected
        {
            /// <summary>
            /// The panel that receives the chip; Lbl_Selected_Click removes chips from this same
            /// panel, so it must stay the chip's parent.
            /// </summary>
            WrapPanel pnl;
            /// <summary>
            /// Text shown on the chip; it is also the key of the duplicate check, compared by
            /// exact, case-sensitive equality.
            /// </summary>
            string selected_text;
            /// <summary>
            /// Page caption that picks the cap; it is matched exactly against three literal
            /// strings, and any other value leaves the count unlimited.
            /// </summary>
            string Mode;
            /// <summary>
            /// When true, the duplicate and cap checks are skipped and the chip is always added.
            /// </summary>
            bool is_search;

            /// <summary>
            /// Adding happens inside the constructor, so creating an instance is the action; a
            /// rejected item shows a message box and leaves the panel unchanged.
            /// </summary>
            public Selected(WrapPanel parent,string item,string page,Boolean search =false)
            {
                pnl = parent;
                selected_text = item;
                Boolean already_selected = false;
                Boolean under_cap = true;
                Mode = page;
                is_search = search;


                // Counted before anything is added, so num serves both as the count for the cap
                // and as the base of the 1-based name suffix; with two chips present, the new
                // elements are named with "_3".
                int num = pnl.Children.Count;
                // The scan expects the shape this class builds: Grid, then Border, then a Label
                // whose Content is a Grid holding the cross icon and a TextBlock. The typed
                // foreach casts throw InvalidCastException if the panel holds any other kind of
                // child.
                foreach (Grid grid1 in pnl.Children)
                {
                    foreach (Border border in grid1.Children)
                    {
                        foreach (dynamic child in ((Grid)((Label)border.Child).Content).Children)
                        {
                            if (child.GetType() == typeof(TextBlock))
                            {
                                if (((TextBlock)child).Text == item)
                                {
                                    already_selected = true;
                                }
                            }
                        }
                    }
                }

                // Search mode ignores the duplicate flag and goes straight to the else branch, so
                // the same text can appear more than once.
                if (!is_search)
                {
                    if (!already_selected)
                    {

                        // The cap is an equality test on the count before adding: the first
                        // caption allows 1 chip and the other two allow 3. Example: in the job
                        // mode with three chips present, num is 3, under_cap becomes false and
                        // nothing is added.
                        switch (Mode)
                        {
                            case "انتخاب استان":
                                if (num == 1)
                                {
                                    under_cap = false;
                                }
                                break;

                            case "انتخاب شغل":
                                if (num == 3)
                                {
                                    under_cap = false;
                                }
                                break;

                            case "انتخاب رشته تحصیلی":
                                if (num == 3)
                                {
                                    under_cap = false;
                                }
                                break;

                            default:
                                break;
                        }

                        if (under_cap)
                        {

                            Grid Pnl = new Grid() { Margin = new Thickness(5, 5, 10, 2), Name = "Pnl_SelectItem_Box_" + (num + 1).ToString() };

                            Border bdr = new Border()
                            {
                                BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                                Background = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                                CornerRadius = new CornerRadius(15),
                                BorderThickness = new Thickness(0)
                            };
                            Label lbl = new Label()
                            {
                                Name = "Lbl_Selected_" + (num + 1).ToString(),
                                Cursor = Cursors.Hand,
                                Margin = new Thickness(5, 2, 5, 2),
                            };
                            // The two star columns, at 1 and 10, give the cross icon a narrow
                            // first column and the chip text the wide second one.
                            Grid icon_dele_item = new Grid();
                            ColumnDefinition pnl_Cl01 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                            ColumnDefinition pnl_Cl02 = new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) };
                            icon_dele_item.ColumnDefinitions.Add(pnl_Cl01);
                            icon_dele_item.ColumnDefinitions.Add(pnl_Cl02);

                            Image del_icon = new Image();
                            del_icon.Height = 13;
                            del_icon.Margin = new Thickness(0, 0, 5, 0);
                            BitmapImage del_img = new BitmapImage();
                            del_img.BeginInit();
                            // A pack URI loads the cross image from the application's resources;
                            // UriSource has to be set between BeginInit and EndInit for
                            // BitmapImage to apply it.
                            del_img.UriSource = new Uri("pack://application:,,,/Images/cross1.png");
                            del_img.EndInit();
                            del_icon.Source = del_img;
                            Grid.SetColumn(del_icon, 0);


                            TextBlock add_item = new TextBlock()
                            {
                                FontFamily = new FontFamily("IRANSans"),
                                FontSize = 11,
                                Text = selected_text,
                                FlowDirection = FlowDirection.RightToLeft,
                                HorizontalAlignment = HorizontalAlignment.Right,
                                Foreground = Brushes.White
                            };
                            Grid.SetColumn(add_item, 1);
                            // The handler is on the whole Label, so a click anywhere on the chip
                            // removes it, not only a click on the cross.
                            lbl.MouseLeftButtonUp += new MouseButtonEventHandler(Lbl_Selected_Click);

                            icon_dele_item.Children.Add(del_icon);
                            icon_dele_item.Children.Add(add_item);

                            lbl.Content = icon_dele_item;

                            bdr.Child = lbl;

                            Pnl.Children.Add(bdr);

                            pnl.Children.Add(Pnl);
                        }
                        else
                        {
                            // The message shows num, which equals the cap whenever this branch
                            // runs.
                            MessageBox.Show("بیش از " + num + " گزینه نمی توانید انتخاب کنید");
                        }

                    }
                    else
                    {
                        // The item is already present as a chip, so the panel is left unchanged.
                        MessageBox.Show("این گزینه قبلا انتخاب شده است");
                    }
                }
                else
                {
                    // The search branch repeats the chip construction above line for line, so a
                    // change to the chip's look or handler has to be made in both places.
                    Grid Pnl = new Grid() { Margin = new Thickness(5, 5, 10, 2), Name = "Pnl_SelectItem_Box_" + (num + 1).ToString() };

                    Border bdr = new Border()
                    {
                        BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                        Background = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                        CornerRadius = new CornerRadius(15),
                        BorderThickness = new Thickness(0)
                    };
                    Label lbl = new Label()
                    {
                        Name = "Lbl_Selected_" + (num + 1).ToString(),
                        Cursor = Cursors.Hand,
                        Margin = new Thickness(5, 2, 5, 2),
                    };
                    Grid icon_dele_item = new Grid();
                    ColumnDefinition pnl_Cl01 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                    ColumnDefinition pnl_Cl02 = new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) };
                    icon_dele_item.ColumnDefinitions.Add(pnl_Cl01);
                    icon_dele_item.ColumnDefinitions.Add(pnl_Cl02);

                    Image del_icon = new Image();
                    del_icon.Height = 13;
                    del_icon.Margin = new Thickness(0, 0, 5, 0);
                    BitmapImage del_img = new BitmapImage();
                    del_img.BeginInit();
                    del_img.UriSource = new Uri("pack://application:,,,/Images/cross1.png");
                    del_img.EndInit();
                    del_icon.Source = del_img;
                    Grid.SetColumn(del_icon, 0);


                    TextBlock add_item = new TextBlock()
                    {
                        FontFamily = new FontFamily("IRANSans"),
                        FontSize = 11,
                        Text = selected_text,
                        FlowDirection = FlowDirection.RightToLeft,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        Foreground = Brushes.White
                    };
                    Grid.SetColumn(add_item, 1);
                    lbl.MouseLeftButtonUp += new MouseButtonEventHandler(Lbl_Selected_Click);

                    icon_dele_item.Children.Add(del_icon);
                    icon_dele_item.Children.Add(add_item);

                    lbl.Content = icon_dele_item;

                    bdr.Child = lbl;

                    Pnl.Children.Add(bdr);

                    pnl.Children.Add(Pnl);
                }
            }

            /// <summary>
            /// The sender is the Label; its Parent is the Border, whose Parent is the chip Grid
            /// that gets removed. The remaining chips keep their names, so their numeric suffixes
            /// may have gaps after a removal.
            /// </summary>
            private void Lbl_Selected_Click(object sender, EventArgs e)
            {
                Grid pnl_item = (Grid)((Border)((Control)sender).Parent).Parent;
                pnl.Children.Remove(pnl_item);
            }
        }





        //================================= Dynamic Advs or News==================================
        //========================================================================================

        public class Adv_News
        {
            /// <summary>
            /// Rows are appended to this StackPanel, and the hover handler casts every one of its
            /// children to Grid, so it should hold only these rows.
            /// </summary>
            StackPanel pnl;
            string Text;
            string Date;
            /// <summary>
            /// Identifies the item: it drives the favourite lookup and the current-item highlight,
            /// and it is stored in a hidden TextBlock that the click handlers read back.
            /// </summary>
            string Address;
            string Code;
            /// <summary>
            /// Window whose Content Grid is searched for the TabControl on click; it is also passed
            /// to Disconnect_Mode.
            /// </summary>
            Window win;
            /// <summary>
            /// True for an ad row and false for a news row; it selects the tab index and decides
            /// whether the favourite keeps a parameter.
            /// </summary>
            Boolean adv;
            /// <summary>
            /// Builds no row and attaches no handlers, so every field stays null.
            /// </summary>
            public Adv_News(){}
            /// <summary>
            /// Builds one row and appends it to the parent: a favourite strip, a middle panel with
            /// date and text, and a ticket icon.
            /// </summary>
            public Adv_News(StackPanel parent, string Item_Text, string Item_Date, string Add_Item, string Item_Code, Window Main_Window, Boolean isAdv)
            {
                pnl = parent;
                Text = Item_Text;
                Date = Item_Date;
                Address = Add_Item;
                Code = Item_Code;
                win = Main_Window;
                adv = isAdv;

                int num = pnl.Children.Count;

                Grid Pnl_Item = new Grid()
                {
                   
                    Height = 50,
                };

                // Parity comes from the 1-based position. For an empty panel num is 0, so row 1 is
                // odd and gray; the next row is 2, even and white. The hover and leave handlers
                // restore colour by reading the word Odd or Even in the name, so the name and the
                // colour must match.
                if ((num + 1) % 2 == 0)
                {
                    Pnl_Item.Background = Brushes.White;
                    Pnl_Item.Name = "Pnl_Item_Even_" + (num + 1).ToString();
                }
                else
                {
                    Pnl_Item.Background = new SolidColorBrush(Color.FromArgb(255, 234, 234, 234));
                    Pnl_Item.Name = "Pnl_Item_Odd_" + (num + 1).ToString();
                }

                // The widths are 0.5*, 10* and the default 1*, holding the favourite strip in
                // column 0, the middle content in column 1 and the ticket icon in column 2.
                ColumnDefinition Pnl1_Cl01 = new ColumnDefinition();
                Pnl1_Cl01.Width = new GridLength(0.5, GridUnitType.Star);
                ColumnDefinition Pnl1_Cl02 = new ColumnDefinition();
                Pnl1_Cl02.Width = new GridLength(10, GridUnitType.Star);
                ColumnDefinition Pnl1_Cl03 = new ColumnDefinition();
                Pnl_Item.ColumnDefinitions.Add(Pnl1_Cl01);
                Pnl_Item.ColumnDefinitions.Add(Pnl1_Cl02);
                Pnl_Item.ColumnDefinitions.Add(Pnl1_Cl03);


                Grid favourite = new Grid()
                {
                    Background = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                    Name = "Pnl_Fav_" + (num + 1).ToString(),
                };
                Grid.SetColumn(favourite, 0);
                Image fav_icon = new Image();
                fav_icon.Cursor = Cursors.Hand;
                fav_icon.Height = 30;
                BitmapImage star = new BitmapImage();
                star.BeginInit();
                // Access.isFav picks the starting star. The "_active" suffix on the image name is
                // the toggle state that Pic_Fav_Click reads, so the image and the name are always
                // set together.
                if (Access.isFav(Address))
                {
                    star.UriSource = new Uri("pack://application:,,,/Images/ic_fav_yellow.png");
                    fav_icon.Name = "Pic_Fav_Icon_" + (num + 1).ToString() + "_active";
                    star.EndInit();
                    fav_icon.Source = star;
                }
                else
                {
                    star.UriSource = new Uri("pack://application:,,,/Images/ic_fav_gray.png");
                    fav_icon.Name = "Pic_Fav_Icon_" + (num + 1).ToString();
                    star.EndInit();
                    fav_icon.Source = star;
                }
                favourite.Children.Add(fav_icon);

                Grid icon_item = new Grid()
                {
                    Name = "Pnl_Icon_" + (num + 1).ToString(),
                }; 
                Grid.SetColumn(icon_item, 2);
                Image pic_item = new Image();
                pic_item.Height = 40;
                pic_item.Name = "Pic_Icon_" + (num + 1).ToString();
                BitmapImage ticket_img = new BitmapImage();
                ticket_img.BeginInit();
                ticket_img.UriSource = new Uri("pack://application:,,,/Images/ic_item_ticket.png");
                ticket_img.EndInit();
                pic_item.Source = ticket_img;
                icon_item.Children.Add(pic_item);

                // The middle panel is split into a 120-pixel date column, a 5-pixel divider column
                // and a star column that takes the rest for the text.
                Grid mid_Pnl = new Grid();
                ColumnDefinition Pnl2_Cl01 = new ColumnDefinition();
                Pnl2_Cl01.Width = new GridLength(120, GridUnitType.Pixel);
                ColumnDefinition Pnl2_Cl02 = new ColumnDefinition();
                Pnl2_Cl02.Width = new GridLength(5, GridUnitType.Pixel);
                ColumnDefinition Pnl2_Cl03 = new ColumnDefinition();
                mid_Pnl.ColumnDefinitions.Add(Pnl2_Cl01);
                mid_Pnl.ColumnDefinitions.Add(Pnl2_Cl02);
                mid_Pnl.ColumnDefinitions.Add(Pnl2_Cl03);
                mid_Pnl.Name = "Pnl_Mid_"+(num + 1).ToString();
                Grid.SetColumn(mid_Pnl, 1);
                // Pic_Fav_Click and Adv_Click recover the title by looking for a name containing
                // "Lbl_Text".
                TextBlock item = new TextBlock()
                {
                    FontFamily = new FontFamily("IRANSans"),
                    FontSize = 13,
                    Margin = new Thickness(10, 5, 10, 0),
                    FlowDirection = FlowDirection.RightToLeft,
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Text = Text,
                    Name= "Lbl_Text_" + (num + 1).ToString(),
                };
                Grid.SetColumn(item, 2);
                mid_Pnl.Children.Add(item);

                Grid line = new Grid()
                {
                    Background = Brushes.DarkGray,
                    Width = 2,
                    Margin = new Thickness(0,8,0,8),
                };
                Grid.SetColumn(line, 1);
                mid_Pnl.Children.Add(line);

                Image icon_date = new Image();
                icon_date.Name = "Pic_Date_" + (num + 1).ToString();
                BitmapImage date_img = new BitmapImage();
                date_img.BeginInit();
                date_img.UriSource = new Uri("pack://application:,,,/Images/ic_date_green.png");
                date_img.EndInit();
                icon_date.Source = date_img;
                icon_date.Height = 30;
                Grid.SetColumn(icon_date, 1);
                TextBlock add_date = new TextBlock()
                {
                    FontFamily = new FontFamily("IRANSans(FaNum)"),
                    FontSize = 12,
                    Foreground = new SolidColorBrush(Color.FromArgb(255, 121, 121, 121)),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Center,
                    FlowDirection = FlowDirection.RightToLeft,

                };
                // Split with no '/' in the string yields one piece, so the text is kept as is;
                // otherwise every slash becomes a dash, turning "a/b/c" into "a-b-c". The dashed
                // form is also what a favourite later stores.
                if (Date.Split('/').Count() == 1)
                {
                    add_date.Text = Date;
                }
                else
                {
                    add_date.Text = Date.Replace("/", "-");
                }
                add_date.Name = "Lbl_Date_" + (num + 1).ToString();
                Grid.SetColumn(add_date, 0);
                // The date panel's columns are 5*, 2* and 1*: the date text sits in column 0, the
                // calendar icon in column 1, and the third column is left empty.
                Grid Date_Pnl = new Grid()
                {
                    Name = "Pnl_Date_" + (num + 1).ToString(),
                };
                ColumnDefinition Pnl3_Cl01 = new ColumnDefinition();
                Pnl3_Cl01.Width = new GridLength(5, GridUnitType.Star);
                ColumnDefinition Pnl3_Cl02 = new ColumnDefinition();
                Pnl3_Cl02.Width = new GridLength(2, GridUnitType.Star);
                ColumnDefinition Pnl3_Cl03 = new ColumnDefinition();
                Date_Pnl.ColumnDefinitions.Add(Pnl3_Cl01);
                Date_Pnl.ColumnDefinitions.Add(Pnl3_Cl02);
                Date_Pnl.ColumnDefinitions.Add(Pnl3_Cl03);
                Grid.SetColumn(Date_Pnl, 0);

               
                Date_Pnl.Children.Add(icon_date);
                Date_Pnl.Children.Add(add_date);

               

                // These hidden TextBlocks carry the address and code so the click handlers can
                // read them back from the tree. The code's name has no underscore after
                // "Lbl_Code", but it still contains "Lbl_Code", which is what Pic_Fav_Click
                // matches.
                TextBlock add_address = new TextBlock()
                {
                    Text = Address,
                    Name = "Lbl_Address_" + (num + 1).ToString(),
                    Visibility = Visibility.Hidden
                };
                TextBlock add_code = new TextBlock()
                {
                    Text = Code,
                    Name = "Lbl_Code" + (num + 1).ToString(),
                    Visibility = Visibility.Hidden
                };
                // The row whose address equals Params.address starts highlighted and gets the
                // "_Hover" marker, which the next hover event finds and clears.
                if (Params.address == Address)
                {
                    Pnl_Item.Name += "_Hover";
                    Pnl_Item.Background = new SolidColorBrush(Color.FromArgb(255, 221, 250, 211));
                }
                Grid.SetColumn(add_address, 0);
                Date_Pnl.Children.Add(add_address);
                Grid.SetColumn(add_code, 0);
                Date_Pnl.Children.Add(add_code);



                mid_Pnl.Children.Add(Date_Pnl);
                
                Pnl_Item.Children.Add(mid_Pnl);
                Pnl_Item.Children.Add(favourite);
                Pnl_Item.Children.Add(icon_item);
                // MouseEnter is attached to the row and most of its descendants. The handler
                // recolours only a Grid whose name contains "Item", and among these senders only
                // the row itself qualifies; every other sender just clears old markers.
                Pnl_Item.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                icon_item.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                favourite.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                pic_item.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                fav_icon.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                item.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                add_date.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                icon_date.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);
                Date_Pnl.MouseEnter += new MouseEventHandler(Pnl_Item_MouseHover);

                // The star's left-button-up also bubbles to the row, where Adv_Click filters it
                // out by its source.
                fav_icon.MouseLeftButtonUp += new MouseButtonEventHandler(Pic_Fav_Click);

                Pnl_Item.MouseLeave += new MouseEventHandler(Pnl_Item_MouseLeave);
                // Clicking anywhere else on the row opens the item in its tab.
                Pnl_Item.MouseLeftButtonUp += new MouseButtonEventHandler(Adv_Click);


                pnl.Children.Add(Pnl_Item);
            }

            /// <summary>
            /// First restores every row that carries "_Hover": it strips the suffix and recolours
            /// the row by Odd or Even. Then it highlights the sender if the sender is a row.
            /// Highlighting does not add "_Hover", so this loop only clears the marker set in the
            /// constructor; ordinary highlights are undone by MouseLeave.
            /// </summary>
            private void Pnl_Item_MouseHover(object sender, MouseEventArgs e)
            {
                foreach (Grid p in pnl.Children)
                {
                    if (p.Name.Contains("_Hover"))
                    {
                        p.Name = p.Name.Replace("_Hover", "");
                        if (p.Name.Contains("Odd"))
                        {
                            p.Background = new SolidColorBrush(Color.FromArgb(255, 234, 234, 234));
                            p.Cursor = Cursors.Arrow;
                        }
                        else  if (p.Name.Contains("Even"))
                        {
                            p.Background = Brushes.White;
                            p.Cursor = Cursors.Arrow;
                        }
                    }
                }
                if (sender.GetType() == typeof(Grid))
                {
                    Grid pnl = (Grid)sender;
                    if (pnl.GetType() == typeof(Grid) && pnl.Name.Contains("Item"))
                    {
                        pnl.Background = new SolidColorBrush(Color.FromArgb(255, 221, 250, 211));
                        pnl.Cursor = Cursors.Hand;
                    }
                }
            }
            /// <summary>
            /// Restores the colour and cursor from the name. A name holding neither Odd nor Even is
            /// left as it is, and a "_Hover" suffix is not removed here.
            /// </summary>
            private void Pnl_Item_MouseLeave(object sender, EventArgs e)
            {
                if (sender.GetType() == typeof(Grid))
                {
                    Grid pnl = (Grid)sender;

                    if (pnl.Name.Contains("Odd"))
                    {
                        pnl.Background = new SolidColorBrush(Color.FromArgb(255, 234, 234, 234));
                        pnl.Cursor = Cursors.Arrow;
                    }
                    else if (pnl.Name.Contains("Even"))
                    {
                        pnl.Background = Brushes.White;
                        pnl.Cursor = Cursors.Arrow;
                    }
                }
            }

            //---------------- Add to favourite----------------
            private void Pic_Fav_Click(object sender, EventArgs e)
            {
                // Collects the row's title, address, date and code by element name, then toggles
                // the favourite state using the "_active" marker on the clicked star.
                String fav_address = "";
                String fav_title = "";
                String fav_param = "";
                String fav_date = "";
                String fav_code = "";
                Image pic = (Image)sender;
                // The star's Parent is the favourite Grid, whose Parent is the row. The loop below
                // casts each child of the row to Grid, which holds for the three Grids the
                // constructor adds.
                Grid pnl_item = (Grid)((Grid)pic.Parent).Parent;

                foreach (Grid pnl in pnl_item.Children)
                {
                    if (pnl.Name.Contains("Mid"))
                    {
                        foreach (dynamic child in pnl.Children)
                        {
                            if (child.GetType() == typeof(TextBlock))
                            {
                                TextBlock lbl = (TextBlock)child;
                                if (lbl.Name.Contains("Text"))
                                {
                                    fav_title = lbl.Text;
                                }
                            }
                            if (child.GetType() == typeof(Grid))
                            {
                                foreach (dynamic gchild in ((Grid)child).Children)
                                {
                                    if (gchild.GetType() == typeof(TextBlock))
                                    {
                                        TextBlock t = (TextBlock)gchild;
                                        if (t.Name.Contains("Address"))
                                        {
                                            fav_address = t.Text;
                                            // The parameter is the last piece after splitting on
                                            // both 'p' and '='. For example, "a=17" gives "17",
                                            // and an address with neither character is kept whole.
                                            String[] s = fav_address.Split('p', '=');
                                            fav_param = s[s.Count() - 1];
                                            // News favourites always store "-1" as their
                                            // parameter.
                                            if (!adv)
                                            {
                                                fav_param = "-1";
                                            }
                                        }
                                        else if (t.Name.Contains("Lbl_Date"))
                                        {
                                            fav_date = t.Text;
                                        }
                                        else if (t.Name.Contains("Lbl_Code"))
                                        {
                                            fav_code = t.Text;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A star without "_active" becomes a favourite; one with the marker is removed.
                if (!pic.Name.Contains("_active"))
                {
                    pic.Name = pic.Name + "_active";

                    BitmapImage star = new BitmapImage();
                    star.BeginInit();
                    star.UriSource = new Uri("pack://application:,,,/Images/ic_fav_yellow.png");
                    star.EndInit();
                    pic.Source = star;

                    bool fav_adv = adv;
                    if (!adv)
                    {
                        // For a news row, a code containing 2 or 3 makes it stored as an ad. Only
                        // the favourite changes, so this row's Adv_Click still opens the news tab.
                        if (fav_code.Contains("2") || fav_code.Contains("3")){
                            fav_adv = true;
                        }
                    }
                    
                    // The stored date is the displayed text, so it has dashes in place of slashes.
                    Access.AddFave(fav_address, fav_title, fav_param, fav_adv, fav_date);
                }
                else
                {
                    pic.Name = pic.Name.Replace("_active", "");

                    BitmapImage star = new BitmapImage();
                    star.BeginInit();
                    star.UriSource = new Uri("pack://application:,,,/Images/ic_fav_gray.png");
                    star.EndInit();
                    pic.Source = star;
                    // The favourite is deleted by its address alone.
                    Access.DeleteFave(fav_address);


                    // The row is removed only in lists whose StackPanel name contains one of these
                    // two strings; anywhere else it stays in place with a gray star.
                    StackPanel pnl = (StackPanel)pnl_item.Parent;
                    if (pnl.Name.Contains("Pnl_Adv_Items") || pnl.Name.Contains("Pnl_News_Items"))
                    {
                        pnl.Children.Remove(pnl_item);
                        int i = 0;

                        // Renumbers and recolours the remaining rows so the Odd and Even
                        // alternation holds again. Removing row 2 of 4 leaves rows 1 odd, 2 even
                        // and 3 odd. This also drops any "_Hover" suffix.
                        foreach (Grid item in pnl.Children)
                        {
                            if ((i + 1) % 2 == 0)
                            {
                                item.Background = Brushes.White;
                                item.Name = "Pnl_Item_Even_" + (i + 1).ToString();
                            }
                            else
                            {
                                item.Background = new SolidColorBrush(Color.FromArgb(255, 234, 234, 234));
                                item.Name = "Pnl_Item_Odd_" + (i + 1).ToString();
                            }
                            i++;
                        }
                    }
                }
            }
            //---------------- Goto ADV/NEWS -----------------
            private void Adv_Click(object sender, EventArgs e)
            {
                // If there is no connection, the window switches to disconnected mode and nothing
                // else happens.
                Functions fc = new Functions();
                if (!fc.Connection())
                {
                    fc.Disconnect_Mode(win);
                    return;
                }

                // Clicks whose source text contains "Image", such as a click on the star or the
                // ticket icon, are ignored here, so a star click toggles the favourite without
                // also opening the item.
                if (!((MouseButtonEventArgs)e).Source.ToString().Contains("Image")){

                    // Every row child is cast to Grid. This copies the visible title (a child of the
                    // middle Grid) and the hidden address (a grandchild) into Params for the page
                    // that the tab switch shows.
                    foreach (dynamic child in ((Grid)sender).Children)
                    {
                        foreach (dynamic node in ((Grid)child).Children)
                        {
                            if (node.GetType() == typeof(TextBlock) && node.Name.Contains("Lbl_Text"))
                            {
                                Params.title_web = node.Text;
                            }
                            if (node.GetType() == typeof(Grid))
                            {
                                foreach (dynamic gchild in ((Grid)node).Children)
                                {
                                    if (gchild.GetType() == typeof(TextBlock))
                                    {
                                        TextBlock t = (TextBlock)gchild;
                                        if (t.Name.Contains("Address"))
                                        {
                                            Params.address = t.Text;
                                        }
                                        else if (t.Name.Contains("Lbl_Text"))
                                        {
                                            Params.title_web = t.Text;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The connection is checked again after Params has been filled and before the
                    // tab switch.
                    if (!fc.Connection())
                    {
                        fc.Disconnect_Mode(win);
                        return;
                    }
                    // Ad rows select tab index 7 and news rows select 13. Every TabControl found
                    // inside a Grid named with "Pnl_Content" under a DockPanel is switched.
                    if (adv)
                    {
                        // win.Content must be a Grid: "as" yields null otherwise, and reading
                        // Children would throw. ToList takes a snapshot of the children before the
                        // loop.
                        foreach (FrameworkElement dp in (win.Content as Grid).Children.Cast<FrameworkElement>().ToList())
                        {
                            if (dp.GetType() == typeof(DockPanel))
                            {
                                foreach (dynamic child in ((DockPanel)dp).Children)
                                {
                                    if (child.GetType() == typeof(Grid))
                                    {
                                        Grid g = (Grid)child;
                                        if (g.Name.Contains("Pnl_Content"))
                                        {
                                            foreach (dynamic t in g.Children)
                                            {
                                                if (t.GetType() == typeof(TabControl))
                                                {
                                                    ((TabControl)t).SelectedIndex = 7;
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (FrameworkElement dp in (win.Content as Grid).Children.Cast<FrameworkElement>().ToList())
                        {
                            if (dp.GetType() == typeof(DockPanel))
                            {
                                foreach (dynamic child in ((DockPanel)dp).Children)
                                {
                                    if (child.GetType() == typeof(Grid))
                                    {
                                        Grid g = (Grid)child;
                                        if (g.Name.Contains("Pnl_Content"))
                                        {
                                            foreach (dynamic t in g.Children)
                                            {
                                                if (t.GetType() == typeof(TabControl))
                                                {
                                                    ((TabControl)t).SelectedIndex = 13;
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                    }


                }
             


            }
        }




        //===============================Dynamic WrapPanel tags===================================
        //========================================================================================

        public class Tags
        {
            /// <summary>
            /// The panel that receives the tag chips.
            /// </summary>
            WrapPanel pnl;
            DockPanel show_adv;
            string tag;
            Window w;

            /// <summary>
            /// Builds one rounded green chip showing the tag text and appends it to the parent; num
            /// only feeds the 1-based name suffix.
            /// </summary>
            public Tags(WrapPanel parent,string item, DockPanel show,Window win)
            {
                pnl = parent;
                show_adv = show;
                tag = item;
                w = win;

                int num = pnl.Children.Count;
                Grid Pnl = new Grid() { Margin = new Thickness(5, 5, 2, 2), Name = "Pnl_SelectItem_Box_" + (num + 1).ToString() };

                Border bdr = new Border()
                {
                    BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                    Background = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                    CornerRadius = new CornerRadius(12),
                    BorderThickness = new Thickness(0)
                };
                // The TextBlock itself is the click target, so its Text is the tag that the click
                // handler reads.
                TextBlock lbl = new TextBlock()
                {
                    Background = new SolidColorBrush(Color.FromArgb(255, 0, 160, 74)),
                    Name = "Lbl_Tag_" + (num + 1).ToString(),
                    Cursor = Cursors.Hand,
                    Margin = new Thickness(5, 2, 5, 2),
                    Padding = new Thickness(2,2,2,2),
                    Foreground = Brushes.White,
                    FontFamily = new FontFamily("IRANSans"),
                    FontSize=11,
                    Text = tag,
                };

                lbl.MouseLeftButtonUp += new MouseButtonEventHandler(Lbl_Tag_Click);
                bdr.Child = lbl;
                Pnl.Children.Add(bdr);
                pnl.Children.Add(Pnl);
            }

            /// <summary>
            /// Stores the clicked tag text, then switches every matching TabControl to index 2.
            /// </summary>
            private void Lbl_Tag_Click(object sender, MouseButtonEventArgs e)
            {
                // The title is set before the search, so it changes even if no TabControl is
                // found.
                Params.title_adv = ((TextBlock)sender).Text;
                


                foreach (FrameworkElement dp in (w.Content as Grid).Children.Cast<FrameworkElement>().ToList())
                {
                    if (dp.GetType() == typeof(DockPanel))
                    {
                        foreach (dynamic child in ((DockPanel)dp).Children)
                        {
                            if (child.GetType() == typeof(Grid))
                            {
                                Grid g = (Grid)child;
                                if (g.Name.Contains("Pnl_Content"))
                                {
                                    foreach (dynamic t in g.Children)
                                    {
                                        if (t.GetType() == typeof(TabControl))
                                        {
                                            // The flags are set and Access.Delete_Cach runs before
                                            // the index change on the next line. Selection events
                                            // are raised synchronously, so anything they read from
                                            // Params already sees the new values.
                                            Params.tag = true;
                                            Params.back_mode = false;
                                            Access.Delete_Cach();
                                            ((TabControl)t).SelectedIndex = 2;
                                          
                                        }
                                    }

                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
