using System;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

public class AnalyticsTests
{
    private static string Names(string pack) => string.Join(",", Regex.Matches(pack, "\"(?:name|label)\":\"(\\w+)\"").Select(m => m.Groups[1].Value));

    [Fact]
    public void QueueSendsPacksAtTheThresholdDropsTheOldestWhileTheEndpointFailsAndFlushesAll()
    {
        using (PictureServer server = new PictureServer())
        {
            server.Files["/events"] = new byte[0];
            server.FailOnce.Add("/events");
            string url = HostProcess.ContainerValue("MicroAnalyticsURL");
            string res = HostProcess.CopyResources("container.json", url, url + server.Url + "events", "'60'", "'1000'",
                "Threshold':'10'", "Threshold':'3'", "Pack':'50'", "Pack':'2'", "Drop':'500'", "Drop':'4'");
            string log = HostProcess.Run(HostProcess.NewDataDir(), "frames 10;click ArtItem#0;click Back;wait 1;pause;wait 1", "--resources", res);

            Assert.Contains("[Analytics] Other_MicroAnalyticsEventsDropped value=3", log);
            Assert.Equal("Onboarding_Milestones,AppStarted,PlayerInfo_Retention", Names(server.Posts[0]));
            Assert.Equal(new[] { "Onboarding_Milestones,PictureOpened,PlayerPerformance_Picture,Closed", "Other_AppFocus,Minimized,PlayerInfo_SessionTime",
                "Other_MicroAnalyticsEventsDropped" }, server.Posts.Skip(1).Select(Names).OrderBy(n => n, StringComparer.Ordinal));

            server.Posts.Clear();
            res = HostProcess.CopyResources("container.json", url, url + server.Url + "events", "'MicroAnalyticsMaxEventsInPack':'50', ", "");
            HostProcess.Run(HostProcess.NewDataDir(), "frames 10;pause;wait 1", "--resources", res);
            Assert.Equal(new[] { "Onboarding_Milestones,AppStarted", "Other_AppFocus,Minimized", "PlayerInfo_Retention", "PlayerInfo_SessionTime" },
                server.Posts.Select(Names).OrderBy(n => n, StringComparer.Ordinal));
        }
    }
}

public class LifecycleEventTests : EngineTest
{
    [Fact]
    public void RetentionOnceADaySessionTimeOnceASessionFocusOnChangeAndEngagementOfTheDayBefore()
    {
        string log = Capture(() =>
        {
            StartScene();
            DeviceData.SessionStartedTime = DateTime.UtcNow.AddSeconds(-5.5);
            Player.Pause(true);
            Player.Pause(false);
            StartScene();
            DeviceData.InstallTime = DeviceData.InstallTime.AddDays(-1);
            StartScene();
            Player.Pause(true);
            Player.Pause(true);
            Player.Quit();
        });
        Assert.Equal(new[] { "PlayerInfo_Retention value=0", "Other_AppFocus label=Minimized", "PlayerInfo_SessionTime value=5", "Other_AppFocus label=Maximized",
            "PlayerInfo_Retention value=1", "PlayerInfo_Engagement day=0 secondsSpentInDay=5", "Other_AppFocus label=Minimized", "PlayerInfo_SessionTime value=0" },
            Regex.Matches(log, @"(PlayerInfo_(Retention|SessionTime|Engagement)|Other_AppFocus) .*").Select(m => m.Value));
    }

    [Fact]
    public void AClosedPictureIsReportedOnceAndNotCountedAgainAfterAResume()
    {
        string log = Capture(() =>
        {
            StartScene();
            Program.Execute("click ArtItem#0");
            Program.Frames(70);
            Program.Execute("click Back");
            Player.Pause(true);
            Player.Pause(false);
            Program.Frames(70);
            Player.Pause(true);
        });
        Assert.Single(Regex.Matches(log, "PlayerInfo_MiniSession pictureID=Art01 time=[1-9]"));
    }
}
