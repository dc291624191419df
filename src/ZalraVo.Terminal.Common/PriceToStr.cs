/*
 * Turns a price into display text split into LeftPart, MiddlePart and RightPart, and provides two
 * static quote helpers. Setting OriginalVal formats the value with _priceFormat in the invariant
 * culture and splits the text by regex according to the aggregation level. When _splitInTwoParts
 * is set, it instead splits at the first character that differs from the previous value.
 * SetSimpleBestAskBid stores a new quote and reports its direction, and CalculateVWAPByArr
 * averages prices across order-book levels for a given volume.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Globalization;

    public class PriceToStr
    {
        public static string SpreadFormat = "F0";
        /// <summary>
        /// All three patterns match from the right. r takes the last digit as group 3 and the two
        /// digits before it as group 2, each optionally followed by one non-digit such as the
        /// decimal point, so "1.23456" splits into "1.23", "45" and "6". On the same text r1 gives
        /// "1.234" and "56", and r2 gives "1.2345" and "6".
        /// </summary>
        readonly static Regex r = new Regex("(.*)(\\d\\D?\\d\\D?)(\\d)", RegexOptions.RightToLeft | RegexOptions.Compiled);
        readonly static Regex r1 = new Regex("(.*)(\\d\\D?\\d)", RegexOptions.RightToLeft | RegexOptions.Compiled);
        readonly static Regex r2 = new Regex("(.*)(\\d)", RegexOptions.RightToLeft | RegexOptions.Compiled);

        int _digits;
        int _aggregationLevel;

        public bool _splitInTwoParts;
        double _originalVal;

        public double OriginalVal
        {
            get { return _originalVal; }
            set
            {
                if (_splitInTwoParts)
                {
                    SplitInTwoPartsByDifference(value);
                    return;
                }

                // Dash placeholders appear only at aggregation level 0; at other levels zero and
                // negative values are formatted like any other. The Epsilon test catches zero and
                // every negative value.
                _originalVal = value;

                //if double.Nan or 0
                if (double.IsNaN(_originalVal) || (_originalVal <= double.Epsilon && _aggregationLevel == 0))
                {
                    LeftPart = "--";
                    MiddlePart = "--";
                    RightPart = "-";
                    return;
                }

                OriginalValToStr = _originalVal.ToString(_priceFormat, CultureInfo.InvariantCulture);

                // Zero digits falls back to the three-part split whatever the aggregation level.
                // Levels 1 and 2 leave RightPart empty, and level 3 and above put the whole text
                // in LeftPart.
                if (_aggregationLevel == 0 || _digits == 0)
                {
                    RegularParsing();
                    return;
                }

                if (_aggregationLevel == 1)
                {
                    Aggregation1Parcing();
                    return;
                }

                if (_aggregationLevel == 2)
                {
                    Aggregation2Parcing();
                    return;
                }

                Aggregation3Parcing();
            }
        }

        /// <summary>
        /// Only LeftPart and RightPart are set here; MiddlePart keeps whatever it held. A
        /// non-positive value shows dashes and is still stored, so the next positive value takes
        /// the second branch and is shown whole.
        /// </summary>
        private void SplitInTwoPartsByDifference(double value)
        {
            if (double.IsNaN(value) || value <= double.Epsilon)
            {
                LeftPart = "------";
                RightPart = string.Empty;
            }
            else if (double.IsNaN(_originalVal) || _originalVal <= double.Epsilon)
            {
                LeftPart = value.ToString(_priceFormat, CultureInfo.InvariantCulture);
                RightPart = string.Empty;
                OriginalValToStr = value.ToString(_priceFormat, CultureInfo.InvariantCulture);
            }
            else
            {
                var newStrVal = value.ToString(_priceFormat, CultureInfo.InvariantCulture);
                if (OriginalValToStr.Equals(newStrVal))
                    return;

                // Counts the leading characters both strings share, and Zip stops at the shorter
                // string. Old "1.23456" and new "1.23512" share "1.23", so LeftPart is "1.23" and
                // RightPart is "512".
                var diffIndex = newStrVal.Zip(OriginalValToStr, (c1, c2) => c1 == c2).TakeWhile(b => b).Count();
                if (diffIndex > 0)
                {
                    LeftPart = newStrVal.Substring(0, diffIndex);
                    RightPart = newStrVal.Substring(diffIndex, newStrVal.Length - diffIndex);
                }
                else
                {
                    LeftPart = string.Empty;
                    RightPart = newStrVal;
                }
                OriginalValToStr = value.ToString(_priceFormat, CultureInfo.InvariantCulture);
            }
            _originalVal = value;
        }

        private void RegularParsing()
        {
            // A string with fewer than three digits does not match, and the groups of a failed
            // match are empty strings, so all three parts come out empty.
            var m = r.Match(OriginalValToStr);

            LeftPart = m.Groups[1].Value;
            MiddlePart = m.Groups[2].Value;
            RightPart = m.Groups[3].Value;
        }

        private void Aggregation1Parcing()
        {
            var m = r1.Match(OriginalValToStr);

            LeftPart = m.Groups[1].Value;
            MiddlePart = m.Groups[2].Value;
            RightPart = string.Empty;
        }

        private void Aggregation2Parcing()
        {
            var m = r2.Match(OriginalValToStr);

            LeftPart = m.Groups[1].Value;
            MiddlePart = m.Groups[2].Value;
            RightPart = string.Empty;
        }

        private void Aggregation3Parcing()
        {
            LeftPart = OriginalValToStr;
            MiddlePart = string.Empty;
            RightPart = string.Empty;
        }

        public string LeftPart { get; private set; }
        public string MiddlePart { get; private set; }
        public string RightPart { get; private set; }

        public string OriginalValToStr { get; private set; }

        public string _priceFormat = "F5";

        public PriceToStr() { ResetPrice(); }

        /// <summary>
        /// Leaves OriginalValToStr as it was. Setting _originalVal to NaN makes the split mode
        /// treat the next value as a first value.
        /// </summary>
        public void ResetPrice()
        {
            _originalVal = Double.NaN;
            LeftPart = string.Empty;
            MiddlePart = string.Empty;
            RightPart = string.Empty;
        }

        public PriceToStr(
            double originalVal,
            int digits,
            int aggregationLevel,
            string priceFormat)
        {
            _digits = digits;
            _aggregationLevel = aggregationLevel;
            _priceFormat = priceFormat;
            _splitInTwoParts = false;
            OriginalVal = originalVal;
        }

        /// <summary>
        /// isGrowing becomes 1 when the quote rises and -1 when it falls. It becomes 0 when the
        /// previous value is NaN or zero, when the quote is unchanged, or when the new quote is NaN
        /// or not positive. The new value is stored in every case; for example, stored 1.1 and
        /// input 1.2 gives 1.
        /// </summary>
        public static void SetSimpleBestAskBid(ref PriceToStr price, ref int isGrowing, double inputVal)
        {
            if (double.IsNaN(inputVal))
            {
                price.OriginalVal = Double.NaN;
                isGrowing = 0;
                return;
            }

            if (inputVal <= double.Epsilon)
            {
                price.OriginalVal = inputVal;
                isGrowing = 0;
                return;
            }

            if (double.IsNaN(price.OriginalVal) || 
                price.OriginalVal == 0 || 
                price.OriginalVal == inputVal)
            {
                isGrowing = 0;
            }
            else if (inputVal > price.OriginalVal)
            {
                isGrowing = 1;
            }
            else
            {
                isGrowing = -1;
            }
            price.OriginalVal = inputVal;
        }

        /// <summary>
        /// Walks l2 in list order, taking volume from each level until currentVolume is filled,
        /// then rounds the weighted average to digits decimals: up with Ceiling when isRoundUp,
        /// down with Floor otherwise. Example: levels (1.10, 100) and (1.11, 100), volume 150,
        /// rounding up to 4 digits, gives 100×1.10 + 50×1.11 = 165.5 over 150 = 1.10333…, returned
        /// as 1.1034.
        /// </summary>
        public static double CalculateVWAPByArr(double currentVolume, int digits, List<FeedLevel2> l2, bool isRoundUp, decimal slippageDiff, out bool isVwapOverload)
        {
            isVwapOverload = false;
            double totalVal = 0;
            double totalVolume = 0;
            if (l2 == null)
                return 0;

            // A non-positive volume needs no averaging: it returns the first level's price, or 0
            // for an empty book.
            if (currentVolume <= 0)
            {
                if (l2.Count > 0)
                    return (double)l2[0].Price;
                else
                    return 0;
            }

            double localVolume;
            decimal baseLp = new decimal();

            if (l2.Count > 0)
            {
                if (isRoundUp)
                    baseLp = l2[0].Price + slippageDiff;
                else
                    baseLp = l2[0].Price - slippageDiff;
            }
            for (int i = 0; i < l2.Count; i++)
            {
                // baseLp is the first price moved by slippageDiff in the rounding direction. The
                // walk stops at the first level beyond it, sets isVwapOverload and averages only
                // the levels already taken. When baseLp is zero, this limit is not applied.
                if (baseLp != decimal.Zero)
                {
                    if (isRoundUp)
                    {
                        if (l2[i].Price > baseLp)
                        {
                            isVwapOverload = true;
                            break;
                        }
                    }
                    if (!isRoundUp)
                    {
                        if (l2[i].Price < baseLp)
                        {
                            isVwapOverload = true;
                            break;
                        }
                    }
                }

                localVolume = !double.IsNaN(l2[i].Volume) ? l2[i].Volume : 0;
                if (currentVolume > localVolume)
                {
                    // Running out of levels with volume still unfilled also sets isVwapOverload,
                    // and the average then covers all the volume the book had.
                    if(i == l2.Count - 1)
                    {
                        if(currentVolume > localVolume)
                        {
                            isVwapOverload = true;
                        }
                    }

                    totalVal += (double)l2[i].Price * localVolume;
                    totalVolume += localVolume;
                    currentVolume -= localVolume;
                }
                else
                {
                    totalVal += (double)l2[i].Price * currentVolume;
                    totalVolume += currentVolume;
                    break;
                }
            }

            //avoid devision by 0
            if (totalVolume == 0)
            {
                return 0;
            }
                
            var res = totalVal / totalVolume;

            decimal denominator = (decimal)Math.Pow(10, digits);

            if (isRoundUp)
                res = (double)(Math.Ceiling((decimal)res * denominator) / denominator);
            else
                res = (double)(Math.Floor((decimal)res * denominator) / denominator);

            return res;
        }
    }
}
