/*
 * Builds a business adapter and its starting property set from a BusinessAdapterType value.
 * CreateAdapter picks the concrete adapter class and CreateDefaultProperties supplies the matching
 * defaults. Only the Fdk branch receives the certificate callback. Any enum value other than Fdk
 * or FdkOffline makes either method throw InvalidEnumArgumentException, with the value's name as
 * the message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZalraVo.Terminal.BusinessAdapter.FDKOfflineSource;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public class BusinessAdapterFactory
    {
        /// <summary>
        /// The callback is optional and defaults to null. It reaches only the Fdk adapter; the
        /// FdkOffline branch never passes it on.
        /// </summary>
        public static IBusinessAdapter CreateAdapter(BusinessAdapterType baType, IProperties<BusinesAdapterProperty> baProperties, GetSolutionOnInvalidCertificateCallBackHandler getSolutionOnInvalidCertificateCallBack = null)
        {
            switch (baType)
            {
                case BusinessAdapterType.Fdk:
                    return new FdkBusinessAdapter(baProperties, getSolutionOnInvalidCertificateCallBack);
                case BusinessAdapterType.FdkOffline:
                    return new FdkLocalStorageBusinessAdapter(baProperties);
                default:
                    throw new InvalidEnumArgumentException(baType.ToString());
            }
        }

        public static IProperties<BusinesAdapterProperty> CreateDefaultProperties(BusinessAdapterType baType)
        {
            switch (baType)
            {
                case BusinessAdapterType.Fdk:
                    // Fdk defaults are local trade time, a secure connection and NTFS history
                    // storage. The new dictionary is handed to BusinessAdapterProperties as is,
                    // and the caller can change any entry later through Set.
                    return new BusinessAdapterProperties(new Dictionary<BusinesAdapterProperty, dynamic>
                    {
                        { BusinesAdapterProperty.TradeTimeKind , TradeTimeKind.Local},
                        { BusinesAdapterProperty.LogPath, "FKD" },
                        { BusinesAdapterProperty.IsSecureConnection , true },
                        { BusinesAdapterProperty.ExcludeMessagesFromLogs , "W" },
                        { BusinesAdapterProperty.StorageType , HistoryStorageType.Ntfs }
                    });
                case BusinessAdapterType.FdkOffline:
                    // FdkOffline starts empty, so every Get returns null until a value is Set.
                    return new BusinessAdapterProperties();
                default:
                    throw new InvalidEnumArgumentException(baType.ToString());
            }
        }
    }
}
