using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Norbezo.Utils;
using RestSharp;
using Xunit;

namespace Tests
{
    public class RestRequestUtilsTests
    {
        public class Item
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public async Task ExecuteAndExecuteAsyncMapTheJsonBody()
        {
            var url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var served = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        var body = Encoding.UTF8.GetBytes("{\"Name\":\"report\",\"Count\":3}");
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                var item = RestRequestUtils.Execute<Item>(new RestClient(url), new RestRequest("item"));
                var asyncItem = await RestRequestUtils.ExecuteAsync<Item>(new RestClient(url), new RestRequest("item"));
                await served;

                Assert.Equal("report", item.Name);
                Assert.Equal(3, item.Count);
                Assert.Equal("report", asyncItem.Name);
                Assert.Equal(3, asyncItem.Count);
            }
        }

        [Fact]
        public async Task ATransportErrorBecomesApplicationException()
        {
            var url = "http://127.0.0.1:" + FreePort() + "/";

            var error = Assert.Throws<ApplicationException>(() => RestRequestUtils.Execute<Item>(new RestClient(url), new RestRequest("item")));
            var asyncError = await Assert.ThrowsAsync<ApplicationException>(() => RestRequestUtils.ExecuteAsync<Item>(new RestClient(url), new RestRequest("item")));

            Assert.IsType<WebException>(error.InnerException);
            Assert.IsType<WebException>(asyncError.InnerException);
        }
    }
}
