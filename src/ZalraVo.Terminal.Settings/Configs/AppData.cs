/*
 * Holds the app-level startup settings (config version, portable flag, user data path) and loads
 * them once from Config.AppDataFilePath with XmlSerializer. The loaded value is exposed through
 * the static Instance field.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    public class AppData
    {
        public string ConfigVersion { get; set; }

        public bool IsPortable { get; set; }

        public string UserDataPath { get; set; }

        /// <summary>
        /// XmlSerializer runs this constructor, so any element missing from the file keeps these
        /// values.
        /// </summary>
        public AppData()
        {
            ConfigVersion = "1.0";
            IsPortable = true;
            UserDataPath = string.Empty;
        }
    }

    public static class AppDataLoader
    {
        public static AppData Instance;

        /// <summary>
        /// Runs once, on first use of AppDataLoader, so Instance is filled before any code can read
        /// it.
        /// </summary>
        static AppDataLoader()
        {
            Load();
        }

        private static void Load()
        {
            try
            {
                var path = Config.AppDataFilePath;

                if (File.Exists(path))
                {
                    var serializer = new XmlSerializer(typeof(AppData));
                    using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        using (var reader = new StreamReader(fileStream, Encoding.UTF8))
                        {
                            Instance = (AppData)serializer.Deserialize(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A read or parse error is handed to Config.AppExitOnError. The finally block
                // still guarantees a non-null Instance, which defaults to a new AppData when the
                // file is missing.
                Config.AppExitOnError(Config.AppDataFilePath, ex);
            }
            finally
            {
                if (Instance == null)
                    Instance = new AppData();
            }
        }
    }
}
