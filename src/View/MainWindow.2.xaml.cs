using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.DataBase.UserData;
using BrabeTra.Ext_Class;
namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
    }
}
