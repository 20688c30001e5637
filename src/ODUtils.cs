/*
 * Keeps six named string values in a JSON object stored as text in the project profile's
 * SecretQuestionAnswer2 field. Every read and write parses that field afresh, so the profile
 * string is the only state the two methods share, and a write is visible to the next read at once.
 */
using System;
using ZennoLab.InterfacesLibrary.ProjectModel;

namespace OKShared
{
    public static class ODUtils
    {
        /// <summary>
        /// Each member name matches the JSON property name that the methods below read or write.
        /// </summary>
        public enum SecretKeys
        {
            AppId,
            AppPublicKey,
            AppSecretKey,
            AccessToken,
            Link1,
            Link2
        }
        public static string GetValueFromSecretJson(SecretKeys key, IZennoPosterProjectModel project)
        {
            dynamic jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject(project.Profile.SecretQuestionAnswer2);
            switch (key)
            {
                case SecretKeys.AccessToken:
                    return jsonObj.AccessToken;
                case SecretKeys.AppId:
                    return jsonObj.AppId;
                case SecretKeys.AppPublicKey:
                    return jsonObj.AppPublicKey;
                case SecretKeys.AppSecretKey:
                    return jsonObj.AppSecretKey;
                case SecretKeys.Link1: 
                    return jsonObj.Link1;
                case SecretKeys.Link2: 
                    return jsonObj.Link2;
            }
            // Reached only when key holds a value outside the six named members, such as
            // (SecretKeys)6.
            throw new Exception("Секретное значение не найдено.");
        }

        /// <summary>
        /// A key outside the six named members leaves the object unchanged, but the field is still
        /// rewritten.
        /// </summary>
        public static void SetValueToSecretJson(SecretKeys key, string value, IZennoPosterProjectModel project)
        {
            dynamic jsonObj = Newtonsoft.Json.JsonConvert.DeserializeObject(project.Profile.SecretQuestionAnswer2);
            switch (key)
            {
                case SecretKeys.AccessToken:
                    jsonObj.AccessToken = value;
                    break;
                case SecretKeys.AppId:
                    jsonObj.AppId = value;
                    break;
                case SecretKeys.AppPublicKey:
                    jsonObj.AppPublicKey = value;
                    break;
                case SecretKeys.AppSecretKey:
                    jsonObj.AppSecretKey = value;
                    break;
                case SecretKeys.Link1:
                    jsonObj.Link1 = value;
                    break;
                case SecretKeys.Link2:
                    jsonObj.Link2 = value;
                    break;
            }
            // The whole object is serialized back with indentation, replacing the field's previous
            // text and formatting.
            project.Profile.SecretQuestionAnswer2 = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObj, Newtonsoft.Json.Formatting.Indented);
        }
    }
}
