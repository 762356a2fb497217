/*
 * Declares a private COM interface inside MainWindow, bound to a fixed GUID. PreserveSig makes
 * QueryService return its HRESULT as an int instead of throwing, and the service comes back as an
 * IDispatch object.
 */
using BrabeTra.DataBase.UserData;
using BrabeTra.Ext_Class;
using BrabeTra.View;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;


namespace BrabeTra.View
{
    public partial class MainWindow : Window
    {
        [ComImport, Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleServiceProvider
        {
            [PreserveSig]
            int QueryService([In] ref Guid guidService, [In] ref Guid riid, [MarshalAs(UnmanagedType.IDispatch)] out object ppvObject);
        }
    }
}
