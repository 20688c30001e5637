/*
 * Runs ODApi against the in-process OkApiServer and asserts outcomes that depend on the contents
 * of data.json. The server is handed this class's data object itself, which its constructor stores
 * without copying. A test can therefore shape that object before a call, and see the server's
 * changes in it afterwards. Api builds a client for a chosen user. Dispose stops the server when
 * one was started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using OkApi;
using OKShared.Exeptions;
using Xunit;
using ZennoLab.CommandCenter;
using ZennoLab.InterfacesLibrary.ProjectModel;

namespace OKShared.Tests
{
    /// <summary>
    /// Each test gets its own copy of the stand-in's data and its own server, started in-process on
    /// a free port at the first Api call.
    /// </summary>
    public class ODApiTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test parses the file again and starts
        /// from the same contents.
        /// </summary>
        private readonly JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        private WebApplication server;

        private ODApi Api(int user = 0, string secretKey = null)
        {
            server = server ?? new OkApiServer(data).Start("http://127.0.0.1:0");
            var api = new ODApi(new Instance(), new ZennoPosterProject(), (string)data["apps"][0]["application_key"],
                secretKey ?? (string)data["apps"][0]["secret_key"], (string)data["users"][user]["access_token"]);
            // The first URL carries the port actually bound for port 0. It has no trailing slash,
            // hence "/fb.do".
            api.ApiUrl = server.Urls.First() + "/fb.do";
            return api;
        }

        private string Uid(int user)
        {
            return (string)data["users"][user]["fields"]["uid"];
        }

        public void Dispose()
        {
            server?.StopAsync().Wait();
        }

        [Fact]
        public void VisitPage_ShowsInVisitedUsersGuestsToday()
        {
            data["users"][1]["guests"] = new JArray();
            Api(0).VisitPage(Uid(1));
            dynamic guest = Assert.Single(Api(1).GetSelfGuests(Enums.GuestVisitDate.Today));
            Assert.Equal(Uid(0), (string)guest.userId);
        }

        [Fact]
        public void GetUserInfo_ReadsAnotherUsersField_NullWhenLacking()
        {
            Assert.Equal("Maria", Api().GetUserInfo(Enums.UserInfo.FIRST_NAME, Uid(1)));
            Assert.Null(Api().GetUserInfo(Enums.UserInfo.AGE, Uid(1)));
        }

        [Fact]
        public void GetSelfInfo_ReadsCallersField()
        {
            Assert.Equal("Petrov", Api().GetSelfInfo(Enums.CurrentUserInfo.LAST_NAME));
        }

        [Fact]
        public void GetFriends_CountsFriends()
        {
            // The friend count comes back as a string: user 0 has two friends in data.json.
            Assert.Equal("2", Api().GetFriends());
        }

        [Fact]
        public void GetSelfGuests_SortsVisitsByDay()
        {
            var now = DateTime.UtcNow;
            // now falls in Today, and midnight minus 12 hours is noon yesterday. Ten days ago
            // counts only for Month, and 31 days ago lies outside all three periods. Assert.Single
            // therefore also checks that Month does not include today's or yesterday's visit.
            var dates = new[] { now, now.Date.AddHours(-12), now.AddDays(-10), now.AddDays(-31) };
            data["users"][0]["guests"] = new JArray(dates.Select((d, i) => new JObject { ["userId"] = i.ToString(), ["date"] = d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) }));
            var api = Api();
            Assert.Equal("0", (string)Assert.Single(api.GetSelfGuests(Enums.GuestVisitDate.Today)).userId);
            Assert.Equal("1", (string)Assert.Single(api.GetSelfGuests(Enums.GuestVisitDate.Yesterday)).userId);
            Assert.Equal("2", (string)Assert.Single(api.GetSelfGuests(Enums.GuestVisitDate.Month)).userId);
        }

        [Fact]
        public void RawGetRequestOK_WrongSecretThrows_RepeatedBaseKeyThrows()
        {
            Assert.Throws<OKSharedApiException>(() => Api(secretKey: "wrong").RawGetRequestOK("friends.get"));
            // A parameter named like one the call sets itself (method) is expected to raise
            // ArgumentException, not to override it.
            Assert.Throws<ArgumentException>(() => Api().RawGetRequestOK("friends.get", new Dictionary<string, string> { { "method", "users.getInfo" } }));
        }

        [Fact]
        public void GetSelfAlbumsAndPhotos_ListDataIds()
        {
            Assert.Equal(new[] { "900001", "900002" }, Api().GetSelfAlbums());
            Assert.Equal(new[] { "700001", "700002", "700003" }, Api().GetSelfPhotos());
        }

        [Fact]
        public void UploadPhotos_CommitsEachFile_SkipsMissingPath()
        {
            // Two temporary files get minimal JPEG bytes (start and end markers). The third path
            // is never created.
            var paths = new List<string> { Path.GetTempFileName(), Path.GetTempFileName(), Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg") };
            File.WriteAllBytes(paths[0], new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.WriteAllBytes(paths[1], new byte[] { 0xFF, 0xD8, 0x00, 0xFF, 0xD9 });
            var api = Api();
            var uploaded = api.UploadPhotos(paths);
            // The missing path yields no entry and no exception, so only two results come back.
            Assert.Equal(2, uploaded.Count);
            foreach (var (token, photoId) in uploaded)
            {
                Assert.Contains(photoId, api.GetSelfPhotos());
                Assert.NotEqual(photoId, token);
            }
            // File.Delete does not throw for the path that was never created.
            paths.ForEach(File.Delete);
        }

        [Fact]
        public void DeleteAllPhotos_LeavesNoPhotosAndNoAlbums()
        {
            var api = Api();
            // Deleting all photos is expected to remove the albums as well.
            api.DeleteAllPhotos();
            Assert.Empty(api.GetSelfPhotos());
            Assert.Empty(api.GetSelfAlbums());
        }

        [Fact]
        public void DeleteSelfPhotos_OtherUsersPhotoThrows()
        {
            Assert.Throws<OKSharedApiException>(() => Api().DeleteSelfPhotos(new List<string> { "700004" }));
        }
    }
}
