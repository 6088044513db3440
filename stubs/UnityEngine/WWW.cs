// Stand-in for Unity's WWW download: there is no network here, so a request is done at once with an error.
using System;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
        }

        public bool isDone => true;

        public string error => "no network";

        public Texture2D texture => null;

        public void Dispose()
        {
        }
    }
}
