// Stand-in for the UnityHTTP plugin's Request and Response: a real HTTP request, done synchronously
// in Send; the callback is called on a later frame, on the main thread, as the plugin answers
// (response is null when no answer came).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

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
                        response = new Response(reader.ReadToEnd());
                    }
                }
            } catch (Exception) {
                // No answer (refused, timed out, bad address): response stays null.
            }
            if (callback != null) {
                Callbacks.Later(() => callback(this));
            }
        }
    }

    // Calls the answered requests' callbacks from a coroutine, a frame after Send.
    class Callbacks : MonoBehaviour {
        static Callbacks instance;

        public static void Later(Action call) {
            if (instance == null) {
                GameObject go = new GameObject("UnityHTTP");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Callbacks>();
            }
            instance.StartCoroutine(Call(call));
        }

        static IEnumerator Call(Action call) {
            yield return null;
            call();
        }
    }

    public class Response {
        public string Text { get; private set; }

        public Response(string text) {
            Text = text;
        }
    }
}
