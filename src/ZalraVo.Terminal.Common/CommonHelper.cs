using System.IO;

namespace ZalraVo.Terminal.Common
{
    public static class CommonHelper
    {
        /// <summary>
        /// The path of fileName in directory, made free: if "a.algo" exists there, "a(1).algo", then
        /// "a(2).algo", and so on. Without a file name the directory itself is returned.
        /// </summary>
        public static string GenerateUniqueFilePath(string directory, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return directory;

            var name = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            var filePath = Path.Combine(directory, fileName);
            var cnt = 1;
            while (File.Exists(filePath))
                filePath = Path.Combine(directory, $"{name}({cnt++}){extension}");

            return filePath;
        }
    }
}
