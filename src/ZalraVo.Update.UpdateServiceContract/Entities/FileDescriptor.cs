/*
 * Describes one file of an application version for the update contract. It holds the relative
 * path, size and check code, and optionally a server path and packed size. Only the private fields
 * are serialized, and the properties just read them back.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Update.UpdateServiceContract.Entities
{
	[DataContract]
	public class FileDescriptor
	{
		[DataMember]
		private readonly long _size;
		[DataMember]
		private readonly string _relativePath;
		[DataMember]
		private readonly string _checkCode;
		[DataMember]
		private readonly string _serverPath;
		[DataMember]
		private readonly long _packedSize;

		public FileDescriptor(string relativePath, long size, string checkCode, string serverPath, long packedSize)
		{
			_relativePath = relativePath;
			_size = size;
			_checkCode = checkCode;
			_serverPath = serverPath;
			_packedSize = packedSize;
		}

        /// <summary>
        /// Leaves the server path null and the packed size zero.
        /// </summary>
        public FileDescriptor(string relativePath, long size, string checkCode)
        {
            _relativePath = relativePath;
            _size = size;
            _checkCode = checkCode;
        }

		public long PackedSize
		{
			get { return _packedSize; }
		}
		
		public string CheckCode
		{
			get { return _checkCode; }
		}
		
		public string ServerPath
		{
			get { return _serverPath; }
		}
		
		public string RelativePath
		{
			get { return _relativePath; }
		}
		
		public long Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Compares relative paths only, ordinally and case-sensitively. An empty or null path on
		/// this instance never matches, and a null argument throws when its path is read.
		/// </summary>
		public bool Equals(FileDescriptor fileDescriptor)
		{
			if (string.IsNullOrEmpty(_relativePath))
				return false;

			return _relativePath.Equals(fileDescriptor.RelativePath);
		}
	}
}
