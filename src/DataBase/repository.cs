/*
 * Wraps every call the app makes to one remote API address. Each public method builds a query
 * fragment naming a table, a method and arguments, and passes it to a private helper. The helper
 * appends the fragment to the Api base address, sends a GET request, and turns the reply into
 * typed rows or a single integer. Replies are read as rows wrapped in braces, with fields
 * separated by "|*". All helpers share two static flags: Params.connect reports a lost connection,
 * and Params.error limits the slow-network warning to one showing. The profile methods combine
 * these lookups with the two local records from Access.Load_Person, resolving stored codes to
 * titles, updating Params and rewriting the profile file.
 */
using BrabeTra.Ext_Class;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using BrabeTra.DataBase.UserData;

namespace BrabeTra.DataBase
{
    /// <summary>
    /// Apart from the Api address and the Functions helper, the class holds no state. Instances
    /// differ only in the address chosen by the constructor, and every call builds its own new
    /// collection or list.
    /// </summary>
    class repository
    {
        #region آگهی ها
        // ReSharper disable once InconsistentNaming

        public ObservableCollection<Tables.adv> advs()
        {
            // Asks the adv table's code method with a fixed code of 1. Like every select here, it
            // returns null rather than an empty collection when the request cannot be made or
            // fails.
            return API_Select_adv("&tbl=adv&met=code&code=1");
        }
        /// <summary>
        /// Pages through ads matched to the saved profile. Up to three major codes and three job
        /// codes from Params, the province code and the swapped gender go into one query, and start
        /// is passed as the paging offset.
        /// </summary>
        public ObservableCollection<Tables.adv> related(string gender, int start)
        {
            // Each of the three slots starts as the same fixed filler string, so a slot with no
            // selected code still sends a value. Selected codes overwrite the slots from the
            // front.
            string[] Majors = { "azbycx", "azbycx", "azbycx" };
            string[] Jobs = { "azbycx", "azbycx", "azbycx" };

            // RemoveEmptyEntries drops blanks, so a stored list like "12,,7" fills slots 0 and 1
            // with 12 and 7 and leaves slot 2 as filler. Each array has three slots, so each list
            // may hold at most three codes.
            string[] selected_majors = Params.majors_code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] selected_jobs = Params.jobs_code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < selected_majors.Count(); i++)
            {
                Majors[i] = selected_majors[i];
            }
            for (int j = 0; j < selected_jobs.Count(); j++)
            {
                Jobs[j] = selected_jobs[j];
            }
            // Swaps one of the two gender strings for the other, so the query asks for the other
            // gender. Any other value, including an empty one, is sent unchanged.
            if (gender == "زن")
            {
                gender = "مرد";
            }
            else if (gender == "مرد")
            {
                gender = "زن";
            }
            // The codes and the province code go into the query unescaped, so they must not
            // contain & or =. Params.city_code travels as the ostan argument.
            string condition = string.Format("&tbl=adv&met=relate&ostan={0}&major1={1}&major2={2}&major3={3}&job1={4}&job2={5}&job3={6}&start={7}&gen={8}", Params.city_code, Majors[0], Majors[1], Majors[2], Jobs[0], Jobs[1], Jobs[2], start, gender);

            // The result is null when the connection check fails or the request throws, and an
            // empty collection when the server returns no rows.
            return API_Select_adv(condition);
        }
        /// <summary>
        /// Uses the same slot filling and gender swap as the paged overload, but calls relateCount
        /// with no start offset. It returns the integer the server prints, or -1 when the request
        /// fails or the reply is not an integer.
        /// </summary>
        public int related(string gender)
        {
            string[] Majors = { "azbycx", "azbycx", "azbycx" };
            string[] Jobs = { "azbycx", "azbycx", "azbycx" };

            // Mirrors the paged overload step by step. A change to slot filling or to the gender
            // swap in one overload has to be made in the other, or the count will describe
            // different rows from the ones being paged.
            string[] selected_majors = Params.majors_code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] selected_jobs = Params.jobs_code.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < selected_majors.Count(); i++)
            {
                Majors[i] = selected_majors[i];
            }
            for (int j = 0; j < selected_jobs.Count(); j++)
            {
                Jobs[j] = selected_jobs[j];
            }
            if (gender == "زن")
            {
                gender = "مرد";
            }
            else if (gender == "مرد")
            {
                gender = "زن";
            }
            string condition = string.Format("&tbl=adv&met=relateCount&ostan={0}&major1={1}&major2={2}&major3={3}&job1={4}&job2={5}&job3={6}&gen={7}", Params.city_code, Majors[0], Majors[1], Majors[2], Jobs[0], Jobs[1], Jobs[2], gender);

            // The count goes through API_Execute, so a reply that is not a plain integer also
            // gives -1.
            return API_Execute(condition);
        }


        /// <summary>
        /// Free-text search over ads, narrowed by the search codes kept in Params. Only the text is
        /// escaped; the major and job lists and the province code are inserted as they are.
        /// </summary>
        public ObservableCollection<Tables.adv> search(string text, int start)
        {
            string majors = Params.major_search_code;
            string jobs = Params.job_search_code;
            string city = "";

            // When exactly one of the two code lists is set, the empty one is filled with the
            // filler string. When both are empty, both are sent empty, and when both are set, they
            // pass unchanged. For example, majors "4" with jobs "" sends major=4 and the filler as
            // job.
            if (jobs == "" && majors != "")
            {
                jobs = "azbycx";
            }
            else if (jobs != "" && majors == "")
            {
                majors = "azbycx";
            }

            // city stays empty unless a search province code is set, so otherwise an empty ostan
            // argument is sent.
            if (Params.city_search_code != "")
            {
                city = Params.city_search_code;
            }

            // start is the paging offset, sent as a plain integer.
            string condition = string.Format("&tbl=adv&met=search&text={0}&ostan={1}&major={2}&job={3}&start={4}", Encode(text), city, majors, jobs, start);

            return API_Select_adv(condition);
        }

        /// <summary>
        /// Reports whether the server knows an ad at this link. It returns true only for a
        /// non-null, non-empty result, so a failed request (null) reads as false, the same as an
        /// unknown link.
        /// </summary>
        public bool isAdv(string link)
        {
            bool result = false;

            // The link is percent-encoded through Encode, so characters such as & and ? in it
            // cannot split the query.
            var Items = API_Select_adv("&tbl=adv&met=link&link=" + Encode(link));
            var TempList = Items != null ? Items.ToList() : null;
            if (TempList != null && TempList.Count() != 0)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Runs the same link query as isAdv but returns the rows themselves: null on failure, and
        /// an empty collection when nothing matches.
        /// </summary>
        public ObservableCollection<Tables.adv> Adv_Info(string address)
        {
            string condition = "&tbl=adv&met=link&link=" + Encode(address);

            return API_Select_adv(condition);
        }
        /// <summary>
        /// Paged listing by province code. The city argument is appended unescaped, and start is
        /// the paging offset the server applies.
        /// </summary>
        public ObservableCollection<Tables.adv> Advs_city(string city, int start)
        {
            return API_Select_adv("&tbl=adv&met=city&city=" + city + "&start=" + start);
        }
        /// <summary>
        /// Paged listing by major code. The code is appended unescaped.
        /// </summary>
        public ObservableCollection<Tables.adv> Advs_major(string major, int start)
        {
            return API_Select_adv("&tbl=adv&met=major&major=" + major + "&start=" + start);
        }
        /// <summary>
        /// Paged listing by job code. The code is appended unescaped.
        /// </summary>
        public ObservableCollection<Tables.adv> Advs_job(string job, int start)
        {
            return API_Select_adv("&tbl=adv&met=job&job=" + job + "&start=" + start);
        }
        /// <summary>
        /// Paged listing of the vip ads; only the offset is sent.
        /// </summary>
        public ObservableCollection<Tables.adv> Advs_vip(int start)
        {
            return API_Select_adv("&tbl=adv&met=vip&start=" + start);
        }

        /// <summary>
        /// Sends one GET for the ad table and parses the reply into adv rows. It returns null
        /// without sending a request when fun.Connection() is false, and null on any exception.
        /// Otherwise it returns the parsed collection, which is empty when the reply is empty or
        /// holds only the "0|*" row.
        /// </summary>
        private ObservableCollection<Tables.adv> API_Select_adv(string condition)
        {
            ObservableCollection<Tables.adv> result = new ObservableCollection<Tables.adv>();

            // Seeding the reply with the literal text "null" makes the loop run once. It repeats
            // only when the server answers with exactly that text, or when the response stream is
            // null and the seed is never replaced, because every exception path returns.
            string response = "null";
            while (response == "null")
            {
                // The check runs before each attempt, so a repeat after a "null" reply also stops
                // with null once the connection check fails.
                if (!fun.Connection()) return null;

                // Every condition fragment starts with "&", so it joins onto the query string that
                // the Api address already carries.
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                // The timeout is in milliseconds, so each attempt gets 60 seconds before
                // GetResponse throws.
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                // A GET carries no body, so this content type only labels the request; all
                // arguments travel in the URL.
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    // GetResponse throws a WebException for HTTP error statuses such as 500 or
                    // 504. Control then goes to the catch below, and the status appears in the
                    // exception message.
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                // The whole body is read into memory before any parsing starts.
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    // Rows are wrapped in braces. Splitting on both brace characters with empty
                    // entries removed leaves one string per row. For example,
                    // "{3|*A|*d|*t|*L|*x}{0|*}" gives "3|*A|*d|*t|*L|*x" and "0|*".
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        // The "0|*" row is skipped, so a reply made only of it gives an empty
                        // collection rather than a row.
                        if (item != "0|*")
                        {
                            // Fields are split on the two-character separator "|*" without
                            // dropping empties, so empty fields keep their positions.
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // Six fields mean the short listing form. The code reads id, title,
                            // date, time and link, and does not use the sixth field. Any other
                            // count is read as the full form with fourteen fields; a row with
                            // fewer throws in the indexer or in Convert.ToInt32 and ends the call
                            // with null.
                            if (temp.Count() == 6)
                            {
                                result.Add(new Tables.adv()
                                {
                                    advID = Convert.ToInt32(temp[0]),
                                    title = temp[1],
                                    adDate = temp[2],
                                    adTime = temp[3],
                                    adLink = temp[4]

                                });
                            }
                            else
                            {

                                // In the full form, title2 sits between title and date, so every
                                // later field is one position further on than in the short form.
                                // The code field must parse as an integer.
                                result.Add(new Tables.adv()
                                {
                                    advID = Convert.ToInt32(temp[0]),
                                    title = temp[1],
                                    title2 = temp[2],
                                    adDate = temp[3],
                                    adTime = temp[4],
                                    adLink = temp[5],
                                    code = Convert.ToInt32(temp[6]),
                                    tel = temp[7],
                                    email = temp[8],
                                    address = temp[9],
                                    matn = temp[10],
                                    okeys = temp[11],
                                    mkeys = temp[12],
                                    jkeys = temp[13]
                                });
                            }
                        }
                    }
                    // A successful parse clears the shared error flag. This re-arms the one-time
                    // warning below for the next failure in any helper.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    // Only these two exact messages count as a lost connection: the host refused
                    // the connection, or its name did not resolve. They clear Params.connect and
                    // return null. The second comparison includes the host of the Api address, so
                    // it follows whichever address the constructor set.
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        // This is reached only while Params.error is false. The first failure
                        // after a success sets the flag, and later failures stay silent until a
                        // success clears it. Only a message containing "504" shows the Persian
                        // slow-connection dialog; "500" and every other message just set the flag.
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            // Reached only after a reply that is not the text "null"; the collection may be empty.
            return result;
        }

        #endregion

        #region تماس با ما 
        /// <summary>
        /// Inserts a contact message with status 0; the email and the text are both escaped. It
        /// returns the integer the server prints, or -1 on any failure.
        /// </summary>
        public int contact(string txt, string email)
        {
            string condition = string.Format("&tbl=contactus&met=insert&email={0}&matn={1}&status={2}", Encode(email), Encode(txt), 0);
            return API_Execute(condition);
        }
        #endregion
        #region نظر سنجی
        /// <summary>
        /// Returns dialog rows for every record, or null when the request fails.
        /// </summary>
        public List<Tables.dialog> Dialog()
        {
            return API_Select_dialog("&tbl=dialog&met=select");
        }
        /// <summary>
        /// Returns only the dialog record with this id. The list is empty when none matches, and
        /// null on failure.
        /// </summary>
        public List<Tables.dialog> Dialog(int code)
        {
            return API_Select_dialog("&tbl=dialog&met=select&id=" + code);
        }

        /// <summary>
        /// Uses the same request, retry and error handling as API_Select_adv, but builds a List
        /// instead of an ObservableCollection.
        /// </summary>
        List<Tables.dialog> API_Select_dialog(string condition)
        {
            List<Tables.dialog> result = new List<Tables.dialog>();

            string response = "null";
            while (response == "null")
            {
                // As in every helper, no request is sent when this check fails, and the caller
                // gets null.
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
          
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();
                            }
                        }
                    }
                    // Parsing mirrors the ad helper: rows delimited by braces, the "0|*" row
                    // skipped, and fields split on "|*".
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // Each kept row needs at least eight fields, passed in order to the
                            // Tables.dialog constructor with the first one converted to int. A
                            // shorter row throws here, and the whole call returns null, discarding
                            // rows already parsed.
                            result.Add(new Tables.dialog(Convert.ToInt32(temp[0]), temp[1], temp[2], temp[3], temp[4], temp[5], temp[6], temp[7]));
                        }
                    }
                    // Clearing the flag lets a later 504 in any helper show the dialog again.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            // The dialog is shared with the other helpers through Params.error, so
                            // one warning covers all tables until any helper succeeds.
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            // The list is empty when the reply held no rows other than "0|*".
            return result;
        }
        #endregion
        #region گزارشات خطا 
        /// <summary>
        /// Stores an error report with the escaped email and text, and returns the server's integer
        /// or -1.
        /// </summary>
        public int sendReport(string report, string email)
        {
            string condition = string.Format("&tbl=errorreport&met=insert&email={0}&text={1}", Encode(email), Encode(report));
            return API_Execute(condition);
        }
        #endregion
        #region آگهی های مهم
        public ObservableCollection<Tables.important> Important()
        {
            // Returns all important-ad rows, or null on failure.
            return API_Select_important("&tbl=important&met=select");
        }
        public ObservableCollection<Tables.important> Important(string link)
        {
            // This overload calls Uri.EscapeDataString directly rather than Encode, so the link is
            // percent-encoded before being appended.
            link = Uri.EscapeDataString(link);
            return API_Select_important("&tbl=important&met=link&link=" + link);
        }

        /// <summary>
        /// Unlike most helpers, this one sets no Timeout. Requests keep the HttpWebRequest default
        /// instead of the 60 seconds used elsewhere.
        /// </summary>
        private ObservableCollection<Tables.important> API_Select_important(string condition)
        {
            ObservableCollection<Tables.important> result = new ObservableCollection<Tables.important>();
            string response = "null";
            while (response == "null")
            {
                // A failed connection check returns null before any request is created.
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    // Rows are split out of the braces in the same way as in the other helpers.
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // Only the first three fields are read: id as an int, then title and
                            // link. Any extra fields are ignored, and fewer than three make the
                            // call return null.
                            result.Add(new Tables.important()
                            {
                                impID = Convert.ToInt32(temp[0]),
                                title = temp[1],
                                link = temp[2],

                            });

                        }
                    }
                    // A success here also clears the shared flag for every other helper.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            // The warning shows only for a message containing "504", and only
                            // while no earlier failure has set Params.error.
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region شغل ها 
        /// <summary>
        /// Returns every job row, or null on failure.
        /// </summary>
        public ObservableCollection<Tables.jobs> all_jobs()
        {
            return API_Select_jobs("&tbl=jobs&met=select");
        }
        /// <summary>
        /// Sends the escaped text to the title method. all_jobs2 sends the same text to title2,
        /// which selects a different server-side method.
        /// </summary>
        public ObservableCollection<Tables.jobs> all_jobs(string text)
        {
            return API_Select_jobs("&tbl=jobs&met=title&title=" + Encode(text));
        }
        public ObservableCollection<Tables.jobs> all_jobs2(string text)
        {
            return API_Select_jobs("&tbl=jobs&met=title2&title=" + Encode(text));
        }
        /// <summary>
        /// Looks up jobs by code; the code is appended unescaped, so it must not contain &amp; or
        /// =.
        /// </summary>
        public ObservableCollection<Tables.jobs> Jobs_Code(string code)
        {
            return API_Select_jobs("&tbl=jobs&met=code&code=" + code);
        }

        /// <summary>
        /// Like API_Select_important, this helper leaves Timeout at the HttpWebRequest default.
        /// </summary>
        ObservableCollection<Tables.jobs> API_Select_jobs(string condition)
        {
            ObservableCollection<Tables.jobs> result = new ObservableCollection<Tables.jobs>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
            

                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    // Braces delimit rows, and "0|*" rows are skipped below.
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // A two-field row holds only a title in its first field, so jobID and
                            // jobCode keep their defaults. For example, "x|*" splits into "x" and
                            // "", giving a title of "x". Any other row supplies id, title and code
                            // in its first three fields.
                            if (temp.Count() == 2)
                            {
                                result.Add(new Tables.jobs()
                                {
                                    jobTitle = temp[0],

                                });
                            }
                            else
                            {

                                // The id must parse as an integer. Otherwise the call returns
                                // null.
                                result.Add(new Tables.jobs()
                                {
                                    jobID = Convert.ToInt32(temp[0]),
                                    jobTitle = temp[1],
                                    jobCode = temp[2],

                                });
                            }

                        }
                    }
                    // Cleared only after every row has parsed.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            // The same one-time slow-connection dialog as in the other helpers.
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region رشته ها 
        /// <summary>
        /// Returns every major row, or null on failure.
        /// </summary>
        public ObservableCollection<Tables.majors> all_Major()
        {
            return API_Select_majors("&tbl=majors&met=select");
        }
        /// <summary>
        /// Sends the escaped text to the title method; all_Major2 uses title2 instead.
        /// </summary>
        public ObservableCollection<Tables.majors> all_Major(string text)
        {
            return API_Select_majors("&tbl=majors&met=title&title=" + Encode(text));
        }
        public ObservableCollection<Tables.majors> all_Major2(string text)
        {
            return API_Select_majors("&tbl=majors&met=title2&title=" + Encode(text));
        }
        /// <summary>
        /// Looks up majors by code; the code is appended unescaped.
        /// </summary>
        public ObservableCollection<Tables.majors> Major_Code(string code)
        {
            return API_Select_majors("&tbl=majors&met=code&code=" + code);
        }

        /// <summary>
        /// Parses like the jobs helper, but sets the 60-second timeout.
        /// </summary>
        ObservableCollection<Tables.majors> API_Select_majors(string condition)
        {
            ObservableCollection<Tables.majors> result = new ObservableCollection<Tables.majors>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;

                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // Two-field rows carry a title only. Longer rows give id, title and
                            // code, in that order.
                            if (temp.Count() == 2)
                            {
                                result.Add(new Tables.majors()
                                {
                                    majorTitle = temp[0],

                                });
                            }
                            else
                            {

                                result.Add(new Tables.majors()
                                {
                                    majorID = Convert.ToInt32(temp[0]),
                                    majorTitle = temp[1],
                                    majorCode = temp[2],

                                });
                            }

                        }
                    }
                    // Success clears Params.error for all helpers.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region خبر ها 
        /// <summary>
        /// Returns the news record with this id, as a list that may be empty, or null on failure.
        /// </summary>
        public List<Tables.news> News_Details(int code)
        {
            return API_Select_news("&tbl=news&met=select&id=" + code);
        }
        /// <summary>
        /// Returns news filtered by code and paged by start; the code is appended unescaped.
        /// </summary>
        public List<Tables.news> News_Code(string code, int start)
        {
            return API_Select_news("&tbl=news&met=code&code=" + code + "&start=" + start);
        }
        public List<Tables.news> News_Link(string link)
        {
            // The link is percent-encoded with Uri.EscapeDataString before it is appended.
            link = Uri.EscapeDataString(link);
            return API_Select_news("&tbl=news&met=link&link=" + link);
        }

        /// <summary>
        /// Uses the same request and error handling as the other helpers, with a 60-second timeout.
        /// </summary>
        List<Tables.news> API_Select_news(string condition)
        {

            List<Tables.news> result = new List<Tables.news>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // Five fields mean the short form. Field 0 becomes the int id, field 1
                            // the first text argument, and fields 2 and 3 the third and fourth
                            // text arguments. The second, fifth and sixth text arguments are
                            // empty, and field 4 is not used.
                            if (temp.Count() == 5)
                            {

                                result.Add(new Tables.news(Convert.ToInt32(temp[0]), temp[1], "", temp[2], temp[3], "", ""));
                            }
                            else
                            {
                                // Any other count passes fields 1 to 6 in order, so at least seven
                                // fields are needed. Fewer make the call return null.
                                result.Add(new Tables.news(Convert.ToInt32(temp[0]), temp[1], temp[2], temp[3], temp[4], temp[5], temp[6]));
                            }
                        }
                    }
                    // Reached only after every row has been added.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region نوتیفیکیشن
        /// <summary>
        /// Returns every notification row, or null on failure.
        /// </summary>
        public List<Tables.notification> Push()
        {
            return API_Select_notification("&tbl=notification&met=select");
        }
        /// <summary>
        /// Returns the notification with this id, as a list that may be empty.
        /// </summary>
        public List<Tables.notification> Push(int code)
        {
            return API_Select_notification("&tbl=notification&met=select&id=" + code);
        }
        /// <summary>
        /// Uses the same request, retry and error handling as the other list helpers.
        /// </summary>
        List<Tables.notification> API_Select_notification(string condition)
        {

            List<Tables.notification> result = new List<Tables.notification>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    // Rows are taken out of the braces, and "0|*" is skipped.
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // Nine fields are required: the first parsed as an int, and the next
                            // eight passed as text in order.
                            result.Add(new Tables.notification(Convert.ToInt32(temp[0]), temp[1], temp[2], temp[3], temp[4], temp[5], temp[6], temp[7], temp[8]));

                        }
                    }
                    // Success re-arms the one-time warning.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region استان ها 
        /// <summary>
        /// Returns every province row, or null on failure.
        /// </summary>
        public ObservableCollection<Tables.province> all_provinces()
        {
            return API_Select_province("&tbl=province&met=select");
        }
        /// <summary>
        /// Sends the escaped text to the title method; all_provinces2 uses title2.
        /// </summary>
        public ObservableCollection<Tables.province> all_provinces(string text)
        {
            return API_Select_province("&tbl=province&met=title&title=" + Encode(text));
        }
        public ObservableCollection<Tables.province> all_provinces2(string text)
        {
            return API_Select_province("&tbl=province&met=title2&title=" + Encode(text));
        }
        /// <summary>
        /// Looks up provinces by code. The profile methods below take the first row of this result
        /// as the title.
        /// </summary>
        public ObservableCollection<Tables.province> Province_Code(string code)
        {
            return API_Select_province("&tbl=province&met=code&code=" + code);
        }

        /// <summary>
        /// Uses the same request and error handling as the other helpers, with a 60-second timeout.
        /// </summary>
        ObservableCollection<Tables.province> API_Select_province(string condition)
        {
            ObservableCollection<Tables.province> result = new ObservableCollection<Tables.province>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);
                            // Two-field rows carry only a title. Longer rows store the code in the
                            // second field and the title in the third, the reverse of the jobs and
                            // majors layout. For example, "9|*07|*Name" gives pID 9, pCode "07"
                            // and pTitle "Name".
                            if (temp.Count() == 2)
                            {
                                result.Add(new Tables.province()
                                {
                                    pTitle = temp[0],

                                });
                            }
                            else
                            {

                                result.Add(new Tables.province()
                                {
                                    pID = Convert.ToInt32(temp[0]),
                                    pTitle = temp[2],
                                    pCode = temp[1],

                                });
                            }

                        }
                    }
                    // Cleared only when every row has parsed.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region تنظیمات 
        /// <summary>
        /// Returns every setting row, or null on failure.
        /// </summary>
        public List<Tables.setting> setting()
        {
            return API_Select_setting("&tbl=setting&met=select");
        }

        /// <summary>
        /// Uses the same request and error handling as the other list helpers.
        /// </summary>
        List<Tables.setting> API_Select_setting(string condition)
        {

            List<Tables.setting> result = new List<Tables.setting>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // Each row needs three fields: an int id followed by two text values.
                            result.Add(new Tables.setting(Convert.ToInt32(temp[0]), temp[1], temp[2]));


                        }
                    }
                    // Success clears the shared error flag.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion
        #region کاربران 
        /// <summary>
        /// Returns 1 when the server holds exactly one user with this email. It returns 0 when none
        /// or several match, or when the email is null or empty, in which case no request is sent.
        /// It returns -1 when the lookup gives null or Params.connect is false.
        /// </summary>
        public int person(string email)
        {
            int count = 0;
            if (email != null && email != "")
            {
                string condition = string.Format("&tbl=u&met=email&email={0}", Encode(email));
                List<Tables.users> result = API_Select_users(condition);
                // Params.connect is shared state. Once any helper has cleared it, this returns -1
                // even when the lookup itself produced a list.
                if (result == null || !Params.connect) return -1;
                count = result.ToList().Count();
            }
            return (count == 1) ? 1 : 0;
        }
        /// <summary>
        /// Applies the same rule keyed by user id. An id of -1 skips the request and returns 0.
        /// </summary>
        public int person(int uid)
        {
            int count = 0;
            if (uid != -1)
            {
                string condition = string.Format("&tbl=u&met=select&id={0}", uid);
                List<Tables.users> result = API_Select_users(condition);
                // -1 here means either the lookup failed or the connection flag was already
                // cleared.
                if (result == null || !Params.connect) return -1;
                count = result.ToList().Count();
            }
            return (count == 1) ? 1 : 0;
        }

        #endregion
        #region کاربران امن
        /// <summary>
        /// Rebuilds the cached profile from the two records that Access.Load_Person returns. The
        /// first record holds display titles; the second holds the province, job and major codes.
        /// Each code is resolved to its title through the server, Params is updated, and both
        /// records are written back to person.dll as two lines.
        /// </summary>
        internal void Checking_Fields()
        {
            List<person> result = Access.Load_Person();
            // When the list is not empty, it must hold at least two records, because index 1 is
            // read throughout.
            if (result != null && result.Count != 0)
            {
                // Only the email from the first record is copied into Params; gender follows
                // further down.
                Params.email = result[0].email;
                // The province title is taken from the first row that Province_Code returns for
                // the stored code.
                string city = Province_Code(result[1].ostan)[0].pTitle;
                // Split keeps empty entries here, so a three-slot list like "12,,7" keeps its
                // empty middle slot. The loops read slots 0 to 2 and need at least three parts.
                string[] jobs_code = result[1].shoghl.Split(new char[] { ',' });
                string[] majors_code = result[1].reshte.Split(new char[] { ',' });

                string jobs_title = "";
                string majors_title = "";
                string jobs_title_code = "";
                string majors_title_code = "";
                // Titles and codes are rebuilt together. A slot whose code is empty or unknown to
                // the server adds nothing to either, but a comma is always added after slots 0 and
                // 1, so the code string keeps three slots. For example, "12,7," gives codes
                // "12,7," and titles "T12 , T7", where T12 and T7 are the server titles.
                for (int i = 0; i < 3; i++)
                {
                    if (jobs_code[i] != "")
                    {
                        ObservableCollection<Tables.jobs> jobTempList = Jobs_Code(jobs_code[i]);
                        if (jobTempList.Count != 0)
                        {
                            jobs_title += jobTempList[0].jobTitle;
                            jobs_title_code += jobs_code[i];

                            // A separator between titles is added only when a next slot exists and
                            // is not empty.
                            if (i < (jobs_code.Count() - 1))
                            {
                                if (jobs_code[i + 1] != "")
                                {
                                    jobs_title += " , ";

                                }
                            }
                        }

                    }
                    if (i < 2) jobs_title_code += ",";
                }
                // The same rebuild for majors, using Major_Code and the reshte field of the second
                // record.
                for (int i = 0; i < 3; i++)
                {
                    if (majors_code[i] != "")
                    {
                        ObservableCollection<Tables.majors> majorTempList = Major_Code(majors_code[i]);
                        if (majorTempList.Count != 0)
                        {
                            majors_title += majorTempList[0].majorTitle;
                            majors_title_code += majors_code[i];

                            if (i < (majors_code.Count() - 1))
                            {
                                if (majors_code[i + 1] != "")
                                {
                                    majors_title += " , ";

                                }
                            }
                        }
                    }

                    if (i < 2) majors_title_code += ",";
                }
                // An empty title list is replaced by the Persian "not selected" text before it is
                // stored in the first record.
                if (jobs_title == "") jobs_title = "انتخاب نشده";
                if (majors_title == "") majors_title = "انتخاب نشده";
                // Params receives the codes, not the titles, so related() and the other queries
                // read the rebuilt three-slot code lists.
                Params.city_code = result[1].ostan;
                Params.jobs_code = jobs_title_code;
                Params.majors_code = majors_title_code;
                // Gender comes from the first record and is used as the jensiat value in both
                // rewritten lines.
                Params.gender = result[0].jensiat;

                try
                {
                    // Record 1 stores the resolved titles and the province title. Record 2 stores
                    // the raw province code and the rebuilt code lists. Both take email, gender
                    // and user id from the first loaded record.
                    List<UserData.person> persons = new List<UserData.person>
                    {
                    
                     new UserData.person(1, result[0].email,city,jobs_title,majors_title,result[0].jensiat,result[0].userID),
                     new UserData.person(2, result[0].email,result[1].ostan,jobs_title_code,majors_title_code,result[0].jensiat ,result[0].userID)
                    };
                    string[] lines = new string[persons.Count];
                    int Index = 0;
                    foreach (UserData.person p in persons)
                    {
                        // Each line has the form
                        // {1|*email|*ostan|*shoghl|*reshte|*jensiat|*userID}. The leading field is
                        // the constant 1 for both lines, not the record number given to the
                        // constructor.
                        lines[Index] = '{' +
                                        string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}", 1, p.email,
                                            p.ostan, p.shoghl, p.reshte,p.jensiat,p.userID)
                                        + '}';
                        ++Index;
                    }
                    // Writing both lines replaces the whole file. Any exception while building or
                    // writing is swallowed, so Params may already be updated even when the file is
                    // not.
                    File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Resolves only the province. The code in the second record becomes its title, which is
        /// stored in Params.city along with the code in Params.city_code. Both records are then
        /// written back, with their other fields unchanged.
        /// </summary>
        internal void Edit_Fields_City()
        {
            List<person> result = Access.Load_Person();
            if (result != null && result.Count != 0)
            {
                // Takes the first matching province row; the code itself is not rebuilt.
                string city = Province_Code(result[1].ostan)[0].pTitle;
                Params.city = city;
                Params.city_code = result[1].ostan;

                try
                {
                    // Record 1 gets the new title as ostan, and record 2 keeps the code. Jobs and
                    // majors are copied from each record as loaded.
                    List<UserData.person> persons = new List<UserData.person>
                    {
                    
                     new UserData.person(1, result[0].email,city,result[0].shoghl,result[0].reshte,result[0].jensiat , result[0].userID),
                     new UserData.person(2, result[0].email,result[1].ostan,result[1].shoghl,result[1].reshte ,result[0].jensiat, result[0].userID)
                    };
                    string[] lines = new string[persons.Count];
                    int Index = 0;
                    foreach (UserData.person p in persons)
                    {
                        lines[Index] = '{' +
                                        string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}", 1, p.email,
                                            p.ostan, p.shoghl, p.reshte, p.jensiat, p.userID)
                                        + '}';
                        ++Index;
                    }
                    // Same file and line format as Checking_Fields; write failures are swallowed.
                    File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Runs the same rebuild as the job part of Checking_Fields, and also stores each resolved
        /// title in Params.jobs at its slot index. Slots with empty or unknown codes leave that
        /// entry of Params.jobs untouched.
        /// </summary>
        internal void Edit_Fields_Jobs()
        {
            List<person> result = Access.Load_Person();
            if (result != null && result.Count != 0)
            {
                // The stored list must split into at least three parts, one per slot.
                string[] jobs_code = result[1].shoghl.Split(new char[] { ',' });
                string jobs_title = "";
                string jobs_title_code = "";
                for (int i = 0; i < 3; i++)
                {
                    if (jobs_code[i] != "")
                    {
                        ObservableCollection<Tables.jobs> jobTempList = Jobs_Code(jobs_code[i]);
                        if (jobTempList.Count != 0)
                        {
                            jobs_title += jobTempList[0].jobTitle;
                            // Params.jobs must have at least three entries, indexed by slot.
                            Params.jobs[i] = jobTempList[0].jobTitle;
                            jobs_title_code += jobs_code[i];
                            if (i < (jobs_code.Count() - 1))
                            {
                                if (jobs_code[i + 1] != "")
                                {
                                    jobs_title += " , ";

                                }
                            }
                        }

                    }
                    if (i < 2) jobs_title_code += ",";
                }
                if (jobs_title == "") jobs_title = "انتخاب نشده";
                // Only the code list goes into Params; the titles are written to the file.
                Params.jobs_code = jobs_title_code;

                try
                {
                    // Only the job fields change: record 1 gets the titles and record 2 the codes,
                    // while province and majors keep their loaded values.
                    List<UserData.person> persons = new List<UserData.person>
                    {
                    
                     new UserData.person(1, result[0].email,result[0].ostan,jobs_title,result[0].reshte,result[0].jensiat,result[0].userID),
                     new UserData.person(2, result[0].email,result[1].ostan,jobs_title_code,result[1].reshte,result[0].jensiat,result[0].userID)
                    };
                    string[] lines = new string[persons.Count];
                    int Index = 0;
                    foreach (UserData.person p in persons)
                    {
                        lines[Index] = '{' +
                                        string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}", 1, p.email,
                                            p.ostan, p.shoghl, p.reshte, p.jensiat, p.userID)
                                        + '}';
                        ++Index;
                    }
                    File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Mirrors Edit_Fields_Jobs for majors, storing resolved titles in Params.majors by slot
        /// and the rebuilt code list in Params.majors_code.
        /// </summary>
        internal void Edit_Fields_Majors()
        {
            List<person> result = Access.Load_Person();
            if (result != null && result.Count != 0)
            {
                string[] majors_code = result[1].reshte.Split(new char[] { ',' });
                string majors_title = "";
                string majors_title_code = "";
                for (int i = 0; i < 3; i++)
                {
                    if (majors_code[i] != "")
                    {
                        ObservableCollection<Tables.majors> majorTempList = Major_Code(majors_code[i]);
                        if (majorTempList.Count != 0)
                        {
                            majors_title += majorTempList[0].majorTitle;
                            // Params.majors needs at least three entries; unresolved slots keep
                            // their earlier value.
                            Params.majors[i] = majorTempList[0].majorTitle;
                            majors_title_code += majors_code[i];

                            if (i < (majors_code.Count() - 1))
                            {
                                if (majors_code[i + 1] != "")
                                {
                                    majors_title += " , ";

                                }
                            }
                        }
                    }

                    if (i < 2) majors_title_code += ",";
                }
                if (majors_title == "") majors_title = "انتخاب نشده";
                Params.majors_code = majors_title_code;
                try
                {
                    // Only the major fields change. Province and jobs are copied from each loaded
                    // record.
                    List<UserData.person> persons = new List<UserData.person>
                    {
                     new UserData.person(1, result[0].email,result[0].ostan,result[0].shoghl,majors_title,result[0].jensiat,result[0].userID),
                     new UserData.person(2, result[0].email,result[1].ostan,result[1].shoghl,majors_title_code, result[0].jensiat ,result[0].userID)
                    };
                    string[] lines = new string[persons.Count];
                    int Index = 0;
                    foreach (UserData.person p in persons)
                    {
                        lines[Index] = '{' +
                                        string.Format("{0}|*{1}|*{2}|*{3}|*{4}|*{5}|*{6}", 1, p.email,
                                            p.ostan, p.shoghl, p.reshte, p.jensiat, p.userID)
                                        + '}';
                        ++Index;
                    }
                    // Replaces the whole file; any exception is swallowed.
                    File.WriteAllLines(Params.data_path + "/Brabetra/Content/person.dll", lines);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Resolves the pending province code in Params.city_code_set to its title. An empty code
        /// leaves Params.city_set unchanged.
        /// </summary>
        internal void Edit_Fields_City_Set()
        {
            if (Params.city_code_set != "")
            {
                Params.city_set = Province_Code(Params.city_code_set)[0].pTitle;
            }
        }
        /// <summary>
        /// Rewrites the pending job codes in Params.jobs_code_set into the three-slot form and
        /// fills Params.jobs_set with the resolved titles. Nothing is written to disk, and the
        /// input must split into at least three parts.
        /// </summary>
        internal void Edit_Fields_Jobs_Set()
        {
            if (Params.jobs_code_set != "")
            {
                string[] jobs_code = Params.jobs_code_set.Split(new char[] { ',' });
                string jobs_title = "";
                string jobs_title_code = "";
                for (int i = 0; i < 3; i++)
                {
                    if (jobs_code[i] != "")
                    {
                        ObservableCollection<Tables.jobs> jobTempList = Jobs_Code(jobs_code[i]);
                        if (jobTempList.Count != 0)
                        {
                            jobs_title += jobTempList[0].jobTitle;
                            // Params.jobs_set is indexed by slot and needs three entries.
                            Params.jobs_set[i] = jobTempList[0].jobTitle;
                            jobs_title_code += jobs_code[i];
                            if (i < (jobs_code.Count() - 1))
                            {
                                if (jobs_code[i + 1] != "")
                                {
                                    jobs_title += " , ";

                                }
                            }
                        }

                    }
                    if (i < 2) jobs_title_code += ",";
                }
                if (jobs_title == "") jobs_title = "انتخاب نشده";
                // Codes unknown to the server drop out of the stored list, while their slot commas
                // remain. For example, "12,99,7" with 99 unknown becomes "12,,7".
                Params.jobs_code_set = jobs_title_code;


            }
        }
        /// <summary>
        /// The majors counterpart of Edit_Fields_Jobs_Set, working on Params.majors_code_set and
        /// Params.majors_set.
        /// </summary>
        internal void Edit_Fields_Majors_Set()
        {
            if (Params.majors_code_set != "")
            {
                string[] majors_code = Params.majors_code_set.Split(new char[] { ',' });
                string majors_title = "";
                string majors_title_code = "";
                for (int i = 0; i < 3; i++)
                {
                    if (majors_code[i] != "")
                    {
                        ObservableCollection<Tables.majors> majorTempList = Major_Code(majors_code[i]);
                        if (majorTempList.Count != 0)
                        {
                            majors_title += majorTempList[0].majorTitle;
                            Params.majors_set[i] = majorTempList[0].majorTitle;
                            majors_title_code += majors_code[i];

                            if (i < (majors_code.Count() - 1))
                            {
                                if (majors_code[i + 1] != "")
                                {
                                    majors_title += " , ";

                                }
                            }
                        }
                    }

                    if (i < 2) majors_title_code += ",";
                }
                if (majors_title == "") majors_title = "انتخاب نشده";
                // The pending list is replaced by its three-slot form, without the codes that did
                // not resolve.
                Params.majors_code_set = majors_title_code;

            }
        }

        #endregion  
        #region کاربران مصرف کننده 
        /// <summary>
        /// Returns the users matching the escaped email, or null on failure.
        /// </summary>
        public List<Tables.users> User_Email(string email)
        {
            string condition = string.Format("&tbl=u&met=email&email={0}", Encode(email));
            return API_Select_users(condition);
        }



        /// <summary>
        /// Registers a new user with the pending province, job and major codes from the *_set
        /// fields. Text arguments are escaped, while the code lists are inserted as they are. It
        /// returns the server's integer, or -1.
        /// </summary>
        public int AddUserInformation(string os, string installDate, string installTime, string version, string email, string gender, Int16 st)
        {
            string jobs = Params.jobs_code_set;
            string majors = Params.majors_code_set;
            string city = Params.city_code_set;
            string condition = string.Format("&tbl=u&met=insert&os={0}&date={1}&version={2}&ostan={3}&job={4}&major={5}&email={6}&gender={7}&status={8}&time={9}", Encode(os), Encode(installDate), Encode(version), city, jobs, majors, Encode(email), Encode(gender), st, Encode(installTime));

            return API_Execute(condition);
        }
        /// <summary>
        /// Sends the same argument set to the update method for an existing id, without the install
        /// time.
        /// </summary>
        public int AddAndEditUserInformation(int id, string os, string installDate, string installTime, string version, string email, string gender, Int16 st)
        {
            string jobs = Params.jobs_code_set;
            string majors = Params.majors_code_set;
            string city = Params.city_code_set;
            string condition = string.Format("&tbl=u&met=update&id={0}&os={1}&date={2}&version={3}&ostan={4}&job={5}&major={6}&email={7}&gender={8}&status={9}", id, Encode(os), Encode(installDate), Encode(version), city, jobs, majors, Encode(email), Encode(gender), st);

            return API_Execute(condition);
        }
        /// <summary>
        /// Loads the user by id first, to reuse the stored os, install date and version. It then
        /// sends an update with the current Params codes, the new email and gender, and status 1.
        /// It returns -1 without updating when the lookup fails, finds no user, or Params.connect
        /// is false.
        /// </summary>
        public int EditUserInformation(string email, string gender, int uid)
        {
            string condition = string.Format("&tbl=u&met=select&id={0}", uid);
            List<Tables.users> result = API_Select_users(condition);
            if (result == null || result.Count == 0 || !Params.connect) return -1;

            string jobs = Params.jobs_code;
            string majors = Params.majors_code;
            string city = Params.city_code;
            // This update uses the saved-profile codes (city_code, jobs_code, majors_code), not
            // the pending *_set values used by the two methods above.
            condition = string.Format("&tbl=u&met=update&id={0}&os={1}&date={2}&version={3}&ostan={4}&job={5}&major={6}&email={7}&gender={8}&status={9}",
                result[0].userID, Encode(result[0].os), Encode(result[0].installDate), Encode(result[0].vrsn), city, jobs, majors, Encode(email), Encode(gender), 1);

            return API_Execute(condition);
        }
        /// <summary>
        /// Sends the status update through the row-reading helper and ignores whatever it returns,
        /// so the caller cannot tell success from failure.
        /// </summary>
        public void setOnline(string email)
        {
            API_Select_users("&tbl=u&met=updatestatus&email=" + Encode(email) + "&status=1");
        }
        /// <summary>
        /// Sends the same update with status 0, and likewise ignores the result.
        /// </summary>
        public void setOffline(string email)
        {
            API_Select_users("&tbl=u&met=updatestatus&email=" + Encode(email) + "&status=0");
        }
        /// <summary>
        /// Uses the same request, retry and error handling as the other list helpers, with a
        /// 60-second timeout.
        /// </summary>
        List<Tables.users> API_Select_users(string condition)
        {
            List<Tables.users> result = new List<Tables.users>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }

                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // A user row needs fourteen fields. Fields 6 to 10 are joined with
                            // commas into one argument, so the constructor receives ten values.
                            // For example, the fields "a", "b", "", "d" and "e" become "a,b,,d,e".
                            result.Add(new Tables.users(Convert.ToInt32(temp[0]), temp[1], temp[2], temp[3], temp[4], temp[5], temp[6] + "," + temp[7] + "," + temp[8] + "," + temp[9] + "," + temp[10], temp[11], temp[12],temp[13]));

                        }
                    }
                    // Success clears Params.error for every helper.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion

        #region کاربان آنلاین 
        /// <summary>
        /// Records an online entry for a user at the given escaped date and hour, and returns the
        /// server's integer or -1.
        /// </summary>
        public int Add_Online(string date, string hour, int id)
        {
            string condition = string.Format("&tbl=online&met=insert&date={0}&hour={1}&uid={2}", Encode(date), Encode(hour), id);
            return API_Execute(condition);
        }
        /// <summary>
        /// Returns the online rows recorded for this user at the given date and hour. An empty list
        /// means none exist; null means the request failed.
        /// </summary>
        public List<Tables.online> Check_Online(string date, string hour, int id)
        {
            string condition = string.Format("&tbl=online&met=user&date={0}&hour={1}&uid={2}", Encode(date), Encode(hour), id);
            return API_Select_online(condition);
        }

        /// <summary>
        /// Uses the same request and error handling as the other list helpers.
        /// </summary>
        List<Tables.online> API_Select_online(string condition)
        {
            List<Tables.online> result = new List<Tables.online>();
            string response = "null";
            while (response == "null")
            {
                if (!fun.Connection()) return null;
                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";
                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    string[] rows = response.Split(new char[] { '{', '}' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in rows)
                    {
                        if (item != "0|*")
                        {
                            String[] temp = item.Split(new string[] { "|*" }, StringSplitOptions.None);

                            // Online rows need four fields, with the first and fourth parsed as
                            // integers.
                            result.Add(new Tables.online(Convert.ToInt32(temp[0]), temp[1], temp[2], Convert.ToInt32(temp[3])));

                        }
                    }
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return null;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return null;
                }
            }
            return result;
        }
        #endregion

        #region اصلی
        /// <summary>
        /// Sends a write or count request and parses the whole reply as one integer. A reply that
        /// is not a plain integer throws inside the try and returns -1, the same value used for a
        /// failed connection check. A reply of exactly "null" repeats the request.
        /// </summary>
        int API_Execute(string condition)
        {
            int result = -1;
            string response = "null";
            while (response == "null")
            {
                // -1 doubles as the failure value, so callers cannot tell it apart from a server
                // that printed -1.
                if (!fun.Connection()) return -1;

                var MyWebRequest = (HttpWebRequest)WebRequest.Create(Api + condition);
                MyWebRequest.Timeout = 60000;
                MyWebRequest.Method = "GET";
                MyWebRequest.ContentType = "application/x-www-form-urlencoded";

                try
                {
                    using (Stream items = ((HttpWebResponse)MyWebRequest.GetResponse()).GetResponseStream())
                    {
                        if (items != null)
                        {
                            using (StreamReader reader = new StreamReader(items))
                            {
                                response = reader.ReadToEnd();

                            }
                        }
                    }
                    // Convert.ToInt32 on a string parses with the current culture and allows
                    // surrounding white space, so "5" followed by a newline gives 5.
                    result = Convert.ToInt32(response);
                    // Cleared only after the reply has parsed as an integer.
                    Params.error = false;
                }
                catch (Exception ex)
                {
                    response = "null";
                    if (ex.Message == "Unable to connect to the remote server" || ex.Message == "The remote name could not be resolved: '" + new Uri(Api).Host + "'")
                    {
                        Params.connect = false;
                        return -1;
                    }
                    else if (!Params.error)
                    {
                        if (ex.Message.Contains("504"))
                        {
                            MessageBox.Show("کاربر گرامی سرعت اینترنت ضعیف است، لطفا مجددا  سعی نمایید.", "خطا", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.No, MessageBoxOptions.RightAlign);
                            Params.error = true;
                        }
                        else if (ex.Message.Contains("500"))
                        {
                            Params.error = true;
                        }
                        else
                        {
                            Params.error = true;
                        }
                    }
                    // A server error or a row that does not parse ends the call like a lost
                    // connection, instead of asking again without end.
                    return -1;
                }
            }
            return result;
        }

        /// <summary>
        /// The base address used by the parameterless constructor. Because it is readonly, only a
        /// constructor can replace it.
        /// </summary>
        readonly string Api = "http://apppc.brabetra.example/Api2/Api.php?password=YOUR_API_PASSWORD";
        public repository() { }
        public repository(string url, string user, string key)
        {
            // Builds the base address from a server root by appending the API path, then the
            // escaped user and key as query arguments. The url itself is used as given.
            Api = url + "/Api2/Api.php?user=" + Encode(user) + "&password=" + Encode(key);
        }

        /// <summary>
        /// Shared by every helper for the connection check made before each request.
        /// </summary>
        Functions fun = new Functions();

        /// <summary>
        /// Null and empty both give an empty string. Anything else is percent-encoded by
        /// Uri.EscapeDataString, so "a b&amp;c" becomes "a%20b%26c" and cannot break the query
        /// string.
        /// </summary>
        private static string Encode(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Uri.EscapeDataString(value);
        }

       

        #endregion
    }
}
