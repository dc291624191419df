/*
 * Reads MobileHubSetting JSON into a concrete subclass, chosen from the JSON type of the object's
 * value property, and then fills that object with the serializer's normal property mapping. It is
 * read-only and is registered in MobileHubServiceClient's configuration serializer settings.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.FinancialDataService.Converters;

internal class MobileHubSettingsConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return typeof(MobileHubSetting).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (!CanConvert(objectType))
        {
            throw new NotSupportedException($"This converter is not for {objectType}.");
        }

        var jObject = JObject.Load(reader);
        var jSettingValue = jObject["value"];

        MobileHubSetting obj = null;

        // Example: a value of true gives BoolMobileHubSetting, 3 gives IntMobileHubSetting, 3.5
        // gives DoubleMobileHubSetting, a string gives StringMobileHubSetting and an array gives
        // StringListMobileHubSetting. A missing value, JSON null or an object falls through to
        // UnknownMobileHubSetting below.
        if (jSettingValue != null)
        {
            if (jSettingValue.Type == JTokenType.Boolean)
            {
                obj = new BoolMobileHubSetting();
            }
            else if (jSettingValue.Type == JTokenType.Integer)
            {
                obj = new IntMobileHubSetting();
            }
            else if (jSettingValue.Type == JTokenType.Float)
            {
                obj = new DoubleMobileHubSetting();
            }
            else if (jSettingValue.Type == JTokenType.String)
            {
                obj = new StringMobileHubSetting();
            }
            else if (jSettingValue.Type == JTokenType.Array)
            {
                obj = new StringListMobileHubSetting();
            }
        }

        if (obj == null)
        {
            obj = new UnknownMobileHubSetting();
        }

        try
        {
            // Populate gets a fresh reader over the loaded object, because JObject.Load has
            // already consumed the original reader.
            serializer.Populate(jObject.CreateReader(), obj);
        }
        catch (Exception e)
        {
            System.Console.WriteLine($"Failed to parse Mobile Hub Setting: {e}");
            // If the typed fill throws, the setting is retried as UnknownMobileHubSetting. If that
            // also throws, the partly filled Unknown object is still returned.
            try
            {
                // Try fallback basic setting
                obj = new UnknownMobileHubSetting();
                serializer.Populate(jObject.CreateReader(), obj);
            }
            catch
            {
            }
        }

        return obj;
    }

    /// <summary>
    /// With CanWrite false the serializer does not call WriteJson, so settings are written with
    /// default serialization.
    /// </summary>
    public override bool CanWrite => false;

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException("This converter does not support writing.");
    }
}
