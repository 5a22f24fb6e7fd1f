// Stand-in for the Dropbox service: a local folder, named by the environment variable
// CALORIEMGT_DROPBOX, stands for the account.
using System;
using System.IO;

namespace Dropbox
{
    public class DropboxClient
    {
        // Reads the file at that path of the account; a missing file throws as it does there.
        public Stream GetFile(string path)
        {
            return File.OpenRead(Path.Combine(Environment.GetEnvironmentVariable("CALORIEMGT_DROPBOX") ?? "", path.TrimStart('/')));
        }
    }
}
