/*
 * Reads and rewrites the app's local record files for people, settings, favorites, dialogs,
 * pushes, a cache of Adv items and app settings. Each reader splits the whole file into records on
 * braces and line breaks, then splits each record into fields and passes them by position to the
 * model constructors. Apart from AddAppSet and Delete_Cach, the writers first load the full list
 * through the matching reader, change it in memory, format every record again and replace the file
 * with File.WriteAllLines. New IDs are the last record's ID plus one. Most readers create an empty
 * file when theirs is missing, and errors are shown in a message box, swallowed or passed to the
 * caller depending on the method.
 */
using BrabeTra.DataBase;
using BrabeTra.DataBase.Tables;
using BrabeTra.DataBase.UserData;
using dialog = BrabeTra.DataBase.UserData.dialog;
using setting = BrabeTra.DataBase.UserData.setting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace BrabeTra.Ext_Class
{
    /// <summary>
    /// Local store for the user's data. Each file under Params.data_path + "/Brabetra/Content/"
    /// holds one record per line as "{f0|*f1|*...}". Fields are joined with "|*" and are not
    /// escaped, so a value that contains "|*", "{", "}" or a line break changes the field count or
    /// splits the record when it is read back.
    /// </summary>
    public static class Access
    {


        /// <summary>
        /// Reads person.dll without checking that it exists, so a missing file throws to the
        /// caller. A record with exactly six fields takes its user ID from a repository lookup by
        /// its second field, and any other record takes it from a seventh field. If that lookup
        /// returns null, the method stops and returns null instead of the people read so far.
        /// </summary>
        public static List<person> Load_Person()
        {
            repository rep = new repository();
            List<person> list_person = new List<person>();
            string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/person.dll"));
            if (content != "")
            {
                // Splitting on braces and line breaks with RemoveEmptyEntries turns
                // "{a|*b}\r\n{c|*d}" into "a|*b" and "c|*d", so the braces and line ends only
                // separate records and never reach the fields.
                string[] data_persons = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string data_person in data_persons)
                {
                    // StringSplitOptions.None keeps empty fields, so "1|*|*x" gives three fields
                    // with an empty middle one, and field positions stay fixed.
                    string[] data = data_person.Split(new string[] { "|*" }, StringSplitOptions.None);
                    if (data.Count() == 6)
                    {
                        List<users> user_table = rep.User_Email(data[1]);
                        if (user_table == null) { return null; }
                        // The first entry of the lookup result supplies the user ID; a non-null
                        // but empty result throws here.
                        list_person.Add(new person(Convert.ToInt32(data[0]), data[1], data[2], data[3], data[4], data[5], user_table[0].userID));
                    }
                    else
                        list_person.Add(new person(Convert.ToInt32(data[0]), data[1], data[2], data[3], data[4], data[5], Convert.ToInt32(data[6])));
                }
            }
            return list_person;
        }

        /// <summary>
        /// Reads setting.dll, which must exist. A five-field record loads with the sixth flag set
        /// to false, a six-field record reads it from the file, and a record of any other length is
        /// skipped without notice. Convert.ToBoolean accepts "True" or "False" in any case, which
        /// matches what bool.ToString writes.
        /// </summary>
        public static List<setting> Load_Setting()
        {

            List<setting> list_set = new List<setting>();
            string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/setting.dll"));
            if (content != "")
            {
                string[] data_set = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string record in data_set)
                {

                    string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                    if (data.Count() == 5)
                    {
                        list_set.Add(new setting(Convert.ToInt32(data[0]), Convert.ToBoolean(data[1]), Convert.ToInt32(data[2]), Convert.ToBoolean(data[3]), Convert.ToInt32(data[4]), false));
                    }
                    else if (data.Count() == 6)
                    {
                        list_set.Add(new setting(Convert.ToInt32(data[0]), Convert.ToBoolean(data[1]), Convert.ToInt32(data[2]), Convert.ToBoolean(data[3]), Convert.ToInt32(data[4]), Convert.ToBoolean(data[5])));

                    }
                }
            }
            return list_set;
        }

        /// <summary>
        /// Rewrites every settings record with its sixth field set to open and keeps the other
        /// fields, except the first field, which is written as 1 for each record instead of the
        /// record's ID. Any exception, including a missing settings file, is swallowed, so callers
        /// get no sign of failure.
        /// </summary>
        public static void EditNotyAccess(bool open)
        {
            try
            {
                List<setting> list = Access.Load_Setting();
                string[] datas = new string[list.Count];
                int i = 0;
                foreach (setting item in list)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", 1, item.notification.ToString(), item.updt, item.auto_Run.ToString(), item.count, open) + "}";
                    i++;
                }

                // WriteAllLines replaces the whole file and ends each record with a line break,
                // which the readers treat as a separator.
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", datas);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends a favorite and rewrites favorite.dll in full. The new ID is the last record's ID
        /// plus one, so with IDs 1, 2 and 7 the new one is 8; an empty list starts at 1. code must
        /// parse as an int, otherwise int.Parse throws, the message box shows the error and nothing
        /// is written.
        /// </summary>
        public static void AddFave(string address, string title, string code, bool isAdv, string date)
        {

            try
            {
                List<favorite> favorites = All_Fav();
                if (favorites.Count == 0)
                {
                    favorites.Add(new favorite(1, address, title, int.Parse(code), isAdv, date));

                }
                else
                {
                    favorites.Add(new favorite(favorites[favorites.Count() - 1].id + 1, address, title, int.Parse(code), isAdv, date));

                }

                string[] datas = new string[favorites.Count];
                int i = 0;
                foreach (favorite item in favorites)
                {
                    // The field order here must match the positions All_Fav reads: id, link,
                    // title, code, isAdv, date.
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", item.id, item.link, item.title, item.code, item.isAdv.ToString(), item.date_time) + "}";
                    i++;
                }

                File.WriteAllLines(Params.data_path + "/Brabetra/Content/favorite.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }


        /// <summary>
        /// Removes only the first favorite whose link equals Address with a case-sensitive ordinal
        /// comparison, then rewrites the file. With no match, the file is rewritten with the same
        /// records.
        /// </summary>
        public static void DeleteFave(string Address)
        {

            try
            {
                List<favorite> favorites = Access.All_Fav();

                foreach (favorite item in favorites)
                {
                    if (item.link == Address)
                    {
                        favorites.Remove(item);
                        // Leaving the loop right after Remove is required, because continuing a
                        // foreach over a list that has just changed throws
                        // InvalidOperationException.
                        break;
                    }
                }

                string[] datas = new string[favorites.Count];
                int i = 0;
                foreach (favorite item in favorites)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", item.id, item.link, item.title, item.code, item.isAdv, item.date_time) + "}";
                    i++;
                }
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/favorite.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Returns true when any stored favorite has exactly this link. A read or parse failure
        /// shows a message box and returns false.
        /// </summary>
        public static bool isFav(string link)
        {
            bool ret = false;
            try
            {

                List<favorite> matches = (from d in All_Fav()
                                        where d.link == link
                                        select d).ToList();
                if (matches.Count > 0)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

            return ret;
        }
        /// <summary>
        /// Has no try block, so a malformed record, such as one with too few fields or a
        /// non-numeric ID, throws to the caller; AddFave, DeleteFave and isFav catch it. A missing
        /// file is created empty and an empty list is returned.
        /// </summary>
        public static List<favorite> All_Fav()
        {

            List<favorite> list_fav = new List<favorite>();
            if (File.Exists(Params.data_path + "/Brabetra/Content/favorite.dll"))
            {
                string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/favorite.dll"));
                if (content != "")
                {
                    string[] datas = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string record in datas)
                    {
                        string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                        list_fav.Add(new favorite(Convert.ToInt32(data[0]), data[1], data[2], Convert.ToInt32(data[3]), Convert.ToBoolean(data[4]), data[5]));
                    }
                }
            }
            else
            {

                // Close releases the handle that File.Create opens, so a later write to the same
                // path is not blocked by it.
                File.Create(Params.data_path + "/Brabetra/Content/favorite.dll").Close();
            }

            return list_fav;
        }

        /// <summary>
        /// Returns the count field of the first settings record, or 0 when there are no records. If
        /// setting.dll is missing or a record fails to parse, the error is shown in a message box
        /// and 0 is returned.
        /// </summary>
        public static int Count_rel()
        {
            int count = 0;
            try
            {
                List<setting> order_set = Access.Load_Setting();
                if (order_set != null && order_set.Count != 0)
                {
                    count = order_set[0].count;
                }
                else
                {
                    count = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return count;
        }


        /// <summary>
        /// Unlike All_Fav, this method catches errors itself. When a record fails to parse, the
        /// message box shows the error and the records parsed before it are still returned, so
        /// callers can receive a partial list.
        /// </summary>
        public static List<dialog> All_Dialog()
        {

            List<dialog> list_dialog = new List<dialog>();
            try
            {
                if (File.Exists(Params.data_path + "/Brabetra/Content/dialog.dll"))
                {
                    string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/dialog.dll"));
                    if (content != "")
                    {
                        string[] datas = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string record in datas)
                        {

                            string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // Fields map to ID, title, status, code and picture name, and the
                            // constructor takes the picture name last.
                            list_dialog.Add(new dialog(Convert.ToInt32(data[0]), data[1], data[2], Convert.ToInt32(data[3]), data[4]));

                        }
                    }
                }
                else
                {
                    File.Create(Params.data_path + "/Brabetra/Content/dialog.dll").Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return list_dialog;
        }

        /// <summary>
        /// Appends a dialog whose ID is one above the last record's ID and rewrites dialog.dll from
        /// the loaded list. If All_Dialog returned a partial list after a parse error, only those
        /// records and the new one are written back.
        /// </summary>
        public static void Add_Dialog(string title, string status, string picname, int code)
        {

            try
            {
                List<dialog> dialogs = Access.All_Dialog();
                if (dialogs.Count == 0)
                {
                    dialogs.Add(new dialog(1, title, status, code, picname));

                }
                else
                {
                    dialogs.Add(new dialog(dialogs[dialogs.Count() - 1].ID + 1, title, status, code, picname));

                }

                string[] datas = new string[dialogs.Count];
                int i = 0;
                foreach (dialog item in dialogs)
                {
                    // The five fields are written in the same order All_Dialog reads them back.
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}", item.ID, item.title, item.status, item.code, item.pic) + "}";
                    i++;
                }

                File.WriteAllLines(Params.data_path + "/Brabetra/Content/dialog.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// Removes the first dialog whose code matches and rewrites the file. The picture is found
        /// by picname alone, whether or not any dialog record refers to it.
        /// </summary>
        public static void Delete_Dialog(int code, string picname)
        {

            try
            {
                string dir = Params.data_path + "/Brabetra/Images";
                // The picture path is the images folder joined with picname, and it is deleted
                // before the dialog list is rewritten. If the rewrite then fails, the picture is
                // already gone.
                if (File.Exists(dir + "/" + picname))
                {
                    File.Delete(dir + "/" + picname);
                }
                List<dialog> dialogs = Access.All_Dialog();
                foreach (dialog item in dialogs)
                {
                    if (item.code == code)
                    {
                        dialogs.Remove(item);
                        // As in DeleteFave, the loop must end right after Remove so that the
                        // changed list is not enumerated further.
                        break;
                    }
                }
                string[] datas = new string[dialogs.Count];
                int i = 0;
                foreach (dialog item in dialogs)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}", item.ID, item.title, item.status, item.code, item.pic) + "}";
                    i++;
                }
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/dialog.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Returns true when no stored dialog has this code. All_Dialog handles its own errors and
        /// returns an empty or partial list, so an unreadable file makes the code count as new.
        /// </summary>
        public static bool IsNew_Dialog(int code)
        {

            bool ret = true;
            try
            {

                List<dialog> matches = (from d in All_Dialog()
                                      where d.code == code
                                      select d).ToList();
                if (matches.Count > 0)
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

            return ret;
        }


        /// <summary>
        /// Uses the same layout and error handling as All_Dialog, over push.dll: ID, title, status,
        /// code and picture name. A parse failure shows a message and returns the records read so
        /// far.
        /// </summary>
        public static List<push> All_Push()
        {

            List<push> list_push = new List<push>();
            try
            {
                if (File.Exists(Params.data_path + "/Brabetra/Content/push.dll"))
                {
                    string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/push.dll"));
                    if (content != "")
                    {
                        string[] datas = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string record in datas)
                        {

                            string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                            list_push.Add(new push(Convert.ToInt32(data[0]), data[1], data[2], Convert.ToInt32(data[3]), data[4]));

                        }
                    }
                }
                else
                {
                    File.Create(Params.data_path + "/Brabetra/Content/push.dll").Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return list_push;
        }

        /// <summary>
        /// Appends a push whose ID is the last ID plus one, so a last ID of 3 gives 4, then
        /// rewrites push.dll with every record.
        /// </summary>
        public static void Add_Push(string title, string status, string picname, int code)
        {

            try
            {
                List<push> pushs = Access.All_Push();
                if (pushs.Count == 0)
                {

                    pushs.Add(new push(1, title, status, code, picname));
                }
                else
                {

                    pushs.Add(new push(pushs[pushs.Count() - 1].ID + 1, title, status, code, picname));

                }

                string[] datas = new string[pushs.Count];
                int i = 0;
                foreach (push item in pushs)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}", item.ID, item.title, item.status, item.code, item.pic) + "}";
                    i++;
                }

                File.WriteAllLines(Params.data_path + "/Brabetra/Content/push.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }


        /// <summary>
        /// Returns true when no push has this code. As with dialogs, a read failure inside All_Push
        /// leaves the code counted as new.
        /// </summary>
        public static bool IsNew_Push(int code)
        {

            bool ret = true;
            try
            {

                List<push> matches = (from d in All_Push()
                                    where d.code == code
                                    select d).ToList();
                if (matches.Count > 0)
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Deletes the picture from the images folder first, then removes the first push with a
        /// matching code and rewrites push.dll.
        /// </summary>
        public static void Delete_Push(int code, string picname)
        {

            try
            {
                string dir = Params.data_path + "/Brabetra/Images";
                if (File.Exists(dir + "/" + picname))
                {
                    File.Delete(dir + "/" + picname);
                }
                List<push> pushs = Access.All_Push();
                foreach (push item in pushs)
                {
                    if (item.code == code)
                    {
                        pushs.Remove(item);
                        break;
                    }
                }
                string[] datas = new string[pushs.Count];
                int i = 0;
                foreach (push item in pushs)
                {
                    // The space after the opening brace stays at the start of the first field when
                    // the record is read back. Convert.ToInt32 accepts leading whitespace, so " 3"
                    // still parses as ID 3.
                    datas[i] = "{ " + string.Format("{0}|*{1}|*{2}|*{3}|*{4}", item.ID, item.title, item.status, item.code, item.pic) + "}";
                    i++;
                }
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/push.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }




        /// <summary>
        /// Rewrites the settings with the new interval in the first record, keeping the sixth
        /// flag. An empty settings file makes list[0] throw, and the catch shows the message.
        /// </summary>
        public static void Edit_AutoUpdate(int update)
        {
            try
            {
                List<setting> list = Access.Load_Setting();
                // Only the first record's interval changes; every other record is written back as
                // loaded.
                list[0].updt = update;
                string[] datas = new string[list.Count];
                int i = 0;
                foreach (setting item in list)
                {
                    // Unlike EditNotyAccess, each record keeps its own ID here.
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", item.ID, item.notification, item.updt, item.auto_Run, item.count, item.open) + "}";
                    i++;
                }
                File.WriteAllLines(Params.data_path + "/Brabetra/Content/setting.dll", datas);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }





        #region Cach

        /// <summary>
        /// Appends an Adv record to Cach.dll with the last ID plus one. code stays a string here,
        /// unlike favorites, so it need not be numeric. Every exception is swallowed, so a failed
        /// write gives no sign to the caller.
        /// </summary>
        public static void AddAdvCach(string address, string title, string code, bool isAdv, string date)
        {

            try
            {
                List<Adv> Adv_Cachs = All_Adv();
                if (Adv_Cachs.Count == 0)
                {
                    Adv_Cachs.Add(new Adv(1, address, title, code, isAdv, date));

                }
                else
                {
                    Adv_Cachs.Add(new Adv(Adv_Cachs[Adv_Cachs.Count() - 1].id + 1, address, title, code, isAdv, date));

                }

                string[] datas = new string[Adv_Cachs.Count];
                int i = 0;
                foreach (Adv item in Adv_Cachs)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", item.id, item.link, item.title, item.code, item.isAdv.ToString(), item.date_time) + "}";
                    i++;
                }

                File.WriteAllLines(Params.data_path + "/Brabetra/Content/Cach.dll", datas);
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Reads Cach.dll in the favorite layout but keeps the code field as text. There is no try
        /// block, so a malformed record throws to the caller, and AddAdvCach swallows that
        /// exception.
        /// </summary>
        public static List<Adv> All_Adv()
        {

            List<Adv> list_adv = new List<Adv>();
            if (File.Exists(Params.data_path + "/Brabetra/Content/Cach.dll"))
            {
                string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/Cach.dll"));
                if (content != "")
                {
                    string[] datas = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string record in datas)
                    {
                        string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                        list_adv.Add(new Adv(Convert.ToInt32(data[0]), data[1], data[2], data[3], Convert.ToBoolean(data[4]), data[5]));
                    }
                }
            }
            else
            { File.Create(Params.data_path + "/Brabetra/Content/Cach.dll").Close(); }

            return list_adv;
        }

        /// <summary>
        /// Empties Cach.dll instead of deleting it, so All_Adv then finds an empty file and returns
        /// an empty list. If the file is missing, nothing is done.
        /// </summary>
        public static void Delete_Cach()
        {
            if (File.Exists(Params.data_path + "/Brabetra/Content/Cach.dll"))
            {
                File.WriteAllText(Params.data_path + "/Brabetra/Content/Cach.dll", "");
            }
        }
        #endregion

        #region AppSettings
        /// <summary>
        /// Replaces AppSet.dll with exactly one record built from the arguments and discards any
        /// earlier records. The record is formatted from the parameters directly, and the one-item
        /// list only sets the size of the output array. Exceptions are swallowed.
        /// </summary>
        public static void AddAppSet(string Phone, string Email, string WebSite, string Intro1, string Intro2, string Name)
        {

            try
            {

                List<AppSetting> list = new List<AppSetting>() { new AppSetting(Phone, Email, WebSite, Intro1, Intro2, Name) };

                string[] datas = new string[list.Count];
                int i = 0;
                foreach (AppSetting item in list)
                {
                    datas[i] = "{" + string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}", Phone, Email, WebSite, Intro1, Intro2, Name) + "}";
                    i++;
                }

                File.WriteAllLines(Params.data_path + "/Brabetra/Content/AppSet.dll", datas);
            }
            catch (Exception)
            {
            }

        }



        /// <summary>
        /// Returns every record in AppSet.dll as an AppSetting with six text fields, in the order
        /// AddAppSet writes them. A record with fewer than six fields throws to the caller, and a
        /// missing file is created empty.
        /// </summary>
        public static List<AppSetting> Load_AppSet()
        {

            List<AppSetting> list_App = new List<AppSetting>();
            if (File.Exists(Params.data_path + "/Brabetra/Content/AppSet.dll"))
            {
                string content = (File.ReadAllText(Params.data_path + "/Brabetra/Content/AppSet.dll"));
                if (content != "")
                {
                    string[] datas = content.Split(new char[] { '{', '}', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string record in datas)
                    {
                        string[] data = record.Split(new string[] { "|*" }, StringSplitOptions.None);
                        list_App.Add(new AppSetting(data[0], data[1], data[2], data[3], data[4], data[5]));
                    }
                }
            }
            else
            { File.Create(Params.data_path + "/Brabetra/Content/AppSet.dll").Close(); }

            return list_App;
        }

        #endregion


    }




}
