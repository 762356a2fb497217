/*
 * Checks two Functions methods without touching files. ShamsiDate is compared with the .NET
 * PersianCalendar for the current time. Convert_html decodes %name% tokens, wraps the text in a
 * page styled by Params.style_web with a script that disables links, and marks the first row of
 * each table green.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using BrabeTra.Ext_Class;
using Xunit;

namespace BrabeTra.Tests
{
    public class FunctionsTests
    {
        [Fact]
        public void ShamsiDate_gives_todays_persian_date_with_two_digit_month_and_day()
        {
            var date = new Functions().ShamsiDate();

            // Month and day must be zero-padded, so the third month appears as 03.
            Assert.Matches(new Regex(@"^\d{4}/\d{2}/\d{2}$"), date);
            var p = new PersianCalendar();
            var parts = date.Split('/');
            Assert.Equal(p.GetYear(DateTime.Now), int.Parse(parts[0]));
            Assert.Equal(p.GetMonth(DateTime.Now), int.Parse(parts[1]));
            Assert.Equal(p.GetDayOfMonth(DateTime.Now), int.Parse(parts[2]));
        }

        [Fact]
        public void Convert_html_decodes_tokens_and_wraps_the_text_in_the_styled_page()
        {
            // Convert_html takes its style from this static setting, so it has to be set before
            // the call.
            Params.style_web = ".p_content{color:red}";

            // Each token becomes one character: less <, greater >, qotation ', dqotation ", sharp
            // #, right {, star *, left }. The size 21.3333px comes out as 105%.
            var html = new Functions().Convert_html("%less%b%greater%%qotation%%dqotation%%sharp%%right%%star%%left% 21.3333px%less%/b%greater%");

            Assert.Equal("<html><head><meta http-equiv='Content-Type' content='text/html;charset=UTF-8'><style>.p_content{color:red}</style></head>"
                + "<body><div class=\"p_content\"><b>'\"#{*} 105%</b></div>"
                + "<script> var links = document.getElementsByTagName('a'); for (var i = 0; i < links.length; i++) links[i].href='javascript: void(0)'</script></body></html>", html);
        }

        [Fact]
        public void Convert_html_marks_the_first_row_of_each_table_green_once()
        {
            var fun = new Functions();
            string text = "<table>\n<tbody>\n<tr><td>a</td></tr>\n<tr><td>b</td></tr></tbody></table>"
                + "<table class=\"t\">\n<thead>\n<tr><th>h</th></tr></thead></table>";

            string once = fun.Convert_html(text);
            // Converting the output again must not add another green mark, so the count stays at
            // two.
            string twice = fun.Convert_html(once);

            Assert.Equal(2, Regex.Matches(once, "<tr class=\"green\"").Count);
            Assert.Contains("<tbody>\n<tr class=\"green\"><td>a</td></tr>\n<tr><td>b</td>", once);
            Assert.Equal(2, Regex.Matches(twice, "<tr class=\"green\"").Count);
        }
    }
}
