// Stand-in for Mono.Android's Java.IO.File: a path.
using System;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string path;

        public File(string pathname)
        {
            if (pathname == null)
                throw new ArgumentNullException(nameof(pathname));
            path = pathname;
        }

        /// <summary>
        /// GetFullPath also collapses . and .. segments, which Java's getAbsolutePath keeps.
        /// </summary>
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(path); } }
        public override string ToString() { return path; }
    }
}
