// Stand-in for the UnityHTTP plugin's Request and Response: a real HTTP request, done synchronously,
// with the callback called before Send returns (response is null when no answer came).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityHTTP {
    public class Request {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) {
            Timeout = TimeSpan.FromSeconds(5)
        };

        public Response response;

        string method;
        string url;
        string body;

        public Request(string method, string url, string body = null) {
            this.method = method;
            this.url = url;
            this.body = body;
        }

        public void Send(Action<Request> callback) {
            response = null;
            try {
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url)) {
                    if (body != null) {
                        message.Content = new StringContent(body, Encoding.UTF8, "application/json");
                    }
                    using (HttpResponseMessage answer = client.Send(message))
                    using (StreamReader reader = new StreamReader(answer.Content.ReadAsStream(), Encoding.UTF8)) {
                        response = new Response((int)answer.StatusCode, reader.ReadToEnd());
                    }
                }
            } catch (Exception) {
                // No answer (refused, timed out, bad address): response stays null.
                response = null;
            }
            if (callback != null) {
                callback(this);
            }
        }
    }

    public class Response {
        public int status;

        public string Text { get; private set; }

        public Response(int status, string text) {
            this.status = status;
            Text = text;
        }
    }
}
