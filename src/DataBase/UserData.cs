/*
 * Value holders that only copy constructor arguments into public fields, with no validation or
 * behaviour. setting and dialog here are separate types from the classes of the same names in
 * BrabeTra.DataBase.Tables, so code importing both namespaces must qualify them. favorite and Adv
 * share the same six members and differ only in the type of code, just as dialog and push share
 * identical shapes.
 */
namespace BrabeTra.DataBase
{
    namespace UserData
    {
        public class person
        {
            public int ID;
            public string email;
            public string ostan;
            public string shoghl;
            public string reshte;
            public string jensiat;
            public int userID;

            /// <summary>
            /// uid defaults to -1, so userID holds -1 whenever the caller omits it; ID and userID
            /// are stored as separate values. The other arguments map as city to ostan, job to
            /// shoghl, major to reshte and gender to jensiat.
            /// </summary>
            public person(int id, string Email, string city, string job, string major, string gender, int uid = -1)
            {
                this.ID = id;
                this.email = Email;
                this.ostan = city;
                this.shoghl = job;
                this.reshte = major;
                this.jensiat = gender;
                this.userID = uid;
            }
        }
        /// <summary>
        /// code is an int here, whereas Adv, which otherwise has the same members in the same
        /// order, keeps code as a string. Converting between the two needs int.Parse or ToString.
        /// </summary>
        public class favorite
        {
            public int id;
            public string link;
            public string title;
            public int code;
            public bool isAdv;
            public string date_time;
            /// <summary>
            /// date is copied whole into date_time, so no date type or format is imposed.
            /// </summary>
            public favorite(int favID, string address, string t, int Code, bool adv, string date)
            {
                this.id = favID;
                this.link = address;
                this.title = t;
                this.code = Code;
                this.isAdv = adv;
                this.date_time = date;
            }
        }
        public class setting
        {
            public int ID;
            public bool notification;
            public int updt;
            public bool auto_Run;
            public int count;
            public bool open;

            /// <summary>
            /// is_open is the only optional argument and defaults to false; update and Count are
            /// copied into updt and count without any range check.
            /// </summary>
            public setting(int id, bool noti, int update, bool auto, int Count, bool is_open = false)
            {
                this.ID = id;
                this.notification = noti;
                this.updt = update;
                this.auto_Run = auto;
                this.count = Count;
                this.open = is_open;
            }
        }
        public class dialog
        {
            public int ID;
            public string title;
            public string status;
            public int code;
            public string pic;
            public dialog(int id, string t, string st, int Code,string picture)
            {
                this.ID = id;
                this.title = t;
                this.status = st;
                this.code = Code;
                this.pic = picture;
            }
        }
        /// <summary>
        /// push has the same fields and constructor signature as dialog, but the two are unrelated
        /// types, so an instance of one cannot be assigned to the other.
        /// </summary>
        public class push
        {
            public int ID;
            public string title;
            public string status;
            public int code;
            public string pic;
            public push(int id, string t, string st, int Code,string picture)
            {
                this.ID = id;
                this.title = t;
                this.status = st;
                this.code = Code;
                this.pic = picture;
            }
        }
        public class Back
        {
            public int TabIndex;
            public string Title_Adv;
            public string Address_Adv;
            public string City;
            public string Job;
            public string Major;
            public string search_text;
            /// <summary>
            /// The constructor takes scr as an int, which widens implicitly into this double, so
            /// the default -1 is stored as -1.0.
            /// </summary>
            public double scroll;
            public int count;
            /// <summary>
            /// پشتیبان گیری برای بازگشت به عقب برنامه
            /// </summary>
            /// <param name="index">شماره تب فعال 1: اخبار | 2: آگهی ها | 3: مجلات </param>
            /// <param name="title">عنوان خبر یا آگهی</param>
            /// <param name="address">آدرس صفحه وب</param>
            /// <param name="city">استان انتخاب شده</param>
            /// <param name="job">شغل یا صنعت انتخاب شده</param>
            /// <param name="major">رشته شغلی انتخاب شده</param>
            public Back(int index, string title, string address, string city, string job, string major, int scr = -1, int num = -1, string text ="")
            {
                // scr, num and text are optional. When they are omitted, scroll is -1.0, count is
                // -1 and search_text is an empty string.
                this.TabIndex = index;
                this.Title_Adv = title;
                this.Address_Adv = address;
                this.City = city;
                this.Job = job;
                this.Major = major;
                this.search_text = text;
                this.scroll = scr;
                this.count = num;
            }
        }
        public class Adv
        {
            public int id;
            public string link;
            public string title;
            public string code;
            public bool isAdv;
            public string date_time;
            /// <summary>
            /// favID goes to id, address to link, t to title and adv to isAdv, the same mapping
            /// favorite uses, except that Code stays a string.
            /// </summary>
            public Adv(int favID, string address, string t, string Code, bool adv, string date)
            {
                this.id = favID;
                this.link = address;
                this.title = t;
                this.code = Code;
                this.isAdv = adv;
                this.date_time = date;
            }
        }
        public class AppSetting
        {
            public string phone;
            public string email;
            public string website;
            public string intro1;
            public string intro2;
            public string name;

            /// <summary>
            /// All six arguments are required strings stored in the order given. Because they share
            /// one type, swapping Phone, Email or WebSite at a call site would compile without
            /// complaint.
            /// </summary>
            public AppSetting(string Phone, string Email, string WebSite, string Intro1, string Intro2, string Name)
            {
                this.phone = Phone;
                this.email = Email;
                this.website = WebSite;
                this.intro1 = Intro1;
                this.intro2 = Intro2;
                this.name = Name;
            }
        }
    }
}
