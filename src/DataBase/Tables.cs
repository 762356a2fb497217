/*
 * Plain record types with no behaviour: each class only carries values, and none validates,
 * converts or refers to another object. Two shapes are used. adv, important, jobs, majors and
 * province expose auto-properties and declare no constructor, so they are created empty and filled
 * by assignment. The rest expose public fields that a positional constructor sets, copying each
 * argument into one field. Dates and times are kept as strings, so no format is enforced here.
 */
namespace BrabeTra.DataBase
{
    namespace Tables
    {
        /// <summary>
        /// Parameterless and fully mutable: each of the fourteen properties holds its default (0 or
        /// null) until assigned, and reflection over properties sees every member.
        /// </summary>
        public class adv
        {
            public int advID { get; set; }
            public string title { get; set; }
            public string title2 { get; set; }
            public string adDate { get; set; }
            public string adTime { get; set; }
            public string adLink { get; set; }
            /// <summary>
            /// code is an int here, while category, news, jobs, majors and province keep their
            /// codes as strings, so values moved between these classes need an explicit conversion.
            /// </summary>
            public int code { get; set; }
            public string tel { get; set; }
            public string email { get; set; }
            public string address { get; set; }
            public string matn { get; set; }
            public string okeys { get; set; }
            public string mkeys { get; set; }
            public string jkeys { get; set; }
        }
        /// <summary>
        /// Its five members are fields rather than properties, so they can be reassigned after
        /// construction and are not returned by Type.GetProperties.
        /// </summary>
        public class category
        {
            public int catID;
            public string catName;
            public string catLink;
            public string catType;
            public string catCode;

            /// <summary>
            /// Arguments are stored in declaration order without checks; a null string is kept as
            /// null.
            /// </summary>
            public category(int id, string name, string link, string type, string code)
            {
                this.catID = id;
                this.catName = name;
                this.catLink = link;
                this.catType = type;
                this.catCode = code;
            }
        }
        public class contactus
        {
            public int cID;
            public string email;
            public string matn;
            public int status;
            /// <summary>
            /// status is numeric here, whereas dialog and notification keep their status as a
            /// string.
            /// </summary>
            public contactus(int id, string Email, string text, int st)
            {
                this.cID = id;
                this.email = Email;
                this.matn = text;
                this.status = st;
            }
        }
        public class dialog
        {
            public int diaID;
            public string title;
            public string status;
            public string matn;
            public string action;
            public string btnText;
            public string pic;
            public string btnLink;

            /// <summary>
            /// Only id, t and st are required. The five optional strings default to empty rather
            /// than null, so new dialog(3, "a", "b") has matn, action, btnText, pic and btnLink all
            /// empty unless null is passed explicitly.
            /// </summary>
            public dialog(int id, string t, string st, string text = "", string act = "", string btext = "", string picture = "", string blink = "")
            {
                this.diaID = id;
                this.title = t;
                this.status = st;
                this.matn = text;
                this.action = act;
                this.btnText = btext;
                this.pic = picture;
                this.btnLink = blink;
            }
        }
        public class errorreport
        {
            public int errID;
            public string email;
            public string errorText;
            public errorreport(int id, string Email, string text)
            {
                this.errID = id;
                this.email = Email;
                this.errorText = text;
            }
        }
        /// <summary>
        /// Like adv, important, jobs, majors and province get the compiler's public parameterless
        /// constructor and are filled through their setters.
        /// </summary>
        public class important
        {
            public int impID { get; set; }
            public string title { get; set; }
            public string link { get; set; }
        }
        public class jobs
        {
            public int jobID { get; set; }
            public string jobTitle { get; set; }
            public string jobCode { get; set; }
        }
        public class majors
        {
            public int majorID { get; set; }
            public string majorTitle { get; set; }
            public string majorCode { get; set; }
        }
        public class managers
        {
            public int mID;
            public string name;
            public string username;
            public string pass;
            public string levels;
            /// <summary>
            /// Arguments map by position: fullname to name, user to username, password to pass and
            /// Level to levels.
            /// </summary>
            public managers(int id, string fullname, string user, string password, string Level)
            {
                this.mID = id;
                this.name = fullname;
                this.username = user;
                this.pass = password;
                this.levels = Level;
            }
        }
        public class news
        {
            public int newsID;
            public string title1;
            public string title2;
            public string newsLink;
            public string newsDate;
            public string newsCode;
            public string newsContent;
            /// <summary>
            /// Only id and t1 are required, and every other text defaults to an empty string. For
            /// example, new news(5, "a") leaves title2, newsLink, newsDate, newsCode and
            /// newsContent empty.
            /// </summary>
            public news(int id, string t1, string t2 = "", string link = "", string date = "", string code = "", string content = "")
            {
                this.newsID = id;
                this.title1 = t1;
                this.title2 = t2;
                this.newsLink = link;
                this.newsDate = date;
                this.newsCode = code;
                this.newsContent = content;
            }
        }
        public class notification
        {
            public int notID;
            public string title;
            public string status;
            public string address;
            public string matn;
            public string action;
            public string btnText;
            public string pic;
            public string btnLink;

            /// <summary>
            /// The layout matches dialog, except that address sits fourth, before text. A
            /// positional call that skips it shifts values: new notification(1, "t", "s", "body")
            /// puts "body" into address and leaves matn empty.
            /// </summary>
            public notification(int id, string t, string st, string add = "", string text = "", string act = "", string btext = "", string picture = "", string blink = "")
            {
                this.notID = id;
                this.title = t;
                this.status = st;
                this.address = add;
                this.matn = text;
                this.action = act;
                this.btnText = btext;
                this.pic = picture;
                this.btnLink = blink;
            }
        }
        /// <summary>
        /// fk_userID is a plain int copied from uid; nothing here ties it to a users instance or
        /// checks that one exists.
        /// </summary>
        public class online
        {
            public int oID;
            public string date;
            public string hour;
            public int fk_userID;
            public online(int id, string Date, string Hour, int uid)
            {
                this.oID = id;
                this.date = Date;
                this.hour = Hour;
                this.fk_userID = uid;
            }
        }
        public class province
        {
            public int pID { get; set; }
            public string pTitle { get; set; }
            public string pCode { get; set; }
        }
        public class setting
        {
            public int setID;
            public string title;
            public string text;
            public setting(int id, string t, string txt)
            {
                this.setID = id;
                this.title = t;
                this.text = txt;
            }
        }
        public class users
        {
            public int userID;
            public string os;
            public string installDate;
            public string installTime;
            public string vrsn;
            public string ostan;
            public string job;
            public string major;
            public string email;
            public string gender;

            /// <summary>
            /// All ten parameters after id are strings, so only argument order keeps values in the
            /// right fields: system goes to os, version to vrsn and city to ostan.
            /// </summary>
            public users(int id, string system, string date, string time, string version, string city, string Job, string Major, string Email, string Gender)
            {
                this.userID = id;
                this.os = system;
                this.installDate = date;
                this.installTime = time;
                this.vrsn = version;
                this.ostan = city;
                this.job = Job;
                this.major = Major;
                this.email = Email;
                this.gender = Gender;
            }
        }

    }
}
