// Stand-in for the publisher's content host (the server the popularity data's adsContent addresses name): serves the files of a folder over http on localhost.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace OBTAVEL
{
    /// <summary>
    /// Answers GET http://127.0.0.1:port/NAME with the bytes of the file NAME in the folder, or 404
    /// when there is none. Runs until disposed.
    /// </summary>
    public sealed class ContentHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;

        public ContentHost(string folder, int port)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Disposed.
                    return;
                }
                string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.LocalPath));
                using (HttpListenerResponse response = context.Response)
                {
                    if (context.Request.HttpMethod == "GET" && File.Exists(path))
                    {
                        byte[] bytes = File.ReadAllBytes(path);
                        response.ContentLength64 = bytes.Length;
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        response.StatusCode = 404;
                    }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
