// Stand-in for ZennoPoster's project model: the profile with the members OKShared uses, and a plain
// project that a host (the example, the tests) creates as ZennoPoster would.
namespace ZennoLab.InterfacesLibrary.ProjectModel
{
    public interface IZennoPosterProjectModel
    {
        IProfile Profile { get; }
    }

    public interface IProfile
    {
        string UserAgent { get; }
        string SecretQuestionAnswer2 { get; set; }
    }

    public class Profile : IProfile
    {
        public string UserAgent { get; set; } = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
        public string SecretQuestionAnswer2 { get; set; }
    }

    public class ZennoPosterProject : IZennoPosterProjectModel
    {
        public IProfile Profile { get; } = new Profile();
    }
}
