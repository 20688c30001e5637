using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OKShared;
using OKShared.Exeptions;
using ZennoLab.CommandCenter;
using ZennoLab.InterfacesLibrary.ProjectModel;

namespace Example
{
    /// <summary>
    /// Does ZennoPoster's part: creates the instance and the project, puts the profile's JSON in
    /// SecretQuestionAnswer2, builds ODApi from its keys and runs one job.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Written to standard error when fewer than two arguments are given. It is also returned
        /// by Run for an unknown job name, and then printed to standard output with exit code 0.
        /// </summary>
        private const string Usage = @"Usage: dotnet run --project example -- PROFILE JOB ARGS...
  visit UID | user-info FIELD UID | self-info FIELD | friends | guests Today|Yesterday|Month
  albums | photos | delete-photos ID... | delete-albums ID... | delete-all | upload PATH...
  raw METHOD [KEY=VALUE...] | secret KEY | set-secret KEY VALUE";

        public static int Main(string[] args)
        {
            // Only the profile path and the job name are checked here. A job missing its own
            // arguments fails when Run indexes the list, and that exception is not caught.
            if (args.Length < 2)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            var project = new ZennoPosterProject();
            // The profile file is read outside the try block. A missing file therefore ends the
            // process with an unhandled exception, not exit code 1.
            project.Profile.SecretQuestionAnswer2 = File.ReadAllText(args[0]);
            // The three values come from the JSON just stored. The ODUtils tests show that a key
            // absent from that JSON reads as null, so null would be passed to ODApi.
            var api = new ODApi(new Instance(), project,
                ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AppPublicKey, project),
                ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AppSecretKey, project),
                ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AccessToken, project));
            api.ApiUrl = Environment.GetEnvironmentVariable("OK_API_URL") ?? "http://127.0.0.1:5080/fb.do";
            try
            {
                object result = Run(api, project, args[1], args.Skip(2).ToList());
                // Strings and JTokens are enumerable too (chars, child tokens), so they are
                // excluded to be printed whole. Lists of ids and the upload projection are printed
                // one item per line, and JToken items are printed compactly.
                if (result is IEnumerable items && !(result is string) && !(result is JToken))
                    foreach (var item in items)
                        Console.WriteLine(item is JToken token ? token.ToString(Formatting.None) : item);
                else
                    Console.WriteLine(result);
                return 0;
            }
            catch (OKSharedApiException e)
            {
                // API errors go to standard output. Other exceptions, such as a bad enum name or a
                // missing job argument, are not caught.
                Console.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// a holds only the job's own arguments, without the profile path and the job name.
        /// </summary>
        private static object Run(ODApi api, IZennoPosterProjectModel project, string job, List<string> a)
        {
            switch (job)
            {
                case "visit":
                    api.VisitPage(a[0]);
                    return "visited " + a[0];
                case "user-info":
                    // Enum.Parse ignores case, so "first_name" matches FIRST_NAME. An unknown name
                    // throws ArgumentException.
                    return api.GetUserInfo(Enum.Parse<Enums.UserInfo>(a[0], true), a[1]);
                case "self-info":
                    return api.GetSelfInfo(Enum.Parse<Enums.CurrentUserInfo>(a[0], true));
                case "friends":
                    return api.GetFriends();
                case "guests":
                    return api.GetSelfGuests(Enum.Parse<Enums.GuestVisitDate>(a[0], true));
                case "albums":
                    return api.GetSelfAlbums();
                case "photos":
                    return api.GetSelfPhotos();
                case "delete-photos":
                    api.DeleteSelfPhotos(a);
                    return "deleted";
                case "delete-albums":
                    api.DeleteAlbums(a);
                    return "deleted";
                case "delete-all":
                    api.DeleteAllPhotos();
                    return "deleted";
                case "upload":
                    // UploadPhotos runs at this point. Only the string formatting is deferred
                    // until Main enumerates the result.
                    return api.UploadPhotos(a).Select(p => $"photoId={p.photoId} token={p.token}");
                case "raw":
                    // Each argument is split at its first '=' only, so "q=a=b" gives key q and
                    // value "a=b". An argument without '=' makes p[1] throw, and a repeated key
                    // makes ToDictionary throw.
                    return api.RawGetRequestOK(a[0], a.Skip(1).Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]));
                case "secret":
                    return ODUtils.GetValueFromSecretJson(Enum.Parse<ODUtils.SecretKeys>(a[0], true), project);
                case "set-secret":
                    ODUtils.SetValueToSecretJson(Enum.Parse<ODUtils.SecretKeys>(a[0], true), a[1], project);
                    // Prints the whole updated JSON. The profile file on disk is left unchanged.
                    return project.Profile.SecretQuestionAnswer2;
            }
            return Usage;
        }
    }
}
