/*
 * Holds a language code and a culture string in private backing fields. Neither setter validates
 * or normalizes its value, so null and empty values are stored as given.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class LanguageItem
    {
        private string _culture;
        private string _languageCode;

        public string LanguageCode
        {
            get
            {
                return _languageCode;
            }
            set
            {
                _languageCode = value;
            }
        }

        public string Culture
        {
            get
            {
                return _culture;
            }
            set
            {
                _culture = value;
            }
        }
    }
}
