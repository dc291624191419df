/*
 * Converts the terminal's plugin, account, package and setup objects to and from the server's
 * generated protobuf messages, using stateless static extension methods that share no state and
 * need no call order. Outgoing conversion starts at ToPluginConfig, which walks a config from the
 * top and calls the key, timeframe, symbol, mapping, permission and property converters for each
 * nested part. Incoming conversion mirrors this, fanning descriptors, packages, accounts and log
 * records out to small per-field converters. Typed property configs travel as protobuf Any values,
 * packed by ToPackedProperty and dispatched by ToAlgoProperty to one private overload per message
 * type.
 */
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using Timestamp = Google.Protobuf.WellKnownTypes.Timestamp;
using AccountId = ZalraVo.Algo.Domain.AccountId;
using PackageId = ZalraVo.Algo.Domain.PackageId;

namespace ZalraVo.Terminal.AlgoCommon.Extensions
{
    /// <summary>
    /// Extension methods that translate between the terminal's plugin model and the server's
    /// protobuf messages. Each direction handles a null message by returning null, so callers can
    /// chain conversions of optional nested fields without checking every level first.
    /// </summary>
    public static class AlgoPublicApiConverter
    {
        // =================
        // From C# to GRPC

        public static Timestamp ToGrpcTimestamp(this DateTime? dateTime)
        {
            // A null time becomes a null Timestamp, which leaves the protobuf field unset rather
            // than sending an epoch value.
            if (dateTime == null)
                return null;

            // Unspecified kind is treated as already being UTC and is only relabelled, not
            // shifted, because Timestamp.FromDateTime rejects any value whose Kind is not Utc.
            // ToUniversalTime would instead treat an Unspecified value as local time and shift it
            // by the machine's offset. Local values are converted, and Utc values pass through
            // unchanged.
            return Timestamp.FromDateTime(dateTime.Value.Kind == DateTimeKind.Unspecified
                ? DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Utc)
                : dateTime.Value.ToUniversalTime());
        }

        /// <summary>
        /// This overload routes through the nullable one, so both share the same Kind handling and
        /// never return null for a real value.
        /// </summary>
        public static Timestamp ToGrpcTimestamp(this DateTime dateTime) => ToGrpcTimestamp((DateTime?)dateTime);


        /// <summary>
        /// Returns null for a null config. Nested keys, symbols, mappings and permissions are each
        /// converted with the same null passthrough.
        /// </summary>
        public static PluginConfig ToPluginConfig(this AlgoPluginConfig config)
        {
            // Nested converters repeat this null check. A config whose key, symbol, mapping or
            // permissions are null still converts, and each of those message fields is left unset.
            if (config == null)
                return null;

            // The initializer runs each nested converter in the order written, so if
            // ToSymbolOrigin throws for the main symbol, no PluginConfig is returned at all.
            // InstanceId is coalesced to an empty string because generated protobuf string setters
            // reject null.
            var result = new PluginConfig()
            {
                Key = ToPluginKey(config.Key),
                Timeframe = ToTimeframe(config.Timeframe),
                ModelTimeframe = ToTimeframe(config.ModelTimeframe),
                MainSymbol = ToSymbolConfig(config.MainSymbol),
                SelectedMapping = ToMappingKey(config.SelectedMapping),
                InstanceId = config.InstanceId ?? string.Empty,
                Permissions = ToPluginPermissions(config.Permissions),
            };
            // Properties is a repeated field that the message creates itself. It is filled with
            // AddRange after construction instead of in the initializer, and a null source list
            // just leaves it empty.
            if (config.Properties != null)
                result.Properties.AddRange(config.Properties.Select(p => ToPackedProperty(p)).Where(p => p != null));
            // Passing this result to ToAlgoPluginConfig gives back an equivalent terminal config
            // for listed enum values, but properties of a type ToPackedProperty does not know are
            // lost on the way out.
            return result;
        }

        /// <summary>
        /// Copies both identifiers verbatim, and ToAlgoPluginKey is its exact inverse. The package
        /// id stays in its packed form here; ToAlgoPluginInfo is where it gets unpacked to read a
        /// package name.
        /// </summary>
        public static PluginKey ToPluginKey(this AlgoPluginKey key)
        {
            if (key == null)
                return null;

            return new PluginKey()
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Every terminal value maps to a server value of the same period. Daily, weekly and
        /// monthly change names between the two enums (D1 to D, W1 to W, MN1 to MN). Any unlisted
        /// value falls back to TicksVwap instead of throwing, and ToAlgoTimeframe uses the same
        /// fallback in the other direction.
        /// </summary>
        public static Feed.Types.Timeframe ToTimeframe(this AlgoTimeframe timeframe)
        {
            // Example: AlgoTimeframe.D1 returns Feed.Types.Timeframe.D, and ToAlgoTimeframe maps D
            // back to D1. Checked case by case, each listed value comes back unchanged after a
            // round trip.
            switch (timeframe)
            {
                case AlgoTimeframe.TicksLevel2: return Feed.Types.Timeframe.TicksLevel2;
                case AlgoTimeframe.Ticks: return Feed.Types.Timeframe.Ticks;
                case AlgoTimeframe.TicksVwap: return Feed.Types.Timeframe.TicksVwap;
                case AlgoTimeframe.S1: return Feed.Types.Timeframe.S1;
                case AlgoTimeframe.S10: return Feed.Types.Timeframe.S10;
                case AlgoTimeframe.M1: return Feed.Types.Timeframe.M1;
                case AlgoTimeframe.M5: return Feed.Types.Timeframe.M5;
                case AlgoTimeframe.M15: return Feed.Types.Timeframe.M15;
                case AlgoTimeframe.M30: return Feed.Types.Timeframe.M30;
                case AlgoTimeframe.H1: return Feed.Types.Timeframe.H1;
                case AlgoTimeframe.H4: return Feed.Types.Timeframe.H4;
                case AlgoTimeframe.D1: return Feed.Types.Timeframe.D;
                case AlgoTimeframe.W1: return Feed.Types.Timeframe.W;
                case AlgoTimeframe.MN1: return Feed.Types.Timeframe.Mn;
                default: return Feed.Types.Timeframe.TicksVwap;
            }
        }

        /// <summary>
        /// The name is copied as is. Only the origin goes through an enum mapping, and that mapping
        /// can throw, so an unlisted origin raises ArgumentException out of every caller, including
        /// ToPluginConfig and ToPackedProperty.
        /// </summary>
        public static SymbolConfig ToSymbolConfig(this AlgoSymbolConfig config)
        {
            if (config == null)
                return null;

            return new SymbolConfig()
            {
                Name = config.Name,
                Origin = ToSymbolOrigin(config.Origin),
            };
        }

        /// <summary>
        /// Unlike the timeframe and style mappings, an unknown symbol origin throws
        /// ArgumentException instead of falling back to a default. A symbol resolved from the wrong
        /// source would silently change which data a plugin sees.
        /// </summary>
        public static SymbolConfig.Types.SymbolOrigin ToSymbolOrigin(this AlgoSymbolOrigin origin)
        {
            // All five listed origins, Unknown included, map one to one by name. Unknown is
            // therefore an accepted value here and does not reach the throwing default.
            switch (origin)
            {
                case AlgoSymbolOrigin.Unknown: return SymbolConfig.Types.SymbolOrigin.Unknown;
                case AlgoSymbolOrigin.Online: return SymbolConfig.Types.SymbolOrigin.Online;
                case AlgoSymbolOrigin.Cache: return SymbolConfig.Types.SymbolOrigin.Cache;
                case AlgoSymbolOrigin.Custom: return SymbolConfig.Types.SymbolOrigin.Custom;
                case AlgoSymbolOrigin.Token: return SymbolConfig.Types.SymbolOrigin.Token;

                default:
                    // An undefined enum value prints as its number in this message, because enum
                    // ToString falls back to the numeric value when no member matches.
                    throw new ArgumentException($"Unsupported {nameof(AlgoSymbolOrigin)} {origin}");
            }
        }

        /// <summary>
        /// Converts the two reductions independently. Either may be null and is then left unset in
        /// the message, so a mapping with only a primary reduction is still sent.
        /// </summary>
        public static MappingKey ToMappingKey(this AlgoMappingKey key)
        {
            if (key == null)
                return null;

            return new MappingKey()
            {
                PrimaryReduction = ToReductionKey(key.PrimaryReduction),
                SecondaryReduction = ToReductionKey(key.SecondaryReduction),
            };
        }

        /// <summary>
        /// Same shape as ToPluginKey: the package and descriptor ids are copied verbatim, and
        /// ToAlgoReductionKey reverses it.
        /// </summary>
        public static ReductionKey ToReductionKey(this AlgoReductionKey key)
        {
            if (key == null)
                return null;

            return new ReductionKey()
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Both flags are plain bools copied straight across, and ToAlgoPluginPermissions copies
        /// them back.
        /// </summary>
        public static PluginPermissions ToPluginPermissions(this AlgoPluginPermissions permissions)
        {
            if (permissions == null)
                return null;

            return new PluginPermissions()
            {
                TradeAllowed = permissions.TradeAllowed,
                Isolated = permissions.Isolated
            };
        }

        /// <summary>
        /// Wraps one property config in an Any so the repeated Properties field can carry mixed
        /// parameter, input and output types. ToAlgoProperty reverses this by checking the packed
        /// type. A new property type needs a case here and a matching branch there, otherwise it is
        /// dropped in one direction.
        /// </summary>
        public static Any ToPackedProperty(this AlgoPropertyConfig property)
        {
            // Every branch of the switch assigns this variable, default included. The compiler
            // requires that before the read in the return statement.
            Google.Protobuf.IMessage config;
            // In a switch on type patterns, the first matching case wins. If any of these types
            // inherit from one another, the derived type's case must come before its base type's
            // case.
            switch (property)
            {
                // Each parameter case copies the terminal Id into PropertyId plus the type's own
                // value field into the matching server message, one field to one field.
                case AlgoBoolParameterConfig p: config = new BoolParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoInt32ParameterConfig p: config = new Int32ParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoNullableInt32ParameterConfig p: config = new NullableInt32ParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoDoubleParameterConfig p: config = new DoubleParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoNullableDoubleParameterConfig p: config = new NullableDoubleParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoStringParameterConfig p: config = new StringParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                case AlgoEnumParameterConfig p: config = new EnumParameterConfig { PropertyId = p.Id, Value = p.Value }; break;
                // The file parameter carries only the file name, with no path or contents, and
                // ToAlgoPropertyConverted reads back that same single field.
                case AlgoFileParameterConfig p: config = new FileParameterConfig { PropertyId = p.Id, FileName = p.FileName }; break;
                // Input configs reuse ToSymbolConfig and ToMappingKey. A null selected symbol or
                // mapping leaves the field unset, and an unlisted symbol origin throws out of this
                // method.
                case AlgoBarToBarInputConfig p: config = new BarToBarInputConfig { PropertyId = p.Id, SelectedSymbol = ToSymbolConfig(p.SelectedSymbol), SelectedMapping = ToMappingKey(p.SelectedMapping) }; break;
                case AlgoBarToDoubleInputConfig p: config = new BarToDoubleInputConfig { PropertyId = p.Id, SelectedSymbol = ToSymbolConfig(p.SelectedSymbol), SelectedMapping = ToMappingKey(p.SelectedMapping) }; break;
                // Colors travel as a packed ARGB integer. The reverse direction rebuilds the color
                // with ToWindowsColor, so the two conversions must use the same byte order.
                case AlgoColoredLineOutputConfig p: config = new ColoredLineOutputConfig { PropertyId = p.Id, IsEnabled = p.IsEnabled, LineColorArgb = p.LineColor.ToArgb(), LineThickness = p.LineThickness, LineStyle = ToLineStyle(p.LineStyle) }; break;
                // Marker outputs share the color, enabled and thickness fields with line outputs
                // but carry a marker size instead of a line style, mapped through ToMarkerSize.
                case AlgoMarkerSeriesOutputConfig p: config = new MarkerSeriesOutputConfig { PropertyId = p.Id, IsEnabled = p.IsEnabled, LineColorArgb = p.LineColor.ToArgb(), LineThickness = p.LineThickness, MarkerSize = ToMarkerSize(p.MarkerSize) }; break;
                // Unrecognised property types, and a null property, reach this case and become
                // null. The caller filters those out.
                default: config = null; break;
            }

            // Any.Pack stores the serialized message with a type URL built from the message's full
            // protobuf name. Any.Is in ToAlgoProperty matches on that name, so both sides must use
            // the same generated message types.
            return config == null ? null : Any.Pack(config);
        }

        /// <summary>
        /// An unlisted style falls back to Solid so that a setup can still be sent. ToAlgoLineStyle
        /// uses the same fallback on the way back.
        /// </summary>
        public static Metadata.Types.LineStyle ToLineStyle(this AlgoLineStyle style)
        {
            // Example: Lines becomes Dash, and ToAlgoLineStyle turns Dash back into Lines, so each
            // of the four terminal styles survives a round trip.
            switch (style)
            {
                case AlgoLineStyle.Solid: return Metadata.Types.LineStyle.Solid;
                case AlgoLineStyle.Lines: return Metadata.Types.LineStyle.Dash;
                case AlgoLineStyle.Dots: return Metadata.Types.LineStyle.Dot;
                case AlgoLineStyle.LinesDots: return Metadata.Types.LineStyle.DashDot;
                default: return Metadata.Types.LineStyle.Solid;
            }
        }

        /// <summary>
        /// An unlisted marker size falls back to Small, matching the fallback in ToAlgoMarkerSize.
        /// </summary>
        public static Metadata.Types.MarkerSize ToMarkerSize(this AlgoMarkerSize markerSize)
        {
            // Terminal Medium is the server's Normal and Large is Big. The server's VeryBig has no
            // case here, so this method never produces it.
            switch (markerSize)
            {
                case AlgoMarkerSize.Small: return Metadata.Types.MarkerSize.Small;
                case AlgoMarkerSize.Medium: return Metadata.Types.MarkerSize.Normal;
                case AlgoMarkerSize.Large: return Metadata.Types.MarkerSize.Big;
                default: return Metadata.Types.MarkerSize.Small;
            }
        }

        /// <summary>
        /// An unknown folder id throws. A wrong folder would point file operations at a different
        /// directory.
        /// </summary>
        public static PluginFolderInfo.Types.PluginFolderId ToPluginFolderId(this AlgoPluginFolderId folderId)
        {
            // Only AlgoData and BotLogs are listed, in both this method and ToAlgoPluginFolderId,
            // so the two folder mappings accept exactly the same two values.
            switch (folderId)
            {
                case AlgoPluginFolderId.AlgoData: return PluginFolderInfo.Types.PluginFolderId.AlgoData;
                case AlgoPluginFolderId.BotLogs: return PluginFolderInfo.Types.PluginFolderId.BotLogs;
                default:
                    throw new ArgumentException($"Unsupported {nameof(AlgoPluginFolderId)} {folderId}");
            }
        }

        // =================
        // From GRPC to C#

        public static AlgoAccountModel ToAlgoAccountModel(this AccountModelInfo account)
        {
            if (account == null)
                return null;

            // The account id is sent on as received even if it cannot be unpacked. In that case
            // the out value is expected to be null, and Server and Login are left null through the
            // null-conditional reads below.
            AccountId unpackAccount;
            // The TryUnpack result is deliberately not checked. Only the out value is used.
            AccountId.TryUnpack(account.AccountId, out unpackAccount);

            // AccountId keeps the packed form exactly as received, while Server and Login come
            // from the unpacked parts and exist only for display on the terminal side.
            return new AlgoAccountModel()
            {
                AccountId = account.AccountId,
                ConnectionState = ToAlgoConnectionState(account.ConnectionState),
                LastError = ToAlgoAccountConnectionError(account.LastError),
                DisplayName = account.DisplayName,
                Server = unpackAccount?.Server,
                Login = unpackAccount?.UserId,
            };
        }

        /// <summary>
        /// An unset LastError stays null. A set one whose code is None becomes an error object
        /// carrying NoConnectionError rather than null.
        /// </summary>
        public static AlgoAccountConnectionError ToAlgoAccountConnectionError(this ConnectionErrorInfo errorInfo)
        {
            if (errorInfo == null)
                return null;

            return new AlgoAccountConnectionError()
            {
                Code = ToAlgoErrorCode(errorInfo.Code),
                TextMessage = errorInfo.TextMessage,
            };
        }

        /// <summary>
        /// Server codes that are not listed become UnknownConnectionError, so a newer server can add
        /// codes without breaking the terminal.
        /// </summary>
        public static AlgoErrorCode ToAlgoErrorCode(this ConnectionErrorInfo.Types.ErrorCode code)
        {
            // Most codes map by name. ConnectionFailed becomes NetworkError and AccountBlocked
            // becomes BlockedAccount, and None becomes NoConnectionError.
            switch (code)
            {
                case ConnectionErrorInfo.Types.ErrorCode.None: return AlgoErrorCode.NoConnectionError;
                case ConnectionErrorInfo.Types.ErrorCode.Unknown: return AlgoErrorCode.UnknownConnectionError;
                case ConnectionErrorInfo.Types.ErrorCode.ConnectionFailed: return AlgoErrorCode.NetworkError;
                case ConnectionErrorInfo.Types.ErrorCode.InvalidCredentials: return AlgoErrorCode.InvalidCredentials;
                case ConnectionErrorInfo.Types.ErrorCode.NoAccessToTradeServer: return AlgoErrorCode.NoAccessToTradeServer;
                case ConnectionErrorInfo.Types.ErrorCode.AccessForbidden: return AlgoErrorCode.AccessForbidden;
                case ConnectionErrorInfo.Types.ErrorCode.AccountBlocked: return AlgoErrorCode.BlockedAccount;
                case ConnectionErrorInfo.Types.ErrorCode.AlreadyConnected: return AlgoErrorCode.AlreadyConnected;
                case ConnectionErrorInfo.Types.ErrorCode.LimitReached: return AlgoErrorCode.LimitReached;
                case ConnectionErrorInfo.Types.ErrorCode.InvalidInvestorPassword: return AlgoErrorCode.InvalidInvestorPassword;
                case ConnectionErrorInfo.Types.ErrorCode.InvalidProtocol: return AlgoErrorCode.InvalidProtocol;
                case ConnectionErrorInfo.Types.ErrorCode.InvalidClientApp: return AlgoErrorCode.InvalidClientApp;
                case ConnectionErrorInfo.Types.ErrorCode.AccountChanged: return AlgoErrorCode.AccountChanged;
                // Other and Unknown both become UnknownConnectionError, so the terminal cannot
                // tell them apart afterwards. The server's TextMessage is still kept alongside by
                // ToAlgoAccountConnectionError.
                case ConnectionErrorInfo.Types.ErrorCode.Other: return AlgoErrorCode.UnknownConnectionError;

                default: return AlgoErrorCode.UnknownConnectionError;
            }
        }

        /// <summary>
        /// An unlisted connection state is shown as Offline.
        /// </summary>
        public static AlgoConnectionState ToAlgoConnectionState(this AccountModelInfo.Types.ConnectionState state)
        {
            // Two server states fold into one terminal state here, so this mapping has no inverse
            // and none is defined in this class.
            switch (state)
            {
                case AccountModelInfo.Types.ConnectionState.Disconnected: return AlgoConnectionState.Offline;
                case AccountModelInfo.Types.ConnectionState.Connecting: return AlgoConnectionState.Connecting;
                // EstablishingSession reads as Connecting, so both steps before Online look
                // identical on the terminal side.
                case AccountModelInfo.Types.ConnectionState.EstablishingSession: return AlgoConnectionState.Connecting;
                case AccountModelInfo.Types.ConnectionState.Online: return AlgoConnectionState.Online;

                default: return AlgoConnectionState.Offline;
            }
        }

        /// <summary>
        /// Plugins and Reductions are repeated fields and are never null. An empty package yields
        /// empty lists, not null.
        /// </summary>
        public static AlgoPackageInfo ToAlgoPackageInfo(this PackageInfo package)
        {
            if (package == null)
                return null;

            // Plugins and reductions are converted eagerly with ToList. The returned lists are
            // independent snapshots, and any exception from a nested converter surfaces here
            // rather than on later enumeration.
            return new AlgoPackageInfo()
            {
                PackageId = package.PackageId,
                Identity = ToAlgoPackageIdentity(package.Identity),
                IsValid = package.IsValid,
                Plugins = package.Plugins.Select(p => ToAlgoPluginInfo(p)).ToList(),
                Reductions = package.Reductions.Select(r => ToAlgoReductionInfo(r)).ToList(),
                IsLocked = package.IsLocked,
            };
        }

        /// <summary>
        /// Both timestamps are optional message fields. An unset time becomes a null DateTime, and
        /// a set one comes back from Timestamp.ToDateTime with Kind Utc.
        /// </summary>
        public static AlgoPackageIdentity ToAlgoPackageIdentity(this PackageIdentity identity)
        {
            if (identity == null)
                return null;

            return new AlgoPackageIdentity()
            {
                FileName = identity.FileName,
                FilePath = identity.FilePath,
                CreatedUtc = identity.CreatedUtc?.ToDateTime(),
                LastModifiedUtc = identity.LastModifiedUtc?.ToDateTime(),
                Size = identity.Size,
                Hash = identity.Hash,
            };
        }

        /// <summary>
        /// Builds the key and descriptor first, then derives PackageName from the key's packed
        /// package id.
        /// </summary>
        public static AlgoPluginInfo ToAlgoPluginInfo(this PluginInfo pluginInfo)
        {
            if (pluginInfo == null)
                return null;

            // Descriptor_ is the generated property for the message's descriptor field. The
            // protobuf code generator adds the underscore so it does not clash with the static
            // Descriptor property every message has.
            var result = new AlgoPluginInfo()
            {
                Key = ToAlgoPluginKey(pluginInfo.Key),
                Descriptor = ToAlgoPluginDescriptor(pluginInfo.Descriptor_),
            };
            // Declared before the expression because TryUnpack assigns it inside the condition and
            // the true branch reads it. The ?. on packageId also covers a successful unpack that
            // still yields null.
            PackageId packageId;
            // The package name is read from the packed package id only when a key exists and the
            // id unpacks. Otherwise it stays null, and the plugin is still returned.
            result.PackageName = pluginInfo.Key != null && PackageId.TryUnpack(pluginInfo.Key.PackageId, out packageId)
                ? packageId?.PackageName
                : null;
            return result;
        }

        /// <summary>
        /// Inverse of ToPluginKey: both identifiers pass through verbatim, with the package id
        /// still in packed form.
        /// </summary>
        public static AlgoPluginKey ToAlgoPluginKey(this PluginKey key)
        {
            if (key == null)
                return null;

            return new AlgoPluginKey()
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Parameters, inputs and outputs become new lists, so changing the returned descriptor
        /// does not touch the protobuf message.
        /// </summary>
        public static AlgoPluginDescriptor ToAlgoPluginDescriptor(this PluginDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            // Scalar strings and flags are copied as is. The two enums go through ToAlgoPluginType
            // and ToAlgoMetadataErrorCode, and each of the three property lists is converted
            // element by element. Each property's own ErrorCode is separate from this
            // descriptor-level Error.
            return new AlgoPluginDescriptor
            {
                ApiVersionStr = descriptor.ApiVersionStr,
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                Type = ToAlgoPluginType(descriptor.Type),
                Error = ToAlgoMetadataErrorCode(descriptor.Error),
                UiDisplayName = descriptor.UiDisplayName,
                Category = descriptor.Category,
                Version = descriptor.Version,
                Description = descriptor.Description,
                Copyright = descriptor.Copyright,
                Parameters = descriptor.Parameters.Select(p => ToAlgoParameterDescriptor(p)).ToList(),
                Inputs = descriptor.Inputs.Select(p => ToAlgoInputDescriptor(p)).ToList(),
                Outputs = descriptor.Outputs.Select(o => ToAlgoOutputDescriptor(o)).ToList(),
                SetupMainSymbol = descriptor.SetupMainSymbol,
            };
        }


        /// <summary>
        /// The server's Robot is the terminal's TradeBot. Unknown and any unlisted type both read
        /// as UnknownPluginType.
        /// </summary>
        public static AlgoPluginType ToAlgoPluginType(this PluginDescriptor.Types.PluginType type)
        {
            switch (type)
            {
                case PluginDescriptor.Types.PluginType.Unknown: return AlgoPluginType.UnknownPluginType;
                case PluginDescriptor.Types.PluginType.Indicator: return AlgoPluginType.Indicator;
                case PluginDescriptor.Types.PluginType.Robot: return AlgoPluginType.TradeBot;

                default: return AlgoPluginType.UnknownPluginType;
            }
        }

        /// <summary>
        /// Server enum names differ here: NoError maps to NoMetadataError, UnknownError to
        /// UnknownMetadataError and InvalidProperty to HasInvalidProperties. Any other value is
        /// reported as UnknownMetadataError.
        /// </summary>
        public static AlgoMetadataErrorCode ToAlgoMetadataErrorCode(this PluginDescriptor.Types.PluginErrorCode code)
        {
            switch (code)
            {
                case PluginDescriptor.Types.PluginErrorCode.NoError: return AlgoMetadataErrorCode.NoMetadataError;
                case PluginDescriptor.Types.PluginErrorCode.UnknownError: return AlgoMetadataErrorCode.UnknownMetadataError;
                case PluginDescriptor.Types.PluginErrorCode.NoDefaultCtor: return AlgoMetadataErrorCode.NoDefaultCtor;
                case PluginDescriptor.Types.PluginErrorCode.InvalidCtorSignature: return AlgoMetadataErrorCode.InvalidCtorSignature;
                case PluginDescriptor.Types.PluginErrorCode.InvalidProperty: return AlgoMetadataErrorCode.HasInvalidProperties;
                case PluginDescriptor.Types.PluginErrorCode.UnresolvedImports: return AlgoMetadataErrorCode.UnresolvedImports;

                default: return AlgoMetadataErrorCode.UnknownMetadataError;
            }
        }

        /// <summary>
        /// EnumValues is copied into a new List, so the returned descriptor does not share the
        /// message's RepeatedField. File filters are converted one by one.
        /// </summary>
        public static AlgoParameterDescriptor ToAlgoParameterDescriptor(this ParameterDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            // DataType and DefaultValue pass through as the server sends them. No parsing or
            // validation of the default against the type happens here.
            return new AlgoParameterDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = ToAlgoPropertyErrorCode(descriptor.ErrorCode),
                DataType = descriptor.DataType,
                DefaultValue = descriptor.DefaultValue,
                IsRequired = descriptor.IsRequired,
                IsEnum = descriptor.IsEnum,
                EnumValues = new List<string>(descriptor.EnumValues),
                FileFilters = descriptor.FileFilters.Select(f => ToAlgoFileFilterEntry(f)).ToList(),
            };
        }

        /// <summary>
        /// Shared by parameter, input and output descriptors. Unlisted codes map to
        /// UnknownPropertyError.
        /// </summary>
        public static AlgoPropertyErrorCode ToAlgoPropertyErrorCode(this ParameterDescriptor.Types.ParameterErrorCode code)
        {
            // Apart from the no-error and unknown codes, only MultipleDefinitions changes name,
            // becoming MultipleAttributes. The other codes match by name.
            switch (code)
            {
                case ParameterDescriptor.Types.ParameterErrorCode.NoError: return AlgoPropertyErrorCode.NoPropertyError;
                case ParameterDescriptor.Types.ParameterErrorCode.UnknownError: return AlgoPropertyErrorCode.UnknownPropertyError;
                case ParameterDescriptor.Types.ParameterErrorCode.InvalidPluginApi: return AlgoPropertyErrorCode.InvalidPluginApi;
                case ParameterDescriptor.Types.ParameterErrorCode.InvalidDataType: return AlgoPropertyErrorCode.InvalidDataType;
                case ParameterDescriptor.Types.ParameterErrorCode.TypeNotMatchDefaultValueType: return AlgoPropertyErrorCode.TypeNotMatchDefaultValueType;
                case ParameterDescriptor.Types.ParameterErrorCode.InvalidPluginApiVersion: return AlgoPropertyErrorCode.InvalidPluginApiVersion;
                case ParameterDescriptor.Types.ParameterErrorCode.MultipleDefinitions: return AlgoPropertyErrorCode.MultipleAttributes;
                case ParameterDescriptor.Types.ParameterErrorCode.IncompatibleType: return AlgoPropertyErrorCode.IncompatibleType;

                default: return AlgoPropertyErrorCode.UnknownPropertyError;
            }
        }

        /// <summary>
        /// Pairs a display name for a file type with its mask. Both strings pass through unchanged.
        /// </summary>
        public static AlgoFileFilterEntry ToAlgoFileFilterEntry(this FileFilterEntry filterEntry)
        {
            if (filterEntry == null)
                return null;

            return new AlgoFileFilterEntry
            {
                FileTypeName = filterEntry.FileTypeName,
                FileMask = filterEntry.FileMask,
            };
        }

        /// <summary>
        /// DataSeriesBaseTypeFullName is kept as a string, and no type lookup happens during
        /// conversion.
        /// </summary>
        public static AlgoInputDescriptor ToAlgoInputDescriptor(this InputDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            return new AlgoInputDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = ToAlgoPropertyErrorCode(descriptor.ErrorCode),
                DataSeriesBaseTypeFullName = descriptor.DataSeriesBaseTypeFullName,
            };
        }

        /// <summary>
        /// Visual defaults go through the same enum mappers used for configs: ToAlgoLineStyle,
        /// ToAlgoPlotType and ToAlgoOutputTarget. DefaultColorArgb stays a plain integer here,
        /// while config colors are rebuilt with ToWindowsColor.
        /// </summary>
        public static AlgoOutputDescriptor ToAlgoOutputDescriptor(this OutputDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            return new AlgoOutputDescriptor
            {
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                ErrorCode = ToAlgoPropertyErrorCode(descriptor.ErrorCode),
                DataSeriesBaseTypeFullName = descriptor.DataSeriesBaseTypeFullName,
                DefaultThickness = descriptor.DefaultThickness,
                DefaultColorArgb = descriptor.DefaultColorArgb,
                DefaultLineStyle = ToAlgoLineStyle(descriptor.DefaultLineStyle),
                PlotType = ToAlgoPlotType(descriptor.PlotType),
                Target = ToAlgoOutputTarget(descriptor.Target),
                Precision = descriptor.Precision,
                ZeroLine = descriptor.ZeroLine,
                Visibility = descriptor.Visibility,
            };
        }

        /// <summary>
        /// Six server styles fold into four. Example: a server DashDotDot arrives as LinesDots and
        /// goes back through ToLineStyle as DashDot, so DashDotDot and Points do not survive a
        /// round trip.
        /// </summary>
        public static AlgoLineStyle ToAlgoLineStyle(this Metadata.Types.LineStyle style)
        {
            switch (style)
            {
                case Metadata.Types.LineStyle.Solid: return AlgoLineStyle.Solid;
                case Metadata.Types.LineStyle.Dash: return AlgoLineStyle.Lines;
                case Metadata.Types.LineStyle.Dot: return AlgoLineStyle.Dots;
                case Metadata.Types.LineStyle.DashDot: return AlgoLineStyle.LinesDots;
                case Metadata.Types.LineStyle.DashDotDot: return AlgoLineStyle.LinesDots;
                case Metadata.Types.LineStyle.Points: return AlgoLineStyle.Dots;
                default: return AlgoLineStyle.Solid;
            }
        }

        /// <summary>
        /// The server's Dot plot type maps to Points on the terminal side. An unlisted plot type
        /// falls back to Line.
        /// </summary>
        public static AlgoPlotType ToAlgoPlotType(this Metadata.Types.PlotType type)
        {
            switch (type)
            {
                case Metadata.Types.PlotType.Column: return AlgoPlotType.Histogram;
                case Metadata.Types.PlotType.Line: return AlgoPlotType.Line;
                case Metadata.Types.PlotType.Dot: return AlgoPlotType.Points;
                default: return AlgoPlotType.Line;
            }
        }

        /// <summary>
        /// An unlisted target falls back to Overlay; the server's Secondary is the first window.
        /// </summary>
        public static AlgoOutputTarget ToAlgoOutputTarget(this Metadata.Types.OutputTarget target)
        {
            switch (target)
            {
                // Primary and Overlay both become Overlay, so this mapping does not keep them
                // apart.
                case Metadata.Types.OutputTarget.Primary: return AlgoOutputTarget.Overlay;
                case Metadata.Types.OutputTarget.Secondary: return AlgoOutputTarget.Window1;
                case Metadata.Types.OutputTarget.Overlay: return AlgoOutputTarget.Overlay;
                default: return AlgoOutputTarget.Overlay;
            }
        }

        /// <summary>
        /// VeryBig folds into Large. Sent back through ToMarkerSize, Large becomes Big, so VeryBig
        /// is lost on a round trip.
        /// </summary>
        public static AlgoMarkerSize ToAlgoMarkerSize(this Metadata.Types.MarkerSize markerSize)
        {
            switch (markerSize)
            {
                case Metadata.Types.MarkerSize.Small: return AlgoMarkerSize.Small;
                case Metadata.Types.MarkerSize.Normal: return AlgoMarkerSize.Medium;
                case Metadata.Types.MarkerSize.Big: return AlgoMarkerSize.Large;
                case Metadata.Types.MarkerSize.VeryBig: return AlgoMarkerSize.Large;
                default: return AlgoMarkerSize.Small;
            }
        }

        /// <summary>
        /// Same key-plus-descriptor shape as ToAlgoPluginInfo, but no package name is derived from
        /// the key.
        /// </summary>
        public static AlgoReductionInfo ToAlgoReductionInfo(this ReductionInfo info)
        {
            if (info == null)
                return null;

            return new AlgoReductionInfo()
            {
                Key = ToAlgoReductionKey(info.Key),
                Descriptor = ToAlgoReductionDescriptor(info.Descriptor_),
            };
        }

        /// <summary>
        /// Inverse of ToReductionKey: the package and descriptor ids are copied verbatim.
        /// </summary>
        public static AlgoReductionKey ToAlgoReductionKey(this ReductionKey key)
        {
            if (key == null)
                return null;

            return new AlgoReductionKey()
            {
                PackageId = key.PackageId,
                DescriptorId = key.DescriptorId,
            };
        }

        /// <summary>
        /// Type goes through ToAlgoReductionType, which never reads its argument, so every
        /// converted reduction descriptor carries UnknownReductionType whatever the server sent.
        /// </summary>
        public static AlgoReductionDescriptor ToAlgoReductionDescriptor(this ReductionDescriptor descriptor)
        {
            if (descriptor == null)
                return null;

            return new AlgoReductionDescriptor()
            {
                ApiVersionStr = descriptor.ApiVersionStr,
                Id = descriptor.Id,
                DisplayName = descriptor.DisplayName,
                Type = ToAlgoReductionType(descriptor.Type),
            };
        }

        /// <summary>
        /// The server's reduction types (SamePeriod, FittedPeriod, SingleTick, Custom) name none of
        /// the terminal's bar and quote reductions, so each reads as UnknownReductionType.
        /// </summary>
        public static AlgoReductionType ToAlgoReductionType(this ReductionDescriptor.Types.ReductionType type)
        {
            return AlgoReductionType.UnknownReductionType;
        }

        /// <summary>
        /// Config and descriptor reuse the standalone converters. An unset config or descriptor
        /// becomes null, and an unlisted symbol origin inside the config throws out of this method.
        /// </summary>
        public static AlgoPluginModelInfo ToAlgoPluginModelInfo(this PluginModelInfo modelInfo)
        {
            if (modelInfo == null)
                return null;

            return new AlgoPluginModelInfo()
            {
                InstanceId = modelInfo.InstanceId,
                AccountId = modelInfo.AccountId,
                State = ToAlgoPluginState(modelInfo.State),
                FaultMessage = modelInfo.FaultMessage,
                Config = ToAlgoPluginConfig(modelInfo.Config),
                Descriptor = ToAlgoPluginDescriptor(modelInfo.Descriptor_),
            };
        }

        /// <summary>
        /// Restoring reads as Starting, UpgradeFaulted as Faulted and WaitingReconnect as
        /// Reconnecting. An unlisted plugin state is shown as Stopped.
        /// </summary>
        public static AlgoPluginState ToAlgoPluginState(this PluginModelInfo.Types.PluginState state)
        {
            switch (state)
            {
                case PluginModelInfo.Types.PluginState.Stopped: return AlgoPluginState.Stopped;
                case PluginModelInfo.Types.PluginState.Running: return AlgoPluginState.Running;
                case PluginModelInfo.Types.PluginState.Broken: return AlgoPluginState.Broken;
                case PluginModelInfo.Types.PluginState.Faulted: return AlgoPluginState.Faulted;
                case PluginModelInfo.Types.PluginState.UpgradeFaulted: return AlgoPluginState.Faulted;
                case PluginModelInfo.Types.PluginState.Restoring: return AlgoPluginState.Starting;
                case PluginModelInfo.Types.PluginState.WaitingReconnect: return AlgoPluginState.Reconnecting;

                default: return AlgoPluginState.Stopped;
            }
        }

        /// <summary>
        /// Reverse of ToPluginConfig. InstanceId is not coalesced here because a generated protobuf
        /// string reads as an empty string when unset, never null.
        /// </summary>
        public static AlgoPluginConfig ToAlgoPluginConfig(this PluginConfig config)
        {
            if (config == null)
                return null;

            // Properties go through ToAlgoProperty, and the Where filter drops the nulls it
            // returns. A property of a type this code does not list is silently left out rather
            // than failing the whole config.
            return new AlgoPluginConfig()
            {
                Key = ToAlgoPluginKey(config.Key),
                Timeframe = ToAlgoTimeframe(config.Timeframe),
                ModelTimeframe = ToAlgoTimeframe(config.ModelTimeframe),
                MainSymbol = ToAlgoSymbolConfig(config.MainSymbol),
                SelectedMapping = ToAlgoMappingKey(config.SelectedMapping),
                InstanceId = config.InstanceId,
                Permissions = ToAlgoPluginPermissions(config.Permissions),
                Properties = config.Properties.Select(p => ToAlgoProperty(p)).Where(p => p != null).ToList(),
            };
        }

        /// <summary>
        /// Lists the same fourteen pairs as ToTimeframe in reverse, and checked case by case each
        /// maps back to its source. For listed values the two methods are exact inverses.
        /// </summary>
        public static AlgoTimeframe ToAlgoTimeframe(this Feed.Types.Timeframe timeframe)
        {
            switch (timeframe)
            {
                case Feed.Types.Timeframe.S1: return AlgoTimeframe.S1;
                case Feed.Types.Timeframe.S10: return AlgoTimeframe.S10;
                case Feed.Types.Timeframe.M1: return AlgoTimeframe.M1;
                case Feed.Types.Timeframe.M5: return AlgoTimeframe.M5;
                case Feed.Types.Timeframe.M15: return AlgoTimeframe.M15;
                case Feed.Types.Timeframe.M30: return AlgoTimeframe.M30;
                case Feed.Types.Timeframe.H1: return AlgoTimeframe.H1;
                case Feed.Types.Timeframe.H4: return AlgoTimeframe.H4;
                case Feed.Types.Timeframe.D: return AlgoTimeframe.D1;
                case Feed.Types.Timeframe.W: return AlgoTimeframe.W1;
                case Feed.Types.Timeframe.Mn: return AlgoTimeframe.MN1;
                case Feed.Types.Timeframe.TicksVwap: return AlgoTimeframe.TicksVwap;
                case Feed.Types.Timeframe.Ticks: return AlgoTimeframe.Ticks;
                case Feed.Types.Timeframe.TicksLevel2: return AlgoTimeframe.TicksLevel2;

                default: return AlgoTimeframe.TicksVwap;
            }
        }

        /// <summary>
        /// Mirror of ToSymbolConfig: the name is copied, and the origin mapping may throw
        /// ArgumentException.
        /// </summary>
        public static AlgoSymbolConfig ToAlgoSymbolConfig(this SymbolConfig config)
        {
            if (config == null)
                return null;

            return new AlgoSymbolConfig()
            {
                Name = config.Name,
                Origin = ToAlgoSymbolOrigin(config.Origin),
            };
        }

        /// <summary>
        /// Unknown origins throw, the same as ToSymbolOrigin in the other direction.
        /// </summary>
        public static AlgoSymbolOrigin ToAlgoSymbolOrigin(this SymbolConfig.Types.SymbolOrigin origin)
        {
            switch (origin)
            {
                case SymbolConfig.Types.SymbolOrigin.Unknown: return AlgoSymbolOrigin.Unknown;
                case SymbolConfig.Types.SymbolOrigin.Online: return AlgoSymbolOrigin.Online;
                case SymbolConfig.Types.SymbolOrigin.Cache: return AlgoSymbolOrigin.Cache;
                case SymbolConfig.Types.SymbolOrigin.Custom: return AlgoSymbolOrigin.Custom;
                case SymbolConfig.Types.SymbolOrigin.Token: return AlgoSymbolOrigin.Token;

                default:
                    throw new ArgumentException($"Unsupported {nameof(SymbolConfig.Types.SymbolOrigin)} {origin}");
            }
        }

        /// <summary>
        /// Uses the AlgoMappingInfo constructor rather than an initializer. A set mapping whose key
        /// is unset still yields an object, with a null key.
        /// </summary>
        public static AlgoMappingInfo ToAlgoMappingInfo(this MappingInfo mappingInfo)
        {
            if (mappingInfo == null)
                return null;

            return new AlgoMappingInfo(mappingInfo.DisplayName, ToAlgoMappingKey(mappingInfo.Key));
        }

        /// <summary>
        /// Each reduction key converts independently, so either constructor argument can be null
        /// when the server left that reduction unset.
        /// </summary>
        public static AlgoMappingKey ToAlgoMappingKey(this MappingKey key)
        {
            if (key == null)
                return null;

            return new AlgoMappingKey(ToAlgoReductionKey(key.PrimaryReduction), ToAlgoReductionKey(key.SecondaryReduction));
        }

        /// <summary>
        /// Inverse of ToPluginPermissions: both flags are copied straight across.
        /// </summary>
        public static AlgoPluginPermissions ToAlgoPluginPermissions(this PluginPermissions permissions)
        {
            if (permissions == null)
                return null;

            return new AlgoPluginPermissions()
            {
                TradeAllowed = permissions.TradeAllowed,
                Isolated = permissions.Isolated
            };
        }

        /// <summary>
        /// A record without a time keeps TimeUtc null rather than getting a default. A set time
        /// arrives from ToDateTime with Kind Utc.
        /// </summary>
        public static AlgoLogRecordInfo ToAlgoLogRecordInfo(this LogRecordInfo recordInfo)
        {
            if (recordInfo == null)
                return null;

            return new AlgoLogRecordInfo()
            {
                TimeUtc = recordInfo.TimeUtc?.ToDateTime(),
                Severity = ToAlgoLogSeverity(recordInfo.Severity),
                Message = recordInfo.Message,
            };
        }

        /// <summary>
        /// An unlisted severity is logged as Debug.
        /// </summary>
        public static AlgoLogSeverity ToAlgoLogSeverity(this LogRecordInfo.Types.LogSeverity severity)
        {
            // No listed case returns Debug, so Debug comes only from the default branch, which
            // also catches any server severity not listed here.
            switch (severity)
            {
                case LogRecordInfo.Types.LogSeverity.Alert: return AlgoLogSeverity.Alert;
                case LogRecordInfo.Types.LogSeverity.Error: return AlgoLogSeverity.Error;
                case LogRecordInfo.Types.LogSeverity.Trade: return AlgoLogSeverity.Trade;
                case LogRecordInfo.Types.LogSeverity.Info: return AlgoLogSeverity.Info;
                case LogRecordInfo.Types.LogSeverity.TradeSuccess: return AlgoLogSeverity.TradeSuccess;
                case LogRecordInfo.Types.LogSeverity.TradeFail: return AlgoLogSeverity.TradeFail;
                case LogRecordInfo.Types.LogSeverity.Custom: return AlgoLogSeverity.Custom;

                default: return AlgoLogSeverity.Debug;
            }
        }

        /// <summary>
        /// Tries each known packed type in turn. An Any that matches none of them returns null and
        /// is filtered out by callers. Unlike the other converters, a null Any is not checked here.
        /// </summary>
        public static AlgoPropertyConfig ToAlgoProperty(this Any property)
        {
            // Each check compares the Any's type URL with one message descriptor, and Unpack runs
            // only after a matching Is, so it is never asked for a mismatched type. The checks are
            // mutually exclusive, so their order changes only how many checks run.
            if (property.Is(BoolParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<BoolParameterConfig>());
            if (property.Is(Int32ParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<Int32ParameterConfig>());
            if (property.Is(NullableInt32ParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<NullableInt32ParameterConfig>());
            if (property.Is(DoubleParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<DoubleParameterConfig>());
            if (property.Is(NullableDoubleParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<NullableDoubleParameterConfig>());
            if (property.Is(StringParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<StringParameterConfig>());
            if (property.Is(EnumParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<EnumParameterConfig>());
            if (property.Is(FileParameterConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<FileParameterConfig>());
            if (property.Is(BarToBarInputConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<BarToBarInputConfig>());
            if (property.Is(BarToDoubleInputConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<BarToDoubleInputConfig>());
            if (property.Is(ColoredLineOutputConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<ColoredLineOutputConfig>());
            if (property.Is(MarkerSeriesOutputConfig.Descriptor))
                return ToAlgoPropertyConverted(property.Unpack<MarkerSeriesOutputConfig>());

            // Reached for an Any whose type none of the checks above match. Callers such as
            // ToAlgoPluginConfig filter these nulls out.
            return null;
        }

        /// <summary>
        /// Each private overload builds one terminal config from one unpacked message. In
        /// ToAlgoProperty, overload resolution on the static type of Unpack's result picks the
        /// right overload.
        /// </summary>
        private static AlgoBoolParameterConfig ToAlgoPropertyConverted(this BoolParameterConfig par)
        {
            // Built by property assignment rather than an initializer. Every overload below sets
            // Id from PropertyId first.
            var result = new AlgoBoolParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoInt32ParameterConfig ToAlgoPropertyConverted(this Int32ParameterConfig par)
        {
            var result = new AlgoInt32ParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoNullableInt32ParameterConfig ToAlgoPropertyConverted(this NullableInt32ParameterConfig par)
        {
            var result = new AlgoNullableInt32ParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoDoubleParameterConfig ToAlgoPropertyConverted(this DoubleParameterConfig par)
        {
            var result = new AlgoDoubleParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoNullableDoubleParameterConfig ToAlgoPropertyConverted(this NullableDoubleParameterConfig par)
        {
            var result = new AlgoNullableDoubleParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoStringParameterConfig ToAlgoPropertyConverted(this StringParameterConfig par)
        {
            var result = new AlgoStringParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        private static AlgoEnumParameterConfig ToAlgoPropertyConverted(this EnumParameterConfig par)
        {
            var result = new AlgoEnumParameterConfig();
            result.Id = par.PropertyId;
            result.Value = par.Value;
            return result;
        }

        /// <summary>
        /// Only FileName crosses, matching the single field ToPackedProperty sends for file
        /// parameters.
        /// </summary>
        private static AlgoFileParameterConfig ToAlgoPropertyConverted(this FileParameterConfig par)
        {
            var result = new AlgoFileParameterConfig();
            result.Id = par.PropertyId;
            result.FileName = par.FileName;
            return result;
        }

        /// <summary>
        /// Symbol and mapping go through the same null-passing converters as top-level configs, so
        /// an unset input symbol stays null and an unlisted origin throws.
        /// </summary>
        private static AlgoBarToBarInputConfig ToAlgoPropertyConverted(this BarToBarInputConfig input)
        {
            var result = new AlgoBarToBarInputConfig();
            result.Id = input.PropertyId;
            result.SelectedSymbol = ToAlgoSymbolConfig(input.SelectedSymbol);
            result.SelectedMapping = ToAlgoMappingKey(input.SelectedMapping);
            return result;
        }

        /// <summary>
        /// Same steps as the bar-to-bar input, with only the result type different. Each input type
        /// needs its own branch here and its own case in ToPackedProperty.
        /// </summary>
        private static AlgoBarToDoubleInputConfig ToAlgoPropertyConverted(this BarToDoubleInputConfig input)
        {
            var result = new AlgoBarToDoubleInputConfig();
            result.Id = input.PropertyId;
            result.SelectedSymbol = ToAlgoSymbolConfig(input.SelectedSymbol);
            result.SelectedMapping = ToAlgoMappingKey(input.SelectedMapping);
            return result;
        }

        /// <summary>
        /// Rebuilds a line output field by field. LineStyle passes through ToAlgoLineStyle, so a
        /// server DashDotDot style lands as LinesDots.
        /// </summary>
        private static AlgoColoredLineOutputConfig ToAlgoPropertyConverted(this ColoredLineOutputConfig output)
        {
            var result = new AlgoColoredLineOutputConfig();
            result.Id = output.PropertyId;
            result.IsEnabled = output.IsEnabled;
            // Same ARGB layout as the outgoing conversion, so colors come through a round trip
            // unchanged.
            result.LineColor = output.LineColorArgb.ToWindowsColor();
            result.LineThickness = output.LineThickness;
            result.LineStyle = ToAlgoLineStyle(output.LineStyle);
            return result;
        }

        /// <summary>
        /// Marker size passes through ToAlgoMarkerSize, so a server VeryBig size lands as Large.
        /// </summary>
        private static AlgoMarkerSeriesOutputConfig ToAlgoPropertyConverted(this MarkerSeriesOutputConfig output)
        {
            var result = new AlgoMarkerSeriesOutputConfig();
            result.Id = output.PropertyId;
            result.IsEnabled = output.IsEnabled;
            result.LineColor = output.LineColorArgb.ToWindowsColor();
            result.LineThickness = output.LineThickness;
            result.MarkerSize = ToAlgoMarkerSize(output.MarkerSize);
            return result;
        }

        /// <summary>
        /// Thicknesses are plain integers copied into a new list. The enum lists are mapped element
        /// by element with the same fallbacks, so two server values can collapse into duplicates;
        /// for example, DashDot and DashDotDot both become LinesDots.
        /// </summary>
        public static AlgoApiMetadataInfo ToAlgoApiMetadataInfo(this ApiMetadataInfo metadataInfo)
        {
            if (metadataInfo == null)
                return null;

            return new AlgoApiMetadataInfo()
            {
                TimeFrames = metadataInfo.TimeFrames.Select(f => ToAlgoTimeframe(f)).ToList(),
                LineStyles = metadataInfo.LineStyles.Select(s => ToAlgoLineStyle(s)).ToList(),
                Thicknesses = new List<int>(metadataInfo.Thicknesses),
                MarkerSizes = metadataInfo.MarkerSizes.Select(s => ToAlgoMarkerSize(s)).ToList(),
            };
        }

        /// <summary>
        /// The two mapping lists come from repeated fields, so they are always present, possibly
        /// empty. The two defaults are optional messages, and an unset default becomes null.
        /// </summary>
        public static AlgoMappingCollectionInfo ToAlgoMappingCollectionInfo(this MappingCollectionInfo mappingCollectionInfo)
        {
            if (mappingCollectionInfo == null)
                return null;

            return new AlgoMappingCollectionInfo()
            {
                BarToBarMappings = mappingCollectionInfo.BarToBarMappings.Select(m => ToAlgoMappingInfo(m)).ToList(),
                BarToDoubleMappings = mappingCollectionInfo.BarToDoubleMappings.Select(m => ToAlgoMappingInfo(m)).ToList(),
                DefaultBarToBarMapping = ToAlgoMappingInfo(mappingCollectionInfo.DefaultBarToBarMapping),
                DefaultBarToDoubleMapping = ToAlgoMappingInfo(mappingCollectionInfo.DefaultBarToDoubleMapping),
            };
        }

        /// <summary>
        /// DefaultTimeFrame is an enum and always yields a value, falling back to TicksVwap if
        /// unlisted. The default symbol and mapping may be null.
        /// </summary>
        public static AlgoSetupContextInfo ToAlgoSetupContextInfo(this SetupContextInfo setupContext)
        {
            if (setupContext == null)
                return null;

            return new AlgoSetupContextInfo()
            {
                DefaultTimeFrame = ToAlgoTimeframe(setupContext.DefaultTimeFrame),
                DefaultSymbol = ToAlgoSymbolConfig(setupContext.DefaultSymbol),
                DefaultMapping = ToAlgoMappingKey(setupContext.DefaultMapping),
            };
        }

        /// <summary>
        /// Symbols are converted eagerly with ToList, so an unlisted origin on any one symbol
        /// throws and aborts the whole conversion.
        /// </summary>
        public static AlgoAccountMetadataInfo ToAlgoAccountMetadataInfo(this AccountMetadataInfo accountMetadata)
        {
            if (accountMetadata == null)
                return null;

            return new AlgoAccountMetadataInfo()
            {
                AccountId = accountMetadata.AccountId,
                Symbols = accountMetadata.Symbols.Select(s => ToAlgoSymbolConfig(s)).ToList(),
                DefaultSymbol = ToAlgoSymbolConfig(accountMetadata.DefaultSymbol),
            };
        }

        /// <summary>
        /// The folder id mapping throws for unlisted ids, so an unknown folder fails the whole
        /// conversion instead of returning partial info. Files are converted one by one through
        /// ToAlogPluginFileInfo.
        /// </summary>
        public static AlgoPluginFolderInfo ToAlgoPluginFolderInfo(this PluginFolderInfo folderInfo)
        {
            if (folderInfo == null)
                return null;

            return new AlgoPluginFolderInfo()
            {
                PluginId = folderInfo.PluginId,
                FolderId = ToAlgoPluginFolderId(folderInfo.FolderId),
                Path = folderInfo.Path,
                Files = folderInfo.Files.Select(f => ToAlogPluginFileInfo(f)).ToList(),
            };
        }

        /// <summary>
        /// An unknown folder id throws, mirroring ToPluginFolderId.
        /// </summary>
        public static AlgoPluginFolderId ToAlgoPluginFolderId(this PluginFolderInfo.Types.PluginFolderId folderId)
        {
            switch (folderId)
            {
                case PluginFolderInfo.Types.PluginFolderId.AlgoData: return AlgoPluginFolderId.AlgoData;
                case PluginFolderInfo.Types.PluginFolderId.BotLogs: return AlgoPluginFolderId.BotLogs;
                default:
                    throw new ArgumentException($"Unsupported {nameof(PluginFolderInfo.Types.PluginFolderId)} {folderId}");
            }
        }

        /// <summary>
        /// Copies only the name and size of one file.
        /// </summary>
        public static AlogPluginFileInfo ToAlogPluginFileInfo(this PluginFileInfo fileInfo)
        {
            if (fileInfo == null)
                return null;

            return new AlogPluginFileInfo()
            {
                Name = fileInfo.Name,
                Size = fileInfo.Size
            };
        }

        /// <summary>
        /// The server name is not part of the alert record. The caller supplies it so the alert can
        /// be shown as coming from that server.
        /// </summary>
        public static AlgoAlertUpdate ToAlgoServerAlertUpdate(this AlertRecordInfo alert, string serverName)
        {
            if (alert == null)
                return null;

            // Alerts built here are always tagged with the Server source. A missing time stays
            // null.
            return new AlgoAlertUpdate(AlgoAlertSource.AlgoServer, serverName, alert.PluginId, alert.TimeUtc?.ToDateTime(), alert.Message);
        }
    }
}
