/*
 * Holds a news language as a display name and a culture code, serialized through the data contract
 * attributes on its private fields, and turns the code into a CultureInfo for formatting. Equality
 * and hashing both use the two strings, so equal instances behave as one key in sets and
 * dictionaries.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs;

[DataContract(Name = "NewsLanguage", Namespace = "ZalraVo.Terminal")]
public class NewsLanguage : IEquatable<NewsLanguage>
{
    [DataMember(Name = "LanguageName")]
    private string _languageName;
    [DataMember(Name = "Culture")]
    private string _culture;

    public string LanguageName
    {
        get { return _languageName; }
        set { _languageName = value; }
    }

    public string Culture
    {
        get { return _culture; }
        set { _culture = value; }
    }

    public CultureInfo GetCultureInfo()
    {
        CultureInfo ci;

        try
        {
            ci = new CultureInfo(_culture);
            // Every culture except "fa" is switched to the Gregorian calendar, while "fa" keeps
            // its default calendar.
            if (_culture != "fa")
                CalendarUtilities.ChangeCalendar(ci, new GregorianCalendar());
        }
        catch
        {
            // If building or adjusting the culture throws, for example on a null code, the
            // invariant culture is returned instead.
            ci = CultureInfo.InvariantCulture;
        }

        return ci;
    }

    [SuppressMessage("ReSharper", "NonReadonlyFieldInGetHashCode")]
    public override int GetHashCode()
    {
        unchecked
        {
            // A null field counts as zero. Both fields are mutable, so changing one after the
            // object is stored as a key changes its hash.
            return ((_languageName != null ? _languageName.GetHashCode() : default(int)) * 397) ^ (_culture != null ? _culture.GetHashCode() : default(int));
        }
    }

    public bool Equals(NewsLanguage other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        return string.Equals(_languageName, other._languageName) && string.Equals(_culture, other._culture);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        // Requires the exact same runtime type, so a derived instance never equals a base instance
        // here.
        if (obj.GetType() != this.GetType())
            return false;

        return Equals((NewsLanguage)obj);
    }
}
