// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: bars and ticks as stored records and as lines of a text file ("time;open;high;low;close;volume" and "time;bid;ask").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Google.Protobuf;
using ZalraVo.Algo.Domain;
using Timeframe = ZalraVo.Algo.Domain.Feed.Types.Timeframe;

namespace ZalraVo.FeedStorage.Api
{
    internal static class SeriesFile
    {
        private const string DefaultTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";

        public static KeyValuePair<long, byte[]> ToRecord(BarData bar) => new KeyValuePair<long, byte[]>(bar.OpenTimeRaw, bar.ToByteArray());

        public static KeyValuePair<long, byte[]> ToRecord(QuoteData quote) => new KeyValuePair<long, byte[]>(quote.UtcTicks, quote.ToByteArray());

        public static IEnumerable<BarData> ReadBars(IImportSeriesSettings settings, Timeframe timeframe)
        {
            foreach (var fields in ReadLines(settings))
            {
                var time = ParseTime(fields[0], settings);
                yield return new BarData
                {
                    OpenTimeRaw = time.Ticks,
                    CloseTimeRaw = time.AddTimeframe(timeframe).Ticks,
                    Open = ParseDouble(fields, 1),
                    High = ParseDouble(fields, 2),
                    Low = ParseDouble(fields, 3),
                    Close = ParseDouble(fields, 4),
                    RealVolume = fields.Length > 5 ? ParseDouble(fields, 5) : 0,
                };
            }
        }

        public static IEnumerable<QuoteData> ReadTicks(IImportSeriesSettings settings)
        {
            foreach (var fields in ReadLines(settings))
            {
                yield return new QuoteData
                {
                    UtcTicks = ParseTime(fields[0], settings).Ticks,
                    BidBytes = ToBand(fields, 1),
                    AskBytes = ToBand(fields, 2),
                };
            }
        }

        /// <summary>
        /// Writes the records as lines, one slice of them at a time.
        /// </summary>
        public static IEnumerable<ISliceInfo> Write(IBaseFileSeriesSettings settings, IReadOnlyList<KeyValuePair<long, byte[]>> records, bool isTicks)
        {
            var culture = CultureInfo.InvariantCulture;
            var separator = settings.Separator.ToString();
            using (var writer = new StreamWriter(settings.FilePath))
            {
                foreach (var slice in records.Chunk(4096))
                {
                    foreach (var record in slice)
                    {
                        var time = new DateTime(record.Key, DateTimeKind.Utc).ToString(GetTimeFormat(settings), culture);
                        if (isTicks)
                        {
                            var quote = QuoteData.Parser.ParseFrom(record.Value);
                            writer.WriteLine(string.Join(separator, time, TopPrice(quote.BidBytes), TopPrice(quote.AskBytes)));
                        }
                        else
                        {
                            var bar = BarData.Parser.ParseFrom(record.Value);
                            writer.WriteLine(string.Join(separator, time, bar.Open.ToString(culture), bar.High.ToString(culture), bar.Low.ToString(culture), bar.Close.ToString(culture), bar.RealVolume.ToString(culture)));
                        }
                    }
                    writer.Flush();
                    yield return new SliceInfo(slice[0].Key, slice[slice.Length - 1].Key, slice.Length);
                }
            }
        }

        private static IEnumerable<string[]> ReadLines(IImportSeriesSettings settings)
        {
            var lines = File.ReadLines(settings.FilePath).Where(l => !string.IsNullOrWhiteSpace(l));
            if (settings.SkipHeaderLine)
                lines = lines.Skip(1);
            return lines.Select(l => l.Split(settings.Separator).Select(f => f.Trim()).ToArray());
        }

        private static string GetTimeFormat(IBaseFileSeriesSettings settings) => string.IsNullOrEmpty(settings.TimeFormat) ? DefaultTimeFormat : settings.TimeFormat;

        private static DateTime ParseTime(string text, IBaseFileSeriesSettings settings)
        {
            return DateTime.ParseExact(text, GetTimeFormat(settings), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        private static double ParseDouble(string[] fields, int index)
        {
            if (index >= fields.Length)
                throw new FormatException($"Expected {index + 1} fields, got {fields.Length}");
            return double.Parse(fields[index], NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One band of the book (price, amount); an empty field is an empty side.
        /// </summary>
        private static ByteString ToBand(string[] fields, int index)
        {
            if (index >= fields.Length || fields[index].Length == 0)
                return ByteString.Empty;
            var band = new[] { new QuoteBand(ParseDouble(fields, index), 0) };
            return ByteString.CopyFrom(MemoryMarshal.AsBytes(band.AsSpan()));
        }

        private static string TopPrice(ByteString bytes)
        {
            var bands = MemoryMarshal.Cast<byte, QuoteBand>(bytes.Span);
            return bands.Length > 0 ? bands[0].Price.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
