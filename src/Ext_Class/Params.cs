/*
 * Holds app-wide mutable state in static fields that any class can read and set without
 * synchronisation. It covers search and settings selections, user and session flags, the page
 * stylesheet and the local data folder. Strings start empty rather than null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrabeTra.Ext_Class
{
    public static class Params
    {
        public static string address = "";
        public static string resume_address = "";
        public static string city = "";
        public static string city_code = "";
        public static string city_set = "";
        public static string city_code_set = "";
        public static string city2 = "";

        public static string title_adv = "";

        public static string dia_ref = "";

        public static string push_ref = "";
        public static string push_link = "";
        public static string push_title = "";

        public static string city_search = "";
        public static string job_search = "";
        public static string major_search = "";

        public static string city_search_code = "";
        public static string job_search_code = "";
        public static string major_search_code = "";

        public static string title_web = "";

        /// <summary>
        /// The code lists start as two commas rather than as empty strings, and the arrays below
        /// stay null until assigned.
        /// </summary>
        public static string jobs_code = ",,";
        public static string majors_code = ",,";

        public static string[] jobs;
        public static string[] majors;

        public static string jobs_code_set = ",,";
        public static string majors_code_set = ",,";

        public static string[] jobs_set;
        public static string[] majors_set;

        public static string email = "";
        public static string gender = "";

        public static bool push_your = false;
        public static bool error = true;
        public static bool hide = false;
        public static bool tag = false;

        /// <summary>
        /// Stays -1 until a user id is assigned.
        /// </summary>
        public static int userID = -1;

        public static bool noti = false;
        public static bool close = false;
        /// <summary>
        /// Set to true by Functions.Disconnect_Mode after it resets the panels.
        /// </summary>
        public static bool refresh = false;
        public static bool connect = true;

        public static bool back_mode = false;

        /// <summary>
        /// Inserted verbatim into the style element of every page that Functions.Convert_html
        /// builds.
        /// </summary>
        public static string style_web = "";

        /// <summary>
        /// Resolved once, when the class is first used, to the per-user local application data
        /// folder, and Functions.Download_File adds Brabetra/Images beneath it.
        /// </summary>
        public static string data_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
    }
}
