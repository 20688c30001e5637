/*
 * Wraps a REST API reached at ApiUrl, signing each call with the app keys and access token. Public
 * helpers build method-specific parameters and pass them to RawGetRequestOK, which adds the base
 * fields, signs the request, builds the query URL and sends it through GetRequest. GetRequest
 * throws on HTTP failure or when the JSON has error_code. Photo upload chains three steps per
 * file: fetch an upload URL, POST the file, then commit the returned id and token. Every request
 * builds a fresh HttpClient from the instance proxy and the profile user agent.
 */
#pragma warning disable 

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using ezUtils;
using ZennoLab.CommandCenter;
using ZennoLab.InterfacesLibrary.ProjectModel;
using MyLog;
using Newtonsoft.Json.Linq;
using OKShared.Exeptions;

namespace OKShared
{
    public class ODApi
    {
		internal Instance ZPInstance;
		internal IZennoPosterProjectModel ZPProject;
        public string AppPubKey { get; set; }
        public string AppSecretKey { get; set; }
        public string AccessToken { get; set; }
        public string ApiUrl { get; set; } = "https://api.ok.ru/fb.do";
        internal object lockPhotoUpload = new object();
        /// <summary>
        /// Each read of this property calls the factory again, so callers wrap it in using and
        /// dispose their own client.
        /// </summary>
        internal HttpClient HttpClient { get { return CommonUtils.HttpClientFactory(ZPInstance.GetProxy(), ZPProject.Profile.UserAgent); } }

        public ODApi (Instance instance, IZennoPosterProjectModel project, string appPubKey, string appSecretKey, string accessToken){
    		    ZPInstance = instance;
    		    ZPProject = project;
            AppPubKey = appPubKey;
            AppSecretKey = appSecretKey;
            AccessToken = accessToken;
        }

        public void VisitPage(string uid){
            List <string> fields = Enum.GetNames (typeof (Enums.UserInfo)).ToList();
            // Random.Next excludes the upper bound, so the index always falls inside the list; an
            // enum with no names would make fields[0] throw.
            int randFieldIndex = new Random().Next(0, fields.Count());
			RawGetRequestOK("users.getInfoBy", new Dictionary<string, string> {{"uid", uid}, {"fields", fields[randFieldIndex]}, {"register_as_guest", "true"}});
        }

        public string GetUserInfo (Enums.UserInfo value, string id){
            // users.getInfo answers with an array, so First takes the entry for the single uid,
            // and the field is read under the lowercased enum name.
            return RawGetRequestOK ("users.getInfo", new Dictionary<string, string> { {"uids", id}, { "fields", value.ToString() }}).First[value.ToString().ToLower()];
        }

        public string GetSelfInfo (Enums.CurrentUserInfo value) {
            return RawGetRequestOK ("users.getCurrentUser", new Dictionary<string, string> { {"fields", value.ToString() }})[value.ToString().ToLower()];
        }
        
        public string GetFriends () {
            var result = RawGetRequestOK ("friends.get");
            // Returns how many items the response holds, as text, not the friend ids themselves.
            return result.Count.ToString();
        }

        public List <dynamic> GetSelfGuests (Enums.GuestVisitDate visitVariant) {
            dynamic result = RawGetRequestOK ("users.getGuests", new Dictionary<string, string> { {"count", "30" }});
            DateTime today = DateTime.UtcNow.Date;
            DateTime yesterday = today.AddDays(-1);
            // Windows start at UTC midnight: a visit after today's midnight counts as today; one
            // in the prior 24 hours counts as yesterday; one up to 30 days back counts as month.
            // Older visits are dropped.
            DateTime month = today.AddDays(-30);

            List <dynamic> todayGuests = new List <dynamic> ();
            List <dynamic> yesterdayGuests = new List <dynamic> ();
            List <dynamic> monthGuests = new List <dynamic> ();
            
            foreach (var guest in result.guests)
            {
                // The date must match this exact pattern, or ParseExact throws and no list is
                // returned.
                DateTime visitDate = DateTime.ParseExact((string)guest.date, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                if (visitDate >= today) {
				    todayGuests.Add(guest);
				} else if (visitDate >= yesterday) {
                    yesterdayGuests.Add(guest);
                } else if (visitDate >= month) {
                    monthGuests.Add(guest);
                }
            }
            switch (visitVariant) {
                case Enums.GuestVisitDate.Today:
                    return todayGuests;
                case Enums.GuestVisitDate.Yesterday:
                    return yesterdayGuests;
                case Enums.GuestVisitDate.Month:
                    return monthGuests;
            }
            // Reached only for an enum value that no case handles.
            throw new Exception();
        }

        public List <string> GetSelfAlbums() {
			List <string> ids = new List <string> ();
			dynamic result = RawGetRequestOK ("photos.getAlbums").albums;
			foreach (var album in result) {
				ids.Add(album.aid.ToString());
			}
			return ids;
        }

        public List <string> GetSelfPhotos() {
			List <string> ids = new List <string> ();
			// Asks for at most 100 photos, so this returns no more ids than that.
			dynamic result = RawGetRequestOK ("photos.getUserPhotos", new Dictionary<string, string> {{ "count", "100" }}).photos;
			foreach (var photo in result) {
				ids.Add(photo.fid.ToString());
			}
			return ids;
        }

        public void DeleteAllPhotos () {
            // Photos are deleted first, then every album the account still lists.
            List<string> ids = GetSelfPhotos();
            DeleteSelfPhotos(ids);
            List<string> albums = GetSelfAlbums();
            DeleteAlbums(albums);
        }

        public void DeleteSelfPhotos(List<string> photosIds){
            foreach (var photoId in photosIds) 
				RawGetRequestOK ("photos.deletePhoto", new Dictionary<string, string> { {"photo_id", photoId }});
        }
        /// <summary>
        /// Если альбом удален в профиле, функция не скажет, что он удален. Просто потому что это продумано Одноклассниками, и метод возвращает true, когда альбома никогда не существовало
        /// </summary>
        public void DeleteAlbums(List<string> albumsIds){
            foreach (var albumId in albumsIds) 
				RawGetRequestOK ("photos.deleteAlbum", new Dictionary<string, string> { {"aid", albumId }});
        }

		/// <summary>
		/// Returns one entry per committed upload; a failed path is logged and skipped, so the
		/// result can be shorter than paths and positions need not match.
		/// </summary>
		public List<(string token, string photoId)> UploadPhotos (List<string> paths) {
        	StringBuilder exMessage = new StringBuilder ();
        	var result = new List<(string token, string photoId)>();
			foreach (var path in paths) {
				try {
					// A separate upload URL is fetched for each file, since the request asks for a
					// single slot.
					var url = GetUploadPhotosURL();
					var data = UploadPhoto(url, path);
					// The upload alone is not final; the commit call with the returned id and
					// token completes it.
					PhotoCommit(data.photoId, data.token);
					result.Add((data.token, data.photoId));
				} catch (Exception e) {
					MyLog.MyLog.Send(ZPProject, MyLog.LogLevel.Warning, "", $"Не смогли загрузить фото.\r\nex - {e.Message}\r\ninner - {e.InnerException?.Message}", true, false);
				}
			}
			return result;
        }


        /// <summary>
        /// Any extraParams key equal to a base key such as method or access_token makes
        /// Dictionary.Add throw ArgumentException before any request is sent.
        /// </summary>
        public dynamic RawGetRequestOK(string method, Dictionary<string, string> extraParams = null){
              // Формируем базовый запрос
			var parameters = new Dictionary<string, string>
				{
					{ "application_key", AppPubKey },
					{ "format", "json" },
					{ "method", method },
					{ "access_token", AccessToken }
				};

			// Добавляем дополнительные параметры, если они предоставлены
			if (extraParams != null) {
				foreach (var param in extraParams) {
					parameters.Add(param.Key, param.Value);
				}
			}

			// Генерируем подпись
			var sig = GenerateSignature(parameters);
			// The signature is computed before sig is added, so it covers every other parameter,
			// including access_token.
			parameters.Add("sig", sig);

			// Формируем URL запроса
			var url = CreateRequestUrl(ApiUrl, parameters);

            // Отправляем GET запрос и возвращаем результат
			return GetRequest(url);
        }

		private string GetUploadPhotosURL() {
			// Reads upload_url from the response and returns it as a string.
			return RawGetRequestOK ("photosV2.getUploadUrl", new Dictionary<string, string>{{"count", "1"}}).upload_url.ToString();
		}

		private (string photoId, string token) UploadPhoto (string uploadUrl, string photoPath) {
			// Отправляем POST-запрос с картинкой по полученному URL
			using (var httpClient = HttpClient){
				var content = new MultipartFormDataContent();
				ByteArrayContent imageContent = null;
				// File.ReadAllBytes блокировал закачку фоток, иногда они закачивались не в тот альбом
				lock (lockPhotoUpload) {
					// lockPhotoUpload belongs to this instance, so only reads made through the
					// same ODApi are serialized.
					imageContent = new ByteArrayContent(File.ReadAllBytes(photoPath));
				}
				imageContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
				content.Add(imageContent, "file", Path.GetFileName(photoPath));

				var response = httpClient.PostAsync(uploadUrl, content).Result;
				response.EnsureSuccessStatusCode();
				var responseContent = response.Content.ReadAsStringAsync().Result;
				
				// Удаляем шум и приводим к первому уровню
				var res = JsonConvert.DeserializeObject<dynamic>(responseContent).photos;

				// Парсинг JSON-ответа
				var jsonObject = (JObject)res;
				// The photos object is keyed by photo id; the first property gives the id as its
				// name and the token inside its value.
				var photoData = jsonObject.Properties().First();
				var photoId = photoData.Name;
				var token = photoData.Value["token"].ToString();

				return (photoId, token);
			}
		}

		private void PhotoCommit(string id, string token){
			var parameters = new Dictionary<string, string> {
						{"photo_id", id},
						{"token", token},
					};
			RawGetRequestOK ("photosV2.commit", parameters);
		}


		private string GenerateSignature(Dictionary<string, string> parameters)
		{
			// Создаем строку для хэширования
			string secretKeyHash = GenerateMD5Hash(AccessToken + AppSecretKey);
			// Pairs are sorted by key and joined with no separator, e.g. {method=x, format=json}
			// gives "format=jsonmethod=x"; values are used unescaped here, unlike in the URL.
			var paramString = string.Join("", parameters.OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}"));
			// The secret part is the MD5 of access token plus secret key, appended after the
			// sorted pairs and hashed again.
			string rawString = paramString + secretKeyHash;

			// Генерируем MD5 хэш
			return GenerateMD5Hash(rawString);
		}

		internal static string GenerateMD5Hash(string input)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] inputBytes = Encoding.UTF8.GetBytes(input);
				byte[] hashBytes = md5.ComputeHash(inputBytes);
				// BitConverter yields "AB-0C" style text, so removing dashes and lowercasing turns
				// bytes 0xAB 0x0C into "ab0c".
				return BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
			}
		}

		private string CreateRequestUrl(string apiUrl, Dictionary<string, string> parameters)
		{
			// Формируем URL с параметрами
			string queryString = string.Join("&", parameters.Select(p => $"{p.Key}={Uri.EscapeDataString(p.Value)}"));
			return $"{apiUrl}?{queryString}";
		}

		private dynamic GetRequest(string url)
		{
            using (var httpClient = HttpClient){
                // Отправляем GET запрос
                HttpResponseMessage response = httpClient.GetAsync(url).Result;
                
                // A non-success HTTP status throws here before the body is read.
                response.EnsureSuccessStatusCode();

                // Читаем содержимое ответа
				dynamic res = JsonConvert.DeserializeObject(
                    response.Content.ReadAsStringAsync().Result
                    );
				
				// Plain true/false and array results have no error_code to check, so they are
				// returned before that lookup.
				if (res is bool) {
                    // Если удалили фото, вернется false
					return res;
				} else if (res is JArray) {
                    // Если просят сохранить аватар, вернется массив с путями аватарок
					return res;
				} else if (res.error_code != null) {
					// An error reply arrives with a success status, so it is found only through
					// error_code and turned into an exception carrying the raw JSON.
					throw new OKSharedApiException (res.ToString());
				}
    			return res;
            }
		}
    }
}
