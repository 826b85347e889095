// Stand-in for the parts of the Java class library that 002_WelsavexPdfaValidator calls through IKVM
// (java.io, java.lang, java.util), written from 002's calls. The real library is not served here.
namespace java.io
{
    public class InputStream
    {
        protected System.IO.Stream stream;

        public void close()
        {
            stream.Dispose();
        }

        /// <summary>Everything left in the stream.</summary>
        internal byte[] readAllBytes()
        {
            System.IO.MemoryStream bytes = new System.IO.MemoryStream();
            stream.CopyTo(bytes);
            return bytes.ToArray();
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name)
        {
            stream = System.IO.File.OpenRead(name);
        }
    }
}

namespace java.lang
{
    public class Exception : System.Exception
    {
        public Exception(string message)
            : base(message)
        {
        }

        public string getMessage()
        {
            return Message;
        }
    }
}

namespace java.util
{
    public class List
    {
        private readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();

        internal void add(object item)
        {
            items.Add(item);
        }

        public object[] toArray()
        {
            return items.ToArray();
        }
    }
}
