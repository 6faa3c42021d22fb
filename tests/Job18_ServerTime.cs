// Job 18: server time — TimeController reads the date and time from the page at its
// LINK_ON_TIME_SERVICE setting (here a page of the test's own on 127.0.0.1).
using System.Reflection;
using UnityEngine;
using Xunit;

public class Job18_ServerTime : World
{
    [Fact]
    public void Job18_ServerTime_DateReadFromPage()
    {
        // The page's layout: the date 71 and the time 121 characters after its third "UTC".
        string page = "<p>UTC</p><p>UTC</p>" + "UTC".PadRight(71, '.') + "12/13/26".PadRight(50, '.') + "10:20:30</p>";
        using (var server = new LocalPage(page))
        {
            TimeController.LINK_ON_TIME_SERVICE = server.Url;
            var field = typeof(TimeController).GetField("DATE_TIME", BindingFlags.NonPublic | BindingFlags.Static);
            field.SetValue(null, null);
            var go = Obj("Time"); Add<TimeController>(go); go.SetActive(true);
            Assert.True(Engine.RunUntil(() => field.GetValue(null) != null, 10));
            Assert.Equal("12/13/26_10:20:30", field.GetValue(null));
        }
        Assert.Empty(Debug.errors);
    }
}
