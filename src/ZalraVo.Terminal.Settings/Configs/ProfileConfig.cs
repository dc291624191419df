using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Settings.Profiles;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Settings.Configs
{
    /// <summary>
    /// Контрактный класс профилей
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ProfileConfig : BaseConfig
    {
        /// <summary>
        /// Current profile name
        /// </summary>
        [DataMember(Name = "CurrentProfileName")]
        string _currentProfileName;
        /// <summary>
        /// Directory of profiles
        /// </summary>
        string _profileDirectory;
        /// <summary>
        /// Имя файла с профилем по-умолчанию
        /// </summary>
        string _defaultProfileFile;

        /// <summary>
        /// List of profiles
        /// </summary>
        List<string> _profileNames = new List<string>();
        /// <summary>
        /// Текущий профиль
        /// </summary>
        Profile _currentProfile;
        /// <summary>
        /// Индекс текущего профиля в списке профилей
        /// </summary>
        int _profileIndex;

        /// <summary>
        /// Директория с профилями
        /// </summary>
        public string ProfileDirectory { get { return _profileDirectory; } set { _profileDirectory = value; } }
        /// <summary>
        /// Имя текущего профиля
        /// </summary>
        public string CurrentProfileName { get { return _currentProfileName; } set { _currentProfileName = value; } }
        /// <summary>
        /// Имя файла с профилем по-умолчанию
        /// </summary>
        public string DefaultProfileFile { get { return _defaultProfileFile; } set { _defaultProfileFile = value; } }
        /// <summary>
        /// Список имен профилей
        /// </summary>
        public List<string> ProfileNames { get { return _profileNames; } }
        /// <summary>
        /// Текущий профиль
        /// </summary>
        public Profile Current { get { return _currentProfile; } }

        /// <summary>
        /// The default name may be given as a file name. For example "Default.profile" becomes the
        /// current profile name "Default" at index 0.
        /// </summary>
        public ProfileConfig(string profileDirectory, string defaultProfileName)
        {
            _profileDirectory = profileDirectory;
            _defaultProfileFile = defaultProfileName;
            _currentProfileName = MakeNameFromFileName(defaultProfileName);
            _profileIndex = 0;
            _profileNames = new List<string> { _currentProfileName };
            _currentProfile = new Profile();
        }

        /// <summary>
        /// Попытка загрузить список профилей из директории
        /// </summary>
        public void LoadProfileNames()
        {
            // If the folder is missing or cannot be read, the list built in the constructor stays
            // as it is.
            try
            {
                if (Directory.Exists(_profileDirectory))
                {
                    // Names are returned without the extension. The index is not reset here, so
                    // after a reload it may point at a different name.
                    var files = Directory.GetFiles(_profileDirectory, "*.profile").ToList();

                    for (var i = 0; i < files.Count; i++)
                    {
                        files[i] = Path.GetFileNameWithoutExtension(files[i]);
                    }

                    _profileNames = files;
                }
            }
            catch { }
        }

        /// <summary>
        /// Infrastructure.
        /// </summary>
        internal override void LoadDefaults()
        {
            base.LoadDefaults();

            // The raw default file name is used here, not its extension-stripped form, so it can
            // still carry ".profile".
            if (string.IsNullOrEmpty(_currentProfileName) && !string.IsNullOrEmpty(_defaultProfileFile))
            {
                _currentProfileName = _defaultProfileFile;
            }

            if (_profileNames == null)
            {
                _profileNames = new List<string>();
            }

            if (_currentProfile == null)
            {
                _currentProfile = new Profile();
            }
        }

        /// <summary>
        /// Создать имя файла на основе имени или уже имеющегося полного пути к файлу
        /// </summary>
        /// <param name="name">Имя или полное имя файла</param>
        /// <returns>Полное имя файла с профилем</returns>
        string MakeFileNameFromName(string name)
        {
            // A bare name goes into the profile folder and a path is kept as given. For example
            // "Work" becomes "<dir>\Work.profile", and "C:\p\x" becomes "C:\p\x.profile". The
            // extension is appended only when the name has none.
            string dir = Path.GetDirectoryName(name);
            string extension = Path.GetExtension(name);

            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(_profileDirectory, name);
            }
            else
            {
                dir = name;
            }

            if (string.IsNullOrEmpty(extension))
            {
                dir += ".profile";
            }

            return dir;
        }

        /// <summary>
        /// Создать имя профиля на основе полного имени файла или уже имеющегося имени профиля
        /// </summary>
        /// <param name="name">Имя или имя файла</param>
        /// <returns>Имя профиля</returns>
        string MakeNameFromFileName(string name)
        {
            return Path.GetFileNameWithoutExtension(name);
        }

        /// <summary>
        /// Загрузка профиля по заданному имени или имени файла
        /// </summary>
        /// <param name="name">Имя или имя файла с профилем</param>
        /// <returns>Загруженый профиль</returns>
        Profile LoadProfile(string name)
        {
            string fileName = MakeFileNameFromName(name);

            try
            {
                // Any read or parse failure gives null, and callers then replace it with an empty
                // Profile.
                return DataContractXmlSerializer<Profile>.Deserialize(fileName);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Load current profile
        /// </summary>
        public void LoadCurrentProfile()
        {
            var profile = LoadProfile(_currentProfileName);
            _currentProfile = profile ?? new Profile();
        }
        /// <summary>
        /// Загрузка определенного профиля
        /// </summary>
        /// <param name="name">Имя профиля</param>
        public void LoadCurrentProfile(string name)
        {
            // The name is stored exactly as passed, even if it is a path, and the list index is
            // not updated.
            var profile = LoadProfile(name);
            _currentProfile = profile ?? new Profile();
            _currentProfileName = name;
        }
        /// <summary>
        /// Load default profile
        /// </summary>
        public void LoadDefaultProfile()
        {
            _currentProfileName = MakeNameFromFileName(DefaultProfileFile);
            LoadCurrentProfile();
        }
        /// <summary>
        /// Загрузить следующий профиль
        /// </summary>
        public void LoadNextProfile()
        {
            // Stepping stops at either end of the list and does not wrap. Beyond the last name, or
            // on an empty list, nothing happens.
            if (_profileIndex < _profileNames.Count - 1)
            {
                _profileIndex++;
                string name = _profileNames[_profileIndex];
                _currentProfileName = name;
                LoadCurrentProfile();
            }
        }
        /// <summary>
        /// Загрузить предыдущий профиль
        /// </summary>
        public void LoadPreviousProfile()
        {
            if (_profileIndex > 0)
            {
                _profileIndex--;
                string name = _profileNames[_profileIndex];
                _currentProfileName = name;
                LoadCurrentProfile();
            }
        }

        /// <summary>
        /// Сохранить профиль с указанным именем
        /// </summary>
        /// <param name="profile">Профиль</param>
        /// <param name="name">Имя профиля</param>
        void SaveProfile(Profile profile, string name)
        {
            if (profile == null)
            {
                return;
            }

            string dir = MakeFileNameFromName(name);

            try
            {
                DataContractXmlSerializer<Profile>.Serialize(profile, dir);
            }
            catch (Exception ex)
            {
                // Write failures are only logged. The caller is not told that the save failed.
                LoggerClass.Instance.Debug(LogSource.XmlSerializer, ex.ToString());
            }
        }
        /// <summary>
        /// Save current profile
        /// </summary>
        public void SaveCurrentProfile()
        {
            SaveProfile(Current, _currentProfileName);
        }
        /// <summary>
        /// Сохранить профиль с заданным именем под текущим именем
        /// </summary>
        /// <param name="name">Имя профиля</param>
        public void SaveAsCurrentProfile(string name)
        {
            // The file is written before the current name changes. A path argument is reduced to
            // its bare name, so later plain saves go to the profile folder.
            SaveProfile(Current, name);
            _currentProfileName = MakeNameFromFileName(name);

            if (!_profileNames.Contains(_currentProfileName))
            {
                _profileNames.Add(_currentProfileName);
            }
        }
        /// <summary>
        /// Удаление профиля с заданным именем
        /// </summary>
        /// <param name="name">Имя профиля</param>
        /// <returns>"true" - успешно удалено профиль, "false" - ошибка удаления</returns>
        public bool RemoveProfile(string name)
        {
            // The current profile and the default one cannot be removed. Both checks compare the
            // raw argument, so a differently written form of the same name gets past them.
            if (_currentProfileName == name)
            {
                return false;
            }

            if (name == DefaultProfileFile)
            {
                return false;
            }

            var profileName = MakeNameFromFileName(name);
            // The name is removed from the list even when the file is missing or cannot be
            // deleted, and the method still returns true.
            _profileNames.Remove(profileName);
            var fileName = MakeFileNameFromName(name);

            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch { }
            }

            return true;
        }
        /// <summary>
        /// Получить список кастомных профилей
        /// </summary>
        /// <returns>Список имен профилей</returns>
        public List<string> GetCustomProfilesList()
        {
            // Drops only the profile named exactly "Default", with the comparison being case
            // sensitive.
            return _profileNames.Where(name => name != "Default").ToList();
        }
    }
}
