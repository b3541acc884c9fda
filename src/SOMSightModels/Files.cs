/*
 * Defines two file descriptors: an upload given by name and open stream, and a download given by
 * path, file name and content type.
 */
using System.IO;

namespace SOMSightModels.Files
{
    public class FileDTO
    {
        public string FileName { get; set; }
        public Stream InputStream { get; set; }
    }
}

namespace SOMSightModels.SAMLive
{
    public class DownloadFileDTO
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
    }
}
