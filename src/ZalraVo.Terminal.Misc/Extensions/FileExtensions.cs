/*
 * Builds file names that do not yet exist in a directory, adding a counter when needed. The report
 * variant tags the name with an account id or login first.
 */
using System.IO;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class FileExtensions
    {
        public static string GetUniqueFileName(string directory, string filename, string extension)
        {
            var fileNameTemp = filename + "." + extension;
            var filePath = Path.Combine(directory, fileNameTemp);
            var cnt = 1;
            // If "report.csv" exists, this tries "report(1).csv", then "report(2).csv", and so on.
            // Only the name is returned, not the combined path.
            while (File.Exists(filePath))
            {
                fileNameTemp = $"{filename}({cnt++}).{extension}";
                filePath = Path.Combine(directory, fileNameTemp);
            }

            return fileNameTemp;
        }

        public static string GetReportUniqueFileName(string prefix, string directory, string extension, AccountInfo accountInfo, LoginInfo loginInfo)
        {
            var partOfFileName = prefix;
            // A nonzero account id wins over the login. If there is neither, the prefix alone is
            // used.
            if (accountInfo.AccountId != 0)
                partOfFileName += "_" + accountInfo.AccountId;
            else if (!string.IsNullOrEmpty(loginInfo.Login))
                partOfFileName += "_" + loginInfo.Login;

            return GetUniqueFileName(directory, partOfFileName, extension);
        }
    }
}
