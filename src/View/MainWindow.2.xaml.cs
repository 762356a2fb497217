using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WhoReadMyResume.AccessHandler;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;
using BrabeTra.DataBase;
using BrabeTra.DataBase.Connector;
using BrabeTra.DataBase.Models;
using BrabeTra.DataBase.Request;
using BrabeTra.DataBase.Respose;
using BrabeTra.DataBase.Tables;
using BrabeTra.DataBase.UserData;
using BrabeTra.Ext_Class;
using BrabeTra.Repository;
using BrabeTra.Services;
using BrabeTra.Util;
using static BrabeTra.Repository.UserService;
namespace BrabeTra.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
    }
}
