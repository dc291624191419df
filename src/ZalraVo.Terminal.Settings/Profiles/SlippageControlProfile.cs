/*
 * Holds slippage settings for market and stop orders, each as a flag for whether the default
 * applies plus an optional value, together with the unit slippage is expressed in. The fields are
 * what the DataContract serializer stores. The properties, copy constructor, Clone and Equals all
 * read those fields, and SlippageType is the only property that changes a field on read. IsDefault
 * and Equals answer different questions: IsDefault compares with the shared Default instance and
 * leaves out the slippage type, while Equals compares every raw field.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Name = "SlippageControl", Namespace = "ZalraVo.Terminal")]
    public class SlippageControlProfile : ISlippageControlProfile, ICloneable, IEquatable<SlippageControlProfile>
    {
        /// <summary>
        /// The unit a new profile starts with, and the value the getter substitutes when a loaded
        /// file had none.
        /// </summary>
        private const SlippageType DefaultSlippageType = SlippageType.InPercent;

        /// <summary>
        /// Nullable so files without this key still load; the getter then fills in InPercent.
        /// </summary>
        [DataMember(Name = "SlippageType")]
        private SlippageType? _slippageType;

        [DataMember(Name = "IsDefaultSlippageForMarketOrder")]
        private bool _isDefaultSlippageForMarket;

        /// <summary>
        /// Null means no explicit value was stored; the default profile keeps both slippage values
        /// null.
        /// </summary>
        [DataMember(Name = "SlippageForMarketOrder")]
        private double? _slippageForMarket;


        [DataMember(Name = "IsDefaultSlippageForStopOrder")]
        private bool _isDefaultSlippageForStop;

        [DataMember(Name = "SlippageForStopOrder")]
        private double? _slippageForStop;


        public SlippageType SlippageType
        {
            // Reading this property also writes the default into the field, so Equals then sees
            // InPercent instead of null.
            get
            {
                if (_slippageType == null)
                    _slippageType = DefaultSlippageType;
                return _slippageType.Value;
            }
            set { _slippageType = value; }
        }

        public bool IsDefaultSlippageForMarket
        {
            get { return _isDefaultSlippageForMarket; }
            set { _isDefaultSlippageForMarket = value; }
        }

        public double? SlippageForMarket
        {
            get { return _slippageForMarket; }
            set { _slippageForMarket = value; }
        }

        public bool IsDefaultSlippageForStop
        {
            get { return _isDefaultSlippageForStop; }
            set { _isDefaultSlippageForStop = value; }
        }

        public double? SlippageForStop
        {
            get { return _slippageForStop; }
            set { _slippageForStop = value; }
        }

        /// <summary>
        /// Both flags start true and both values start null, which is exactly the state IsDefault
        /// tests for.
        /// </summary>
        public SlippageControlProfile()
        {
            _slippageType = DefaultSlippageType;
            _isDefaultSlippageForMarket = true;
            _isDefaultSlippageForStop = true;
        }

        /// <summary>
        /// Copies from any ISlippageControlProfile through the setters. SlippageType is a
        /// non-nullable value, so the copy's type field is never null. A null argument throws on
        /// the first read.
        /// </summary>
        public SlippageControlProfile(ISlippageControlProfile profile)
        {
            SlippageType = profile.SlippageType;

            IsDefaultSlippageForMarket = profile.IsDefaultSlippageForMarket;
            SlippageForMarket = profile.SlippageForMarket;

            IsDefaultSlippageForStop = profile.IsDefaultSlippageForStop;
            SlippageForStop = profile.SlippageForStop;
        }

        /// <summary>
        /// Built once per type with the parameterless constructor, and read by IsDefault as the
        /// reference state.
        /// </summary>
        internal static readonly SlippageControlProfile Default = new SlippageControlProfile();

        /// <summary>
        /// Ignores SlippageType, so a profile set to any type still counts as default while both
        /// flags are true and both values null. Example: market flag true with market value 0.5
        /// gives false, because 0.5 does not equal null.
        /// </summary>
        public bool IsDefault => _isDefaultSlippageForMarket == Default._isDefaultSlippageForMarket &&
                                 _slippageForMarket == Default._slippageForMarket &&
                                 _isDefaultSlippageForStop == Default._isDefaultSlippageForStop &&
                                 _slippageForStop == Default._slippageForStop;

        /// <summary>
        /// Copies the raw fields, a null type included, so the clone Equals its source. Going
        /// through the SlippageType property would turn null into InPercent and lose that equality.
        /// </summary>
        public object Clone()
        {
            return new SlippageControlProfile()
            {
                _slippageType = _slippageType,
                _isDefaultSlippageForMarket = _isDefaultSlippageForMarket,
                _slippageForMarket = _slippageForMarket,
                _isDefaultSlippageForStop = _isDefaultSlippageForStop,
                _slippageForStop = _slippageForStop,
            };
        }

        /// <summary>
        /// Compares raw fields: a null type and InPercent are unequal even though both read as
        /// InPercent.
        /// </summary>
        public bool Equals(SlippageControlProfile other)
        {
            // Nullable comparisons follow C# lifted rules: two nulls are equal, and null against
            // any value is not. A null other gives false.
            if (other != null)
                return _slippageType == other._slippageType &&
                       _isDefaultSlippageForMarket == other._isDefaultSlippageForMarket &&
                       _slippageForMarket == other._slippageForMarket &&
                       _isDefaultSlippageForStop == other._isDefaultSlippageForStop &&
                       _slippageForStop == other._slippageForStop;
            return false;
        }
    }
}
