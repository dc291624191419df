/*
 * Declares the WCF operations a client uses to update an application. It can query the latest or
 * forced versions, fetch the file list and download files in chunks. Files can be prepared
 * asynchronously: StartPreparingUpdateFiles returns a ticket, GetPreparingUpdateStatus is polled
 * with it until the job completes or fails, and then GetApplicationFiles is called, as the
 * obsolete notice says. ClearPreparingUpdateStatus takes the same ticket.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateServiceContract
{
    [ServiceContract]
    public interface IUpdateService
    {
        [OperationContract]
        string GetLastVersion(string applicationType);
        
        [Obsolete("Use StartPreparingUpdateFiles/GetPreparingUpdateStatus/GetApplicationFiles")]
        [OperationContract]
        List<FileDescriptor> GetApplicationFiles(string applicationType, string version);

        /// <summary>
        /// Returns up to length bytes of the named file, starting at byte position. Because both
        /// values are int, offsets cannot go past about 2 GiB.
        /// </summary>
        [OperationContract]
        byte[] GetFilePart(string fileName, int position, int length);

        [OperationContract]
        VersionInfo GetLastVersionInfo(string applicationType);

        [OperationContract]
        List<VersionInfo> GetLastVersions(string applicationType, int versionsCount);

        [OperationContract]
        string GetLastForcedVersion(string applicationType);

        [OperationContract]
        VersionInfo GetLastForcedVersionInfo(string applicationType);

        [OperationContract]
        bool IsUpdateReady(string applicationType, string version);

		[OperationContract]
		string StartPreparingUpdateFiles(string applicationType, string version);
		
		[OperationContract]
		AsyncProcessResult GetPreparingUpdateStatus(string ticket);

		[OperationContract]
		void ClearPreparingUpdateStatus(string ticket);

		[OperationContract]
		string GetServiceVersion();
    }
}
