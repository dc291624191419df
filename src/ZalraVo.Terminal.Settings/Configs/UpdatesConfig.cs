/*
 * Holds the update settings as DataContract fields and derives values from them when they are
 * read. CheckingPeriodTime turns the CheckingPeriod choice into a TimeSpan, and the minute count
 * is clamped on every read. LoadDefaults supplies an update folder under the user's application
 * data when the stored one is missing or does not contain the expected relative path.
 */
using System;
using System.Runtime.Serialization;
using System.IO;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class UpdatesConfig : BaseConfig
    {
        public static readonly string ApplicationType = "Terminal";
        public static readonly string AutoUpdatePortAndPath = ":5005/ZalraVo/UpdateService";
        public static readonly int UpdatePeriod = 60 * 10 * 1000;
        /// <summary>
        /// IsUpdateFolderValid judges a folder by whether it contains this text, so the text must
        /// stay in step with the path that GenerateUpdateFolder builds.
        /// </summary>
        public static readonly string UpdateFolderRelativePath = @"ZalraVo\Terminal\Update";

        [DataMember(Name = "IsAutoUpdate")]
        private bool _isAutoUpdate;
        [DataMember(Name = "IsNotifyButChooseWhenUpdate")]
        private bool _isNotifyButChooseWhenUpdate;
        /// <summary>
        /// CheckingPeriod, the user's choice in the settings dialog, sets the time between update
        /// checks; CheckingPeriodInMinutes is stored beside it and sets nothing.
        /// </summary>
        [DataMember(Name = "CheckingPeriod")]
        private UpdatesCheckingPeriod _checkingPeriod;
        [DataMember(Name = "UpdateFolder")]
        private string _updateFolder;
        [DataMember(Name = "CheckingPeriodInMinutes")]
        private int? _checkingPeriodInMinutes;

        public bool IsAutoUpdate
        {
            get { return _isAutoUpdate; }
            set { _isAutoUpdate = value; }
        }

        public bool IsNotifyButChooseWhenUpdate
        {
            get { return _isNotifyButChooseWhenUpdate; }
            set { _isNotifyButChooseWhenUpdate = value; }
        }

        public UpdatesCheckingPeriod CheckingPeriod
        {
            get { return _checkingPeriod; }
            set { _checkingPeriod = value; }
        }

        public int CheckingPeriodInMinutes
        {
            get
            {
                CorrectCheckingPeriodInMinutes();
                return _checkingPeriodInMinutes.Value;
            }
            set
            {
                _checkingPeriodInMinutes = value;
            }
        }

        /// <summary>
        /// A missing value, or one below 10 or above 60, becomes 60: 5 reads as 60 and 30 stays 30.
        /// The getter writes the correction back, and the setter accepts any value until the next
        /// read.
        /// </summary>
        private void CorrectCheckingPeriodInMinutes()
        {
            if (!_checkingPeriodInMinutes.HasValue || _checkingPeriodInMinutes < 10 || _checkingPeriodInMinutes > 60)
                _checkingPeriodInMinutes = 60;
        }

        public TimeSpan CheckingPeriodTime
        {
            get
            {
                // EveryHour, and any value outside the enum, falls to the default branch and gives
                // one hour.
                switch (CheckingPeriod)
                {
                    case UpdatesCheckingPeriod.Every10Min:
                        return TimeSpan.FromMinutes(10);
                    case UpdatesCheckingPeriod.EveryDay:
                        return TimeSpan.FromDays(1);
                    default:
                        return TimeSpan.FromHours(1);
                }
            }
        }

        /// <summary>
        /// There is no setter, so the value comes from stored data or from LoadDefaults.
        /// </summary>
        public string UpdateFolder { get { return _updateFolder; } }

        public UpdatesConfig()
        {
            _isAutoUpdate = true;
            _isNotifyButChooseWhenUpdate = false;
            _checkingPeriod = UpdatesCheckingPeriod.EveryHour;
        }

        internal override void LoadDefaults()
        {
            // Only the folder and the minute count are repaired here; the flags and CheckingPeriod
            // keep whatever was loaded.
            if (!IsUpdateFolderValid(_updateFolder))
                _updateFolder = GenerateUpdateFolder();
            CorrectCheckingPeriodInMinutes();
        }

        /// <summary>
        /// A null or empty folder fails; any other path passes if it contains the relative update
        /// path anywhere.
        /// </summary>
        private static bool IsUpdateFolderValid(string updateFolder)
        {
            if (string.IsNullOrEmpty(updateFolder))
                return false;
            return updateFolder.Contains(UpdateFolderRelativePath);
        }

        /// <summary>
        /// A new GUID ends the path, so each regenerated folder differs from earlier ones.
        /// </summary>
        private static string GenerateUpdateFolder()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                UpdateFolderRelativePath, Guid.NewGuid().ToString());
        }
    }

    public enum UpdatesCheckingPeriod
    {
        Every10Min,
        EveryHour,
        EveryDay
    }
}
