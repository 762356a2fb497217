// Stand-in for the job-ads service's servers, which can't be had here: the HTTP API that
// src/DataBase/repository.cs asks at /Api2/Api.php, and the FTP server that
// Functions.Download_File fetches the pictures of dialogs and notices from.
// The API answers from the seed data in seed.json and from what the client inserts, which is
// kept in inserted.json beside the stand-in, so that a restart keeps the users and online records.
//
//   dotnet run --project stubs -- [address] [http port] [ftp port]      (127.0.0.1 80 21)
using System.Security.Claims;
using System.Text.Json;
using FubarDev.FtpServer;
using FubarDev.FtpServer.AccountManagement;
using FubarDev.FtpServer.FileSystem.DotNet;

string address = args.Length > 0 ? args[0] : "127.0.0.1";
int httpPort = args.Length > 1 ? int.Parse(args[1]) : 80;
int ftpPort = args.Length > 2 ? int.Parse(args[2]) : 21;

var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")),
    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
var api = new Api(seed, Path.Combine(AppContext.BaseDirectory, "inserted.json"));

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://{address}:{httpPort}");
builder.Services
    .Configure<DotNetFileSystemOptions>(o => o.RootPath = Path.Combine(AppContext.BaseDirectory, "pictures"))
    .Configure<FtpServerOptions>(o => { o.ServerAddress = address; o.Port = ftpPort; })
    .AddFtpServer(ftp => ftp.UseDotNetFileSystem())
    .AddSingleton<IMembershipProvider, PictureLogin>();
var app = builder.Build();
await app.Services.GetRequiredService<IFtpServerHost>().StartAsync(CancellationToken.None);
app.MapGet("/Api2/Api.php", (HttpRequest request) =>
    Results.Text(api.Answer(request.Query.ToDictionary(q => q.Key, q => q.Value.ToString())), "text/plain; charset=utf-8"));
Console.WriteLine($"API on http://{address}:{httpPort}/Api2/Api.php, pictures on ftp://{address}:{ftpPort}/");
app.Run();

/// <summary>
/// The API's tables and the answers to the pairs of tbl and met that repository asks for. A list
/// is its rows one after another, each "{f0|*f1|*...}" in the order that repository's parser of
/// that table reads; an insert or update answers 1.
/// </summary>
class Api
{
    const int PageSize = 20;
    const string EmptySlot = "azbycx";
    readonly Seed data;
    readonly string keptFile;
    readonly Inserted kept;
    readonly List<User> users;
    readonly List<Online> onlines;
    readonly List<string[]> contacts = new List<string[]>();
    readonly List<string[]> reports = new List<string[]>();

    public Api(Seed seed, string insertedFile)
    {
        data = seed;
        keptFile = insertedFile;
        kept = File.Exists(keptFile) ? JsonSerializer.Deserialize<Inserted>(File.ReadAllText(keptFile)) : new Inserted();
        users = kept.Users;
        onlines = kept.Onlines;
    }

    /// <summary>Writes the users and online records to the file that the next start reads.</summary>
    string Keep(string answer)
    {
        File.WriteAllText(keptFile, JsonSerializer.Serialize(kept));
        return answer;
    }

    public string Answer(Dictionary<string, string> q)
    {
        int start = int.TryParse(Get(q, "start"), out var s) ? Math.Max(s, 0) : 0;
        lock (this)
        {
            switch (Get(q, "tbl") + "/" + Get(q, "met"))
            {
                case "adv/relate": return Ads(Related(q), start);
                case "adv/relateCount": return Related(q).Count().ToString();
                case "adv/search": return Ads(Search(q), start);
                case "adv/link": return Ads(data.Ads.Where(a => a.Link == Get(q, "link")), 0);
                case "adv/city": return Ads(data.Ads.Where(a => Has(a.Provinces, Get(q, "city"))), start);
                case "adv/major": return Ads(data.Ads.Where(a => Has(a.Majors, Get(q, "major"))), start);
                case "adv/job": return Ads(data.Ads.Where(a => Has(a.Jobs, Get(q, "job"))), start);
                case "adv/vip": return Ads(data.Ads.Where(a => a.Special), start);
                case "contactus/insert": contacts.Add(new[] { Get(q, "email"), Get(q, "matn"), Get(q, "status") }); return "1";
                case "errorreport/insert": reports.Add(new[] { Get(q, "email"), Get(q, "text") }); return "1";
                case "dialog/select":
                    return Rows(data.Dialogs.Where(d => Get(q, "id") == "" || d.Id.ToString() == Get(q, "id")),
                        d => new object[] { d.Id, d.Title, d.Status, d.Text, d.Action, d.ButtonText, d.Picture, d.ButtonLink });
                case "notification/select":
                    return Rows(data.Notifications.Where(n => Get(q, "id") == "" || n.Id.ToString() == Get(q, "id")),
                        n => new object[] { n.Id, n.Title, n.Status, n.Address, n.Text, n.Action, n.ButtonText, n.Picture, n.ButtonLink });
                case "important/select": return Rows(data.Important, i => new object[] { i.Id, i.Title, i.Link });
                case "important/link": return Rows(data.Important.Where(i => i.Link == Get(q, "link")), i => new object[] { i.Id, i.Title, i.Link });
                case "jobs/title": case "jobs/title2": case "jobs/code":
                    return Rows(Titled(data.Jobs, q), j => new object[] { j.Id, j.Title, j.Code });
                case "majors/title": case "majors/title2": case "majors/code":
                    return Rows(Titled(data.Majors, q), m => new object[] { m.Id, m.Title, m.Code });
                case "province/title": case "province/title2": case "province/code":
                    return Rows(Titled(data.Provinces, q), p => new object[] { p.Id, p.Code, p.Title });
                case "news/code": return News(data.News.Where(n => n.Code == Get(q, "code")).Skip(start).Take(PageSize));
                case "news/link": return News(data.News.Where(n => n.Link == Get(q, "link")));
                case "setting/select": return Rows(data.Settings, t => new object[] { t.Id, t.Title, t.Text });
                case "u/email": return Users(users.Where(u => u.Email == Get(q, "email")));
                case "u/select": return Users(users.Where(u => u.Id.ToString() == Get(q, "id")));
                case "u/insert":
                    users.Add(Fill(new User { Id = users.Count + 1, InstallTime = Get(q, "time") }, q));
                    return Keep("1");
                case "u/update":
                    var found = users.FirstOrDefault(u => u.Id.ToString() == Get(q, "id"));
                    if (found == null) return "0";
                    Fill(found, q);
                    return Keep("1");
                case "u/updatestatus":
                    var user = users.Where(u => u.Email == Get(q, "email")).ToList();
                    user.ForEach(u => u.Status = Get(q, "status"));
                    return Keep(Users(user));
                case "online/insert":
                    onlines.Add(new Online { Id = onlines.Count + 1, Date = Get(q, "date"), Hour = Get(q, "hour"), UserId = Get(q, "uid") });
                    return Keep("1");
                case "online/user":
                    return Rows(onlines.Where(o => o.Date == Get(q, "date") && o.Hour == Get(q, "hour") && o.UserId == Get(q, "uid")),
                        o => new object[] { o.Id, o.Date, o.Hour, o.UserId });
                default: return "";
            }
        }
    }

    /// <summary>
    /// Ads in the user's province with any of the user's (up to three) majors or jobs. gen is the
    /// gender opposite to the user's, so ads meant only for it are left out.
    /// </summary>
    IEnumerable<Ad> Related(Dictionary<string, string> q)
    {
        var majors = new[] { Get(q, "major1"), Get(q, "major2"), Get(q, "major3") };
        var jobs = new[] { Get(q, "job1"), Get(q, "job2"), Get(q, "job3") };
        return data.Ads.Where(a => (Get(q, "ostan") == "" || Has(a.Provinces, Get(q, "ostan")))
            && (majors.Any(m => Has(a.Majors, m)) || jobs.Any(j => Has(a.Jobs, j)))
            && !(a.Gender == Get(q, "gen") && a.Gender != "همه"));
    }

    /// <summary>Ads whose title or text holds the text, in the province, with the major or the job when either is chosen.</summary>
    IEnumerable<Ad> Search(Dictionary<string, string> q)
    {
        return data.Ads.Where(a => (a.Title.Contains(Get(q, "text")) || a.Text.Contains(Get(q, "text")))
            && (Get(q, "ostan") == "" || Has(a.Provinces, Get(q, "ostan")))
            && ((Get(q, "major") == "" && Get(q, "job") == "") || Has(a.Majors, Get(q, "major")) || Has(a.Jobs, Get(q, "job"))));
    }

    /// <summary>A comma-separated list of codes holds the code; an empty slot matches nothing.</summary>
    static bool Has(string codes, string code)
    {
        return code != "" && code != EmptySlot && codes.Split(',').Contains(code);
    }

    /// <summary>met=code picks by code; title and title2 pick the titles that hold the text.</summary>
    static IEnumerable<Titled> Titled(IEnumerable<Titled> rows, Dictionary<string, string> q)
    {
        return Get(q, "met") == "code" ? rows.Where(r => r.Code == Get(q, "code")) : rows.Where(r => r.Title.Contains(Get(q, "title")));
    }

    static string Ads(IEnumerable<Ad> ads, int start)
    {
        return Rows(ads.OrderByDescending(a => a.Id).Skip(start).Take(PageSize), a => new object[]
            { a.Id, a.Title, a.Title2, a.Date, a.Time, a.Link, a.Code, a.Tel, a.Email, a.Address, a.Text, a.Provinces, a.Majors, a.Jobs });
    }

    static string News(IEnumerable<NewsItem> news)
    {
        return Rows(news, n => new object[] { n.Id, n.Title1, n.Title2, n.Link, n.Date, n.Code, n.Content });
    }

    /// <summary>The parser joins fields 6 to 10 back into the job codes, so those fill five slots.</summary>
    static string Users(IEnumerable<User> found)
    {
        return Rows(found, u => new object[] { u.Id, u.Os, u.InstallDate, u.InstallTime, u.Version, u.Province }
            .Concat(u.Job.Split(',').Concat(Enumerable.Repeat("", 5)).Take(5))
            .Concat(new object[] { u.Major, u.Email, u.Gender }).ToArray());
    }

    static User Fill(User user, Dictionary<string, string> q)
    {
        user.Os = Get(q, "os"); user.InstallDate = Get(q, "date"); user.Version = Get(q, "version"); user.Province = Get(q, "ostan");
        user.Job = Get(q, "job"); user.Major = Get(q, "major"); user.Email = Get(q, "email"); user.Gender = Get(q, "gender"); user.Status = Get(q, "status");
        return user;
    }

    static string Get(Dictionary<string, string> q, string key)
    {
        return q.TryGetValue(key, out var v) ? v : "";
    }

    static string Rows<T>(IEnumerable<T> rows, Func<T, object[]> fields)
    {
        return string.Concat(rows.Select(r => "{" + string.Join("|*", fields(r)) + "}"));
    }
}

/// <summary>Lets in the login that Functions.Download_File sends, and no other.</summary>
class PictureLogin : IMembershipProvider
{
    public Task<MemberValidationResult> ValidateUserAsync(string username, string password)
    {
        if (username != "file_upload@files.example" || password != "FTP_PASSWORD")
            return Task.FromResult(new MemberValidationResult(MemberValidationStatus.InvalidLogin));
        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, username) }, "ftp");
        return Task.FromResult(new MemberValidationResult(MemberValidationStatus.AuthenticatedUser, new ClaimsPrincipal(identity)));
    }
}

class Seed
{
    public List<Titled> Provinces { get; set; }
    public List<Titled> Jobs { get; set; }
    public List<Titled> Majors { get; set; }
    public List<Ad> Ads { get; set; }
    public List<NewsItem> News { get; set; }
    public List<Important> Important { get; set; }
    public List<Setting> Settings { get; set; }
    public List<Message> Dialogs { get; set; }
    public List<Message> Notifications { get; set; }
}
class Titled { public int Id { get; set; } public string Code { get; set; } public string Title { get; set; } }
class Ad
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Title2 { get; set; }
    public string Date { get; set; }
    public string Time { get; set; }
    public string Link { get; set; }
    public int Code { get; set; }
    public string Tel { get; set; }
    public string Email { get; set; }
    public string Address { get; set; }
    public string Text { get; set; }
    public string Provinces { get; set; }
    public string Majors { get; set; }
    public string Jobs { get; set; }
    public string Gender { get; set; }
    public bool Special { get; set; }
}
class NewsItem
{
    public int Id { get; set; }
    public string Title1 { get; set; }
    public string Title2 { get; set; }
    public string Link { get; set; }
    public string Date { get; set; }
    public string Code { get; set; }
    public string Content { get; set; }
}
class Important { public int Id { get; set; } public string Title { get; set; } public string Link { get; set; } }
class Setting { public int Id { get; set; } public string Title { get; set; } public string Text { get; set; } }
class Message
{
    public int Id { get; set; }
    public string Title { get; set; }
    public string Status { get; set; }
    public string Address { get; set; } = "";
    public string Text { get; set; }
    public string Action { get; set; }
    public string ButtonText { get; set; }
    public string Picture { get; set; }
    public string ButtonLink { get; set; }
}
class User
{
    public int Id { get; set; }
    public string Os { get; set; }
    public string InstallDate { get; set; }
    public string InstallTime { get; set; }
    public string Version { get; set; }
    public string Province { get; set; }
    public string Job { get; set; }
    public string Major { get; set; }
    public string Email { get; set; }
    public string Gender { get; set; }
    public string Status { get; set; }
}
class Inserted
{
    public List<User> Users { get; set; } = new List<User>();
    public List<Online> Onlines { get; set; } = new List<Online>();
}
class Online { public int Id { get; set; } public string Date { get; set; } public string Hour { get; set; } public string UserId { get; set; } }
