/*
 * Defines a small XML-serialized record holding a config version and an algo server path, plus a
 * static loader that reads it once from Config.AlgoAppDataFilePath the first time the loader is
 * used. A missing file leaves the defaults of version 1 and an empty path. A read or parse failure
 * goes to Config.AppExitOnError.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    public class AlgoAppData
    {
        public int ConfigVersion { get; set; }

        public string AlgoServerPath { get; set; }

        public AlgoAppData()
        {
            ConfigVersion = 1;
            AlgoServerPath = string.Empty;
        }
    }

    public static class AlgoAppDataLoader
    {
        private static AlgoAppData _instance;

        public static AlgoAppData Instance => _instance ?? new AlgoAppData();

        static AlgoAppDataLoader()
        {
            Load();
        }

        private static void Load()
        {
            try
            {
                var filePath = Config.AlgoAppDataFilePath;

                if (File.Exists(filePath))
                {
                    var serializer = new XmlSerializer(typeof(AlgoAppData));

                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                    {
                        _instance = (AlgoAppData)serializer.Deserialize(sr);
                    }
                }
            }
            catch (Exception ex)
            {
                Config.AppExitOnError(Config.AlgoAppDataFilePath, ex);
            }
            finally
            {
                // Runs after both a successful read and the error path, so a missing file and a
                // failed read both end with a default instance.
                if (_instance == null)
                    _instance = new AlgoAppData();
            }
        }
    }
}
