// Stand-in for ZennoPoster's browser instance (ZennoLab.CommandCenter.Instance): holds only the proxy.
namespace ZennoLab.CommandCenter
{
    public class Instance
    {
        private readonly string proxy;

        public Instance(string proxy = "")
        {
            this.proxy = proxy;
        }

        /// <summary>
        /// The proxy the instance was created with; empty when there is none.
        /// </summary>
        public string GetProxy()
        {
            return proxy;
        }
    }
}
