/*
 * Writes record files into the temporary Content folder set up by TestData, then checks how Access
 * reads and rewrites them. Each record is one line of fields joined by |* and wrapped in braces.
 * xUnit builds a new instance for every test, so each test starts from an empty folder, and any
 * file the test does not write is missing when Access is first called.
 */
using System.IO;
using System.Linq;
using BrabeTra.Ext_Class;
using Xunit;

namespace BrabeTra.Tests
{
    public class AccessTests : TestData
    {
        [Fact]
        public void Load_Setting_reads_five_and_six_field_records_and_skips_others()
        {
            File.WriteAllLines(ContentFile("setting.dll"), new[]
            {
                "{1|*True|*120|*False|*4}",
                "{2|*False|*90|*True|*7|*True}",
                "{3|*True|*60}",
                "{4|*True|*60|*False|*1|*True|*extra}"
            });

            var list = Access.Load_Setting();

            // The three-field and seven-field lines are dropped. The five-field line still loads,
            // and its missing sixth field gives open false, as the first expected array shows.
            Assert.Equal(2, list.Count);
            Assert.Equal(new object[] { 1, true, 120, false, 4, false },
                new object[] { list[0].ID, list[0].notification, list[0].updt, list[0].auto_Run, list[0].count, list[0].open });
            Assert.Equal(new object[] { 2, false, 90, true, 7, true },
                new object[] { list[1].ID, list[1].notification, list[1].updt, list[1].auto_Run, list[1].count, list[1].open });
        }

        [Fact]
        public void Load_Person_reads_the_display_and_code_records_with_their_user_id()
        {
            File.WriteAllLines(ContentFile("person.dll"), new[]
            {
                "{1|*a@b.c|*Tehran|*Accountant , Nurse|*Accounting|*female|*12}",
                "{1|*a@b.c|*1|*10,12,|*20,,|*female|*12}"
            });

            var people = Access.Load_Person();

            // Both lines are kept: the first holds names and the second holds codes, with their
            // trailing commas kept as written. userID comes from the last field, 12.
            Assert.Equal(2, people.Count);
            Assert.Equal(new object[] { "a@b.c", "Tehran", "Accountant , Nurse", "Accounting", "female", 12 },
                new object[] { people[0].email, people[0].ostan, people[0].shoghl, people[0].reshte, people[0].jensiat, people[0].userID });
            Assert.Equal(new[] { "1", "10,12,", "20,," }, new[] { people[1].ostan, people[1].shoghl, people[1].reshte });
        }

        [Fact]
        public void EditNotyAccess_rewrites_every_record_with_id_1_and_the_open_flag()
        {
            File.WriteAllLines(ContentFile("setting.dll"), new[] { "{5|*True|*120|*False|*4}", "{9|*False|*30|*True|*2|*True}" });

            Access.EditNotyAccess(true);

            // Both IDs, 5 and 9, become 1, and the five-field record gains the flag as a sixth
            // field. The six-field record's last field is replaced, which the false call below
            // shows by turning every open flag off.
            Assert.Equal(new[] { "{1|*True|*120|*False|*4|*True}", "{1|*False|*30|*True|*2|*True}" },
                File.ReadAllLines(ContentFile("setting.dll")));
            Access.EditNotyAccess(false);
            Assert.All(Access.Load_Setting(), s => Assert.False(s.open));
        }

        [Fact]
        public void All_Fav_creates_a_missing_file_and_reads_stored_favourites()
        {
            // With no favorite.dll present, All_Fav returns an empty list and creates the file.
            Assert.Empty(Access.All_Fav());
            Assert.True(File.Exists(ContentFile("favorite.dll")));

            File.WriteAllLines(ContentFile("favorite.dll"), new[] { "{3|*http://a/1|*first|*12|*True|*1405/01/02}" });
            var fav = Access.All_Fav().Single();

            Assert.Equal(new object[] { 3, "http://a/1", "first", 12, true, "1405/01/02" },
                new object[] { fav.id, fav.link, fav.title, fav.code, fav.isAdv, fav.date_time });
        }

        [Fact]
        public void AddAdvCach_continues_ids_from_the_last_record_and_Delete_Cach_empties_the_file()
        {
            File.WriteAllLines(ContentFile("Cach.dll"), new[] { "{7|*http://a/7|*seven|*x7|*True|*d}" });

            // The new id is the last record's id plus one, so 7 gives 8.
            Access.AddAdvCach("http://a/8", "eight", "x8", false, "d2");

            var cache = Access.All_Adv();
            Assert.Equal(new[] { 7, 8 }, cache.Select(a => a.id));
            Assert.Equal(new object[] { "http://a/8", "eight", "x8", false, "d2" },
                new object[] { cache[1].link, cache[1].title, cache[1].code, cache[1].isAdv, cache[1].date_time });

            // Delete_Cach keeps the file but removes every record, so the next AddAdvCach numbers
            // from 1 again.
            Access.Delete_Cach();
            Assert.True(File.Exists(ContentFile("Cach.dll")));
            Assert.Empty(Access.All_Adv());
            Access.AddAdvCach("http://a/1", "one", "1", true, "d");
            Assert.Equal(1, Access.All_Adv().Single().id);
        }

        [Fact]
        public void AddAppSet_replaces_the_app_settings_that_Load_AppSet_reads()
        {
            // No app-settings file exists yet in the new folder, so the first read gives nothing.
            Assert.Empty(Access.Load_AppSet());
            Access.AddAppSet("021", "old@x", "old.example", "a", "b", "old");
            // The second call replaces the first record instead of adding one, so Single below
            // finds exactly one.
            Access.AddAppSet("022", "info@x", "site.example", "intro one", "intro two", "name");

            var set = Access.Load_AppSet().Single();
            Assert.Equal(new[] { "022", "info@x", "site.example", "intro one", "intro two", "name" },
                new[] { set.phone, set.email, set.website, set.intro1, set.intro2, set.name });
        }
    }
}
