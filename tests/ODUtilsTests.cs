/*
 * Checks that ODUtils reads and writes single keys in the JSON held in a project's
 * SecretQuestionAnswer2, using a fresh project for each test.
 */
using OKShared;
using Xunit;
using ZennoLab.InterfacesLibrary.ProjectModel;

namespace OKShared.Tests
{
    public class ODUtilsTests
    {
        private static ZennoPosterProject Project(string json)
        {
            var project = new ZennoPosterProject();
            project.Profile.SecretQuestionAnswer2 = json;
            return project;
        }

        [Fact]
        public void GetValueFromSecretJson_ReadsPresentKey_AndNullForMissing()
        {
            // JSON property names match the SecretKeys member names, such as AccessToken.
            var project = Project("{\"AppId\":\"1\",\"AccessToken\":\"tok\"}");
            Assert.Equal("tok", ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AccessToken, project));
            // A key absent from the JSON reads as null, not as an exception.
            Assert.Null(ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.Link2, project));
        }

        [Fact]
        public void SetValueToSecretJson_ChangesOneField_KeepsOthers_AddsMissing()
        {
            var project = Project("{\"AppId\":\"1\",\"AccessToken\":\"tok\"}");
            ODUtils.SetValueToSecretJson(ODUtils.SecretKeys.AccessToken, "new", project);
            // Link1 is not in the JSON yet, so the setter must add it. The reads that follow show
            // that each change is stored back in SecretQuestionAnswer2, and that AppId is left
            // untouched.
            ODUtils.SetValueToSecretJson(ODUtils.SecretKeys.Link1, "link", project);
            Assert.Equal("new", ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AccessToken, project));
            Assert.Equal("1", ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.AppId, project));
            Assert.Equal("link", ODUtils.GetValueFromSecretJson(ODUtils.SecretKeys.Link1, project));
        }
    }
}
