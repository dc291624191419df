/*
 * Carries the state of a background job as a WCF data contract. A result either reports progress,
 * with a status text and a done flag, or reports a failure, with an error text.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Update.UpdateServiceContract.Entities
{
    [DataContract]
    public class AsyncProcessResult
    {
        /// <summary>
        /// The private fields, not the properties, are serialized, so these field names make up the
        /// wire format.
        /// </summary>
        [DataMember]
        private readonly string _error;
        [DataMember]
        private readonly string _status;
        [DataMember]
        private readonly bool _isComplete;
        [DataMember]
        private readonly bool _isFailed;

        /// <summary>
        /// A progress result is never failed, and its error text stays null.
        /// </summary>
        public AsyncProcessResult(string status, bool isComplete)
        {
            _status = status;
            _isComplete = isComplete;
            _isFailed = false;
        }

        /// <summary>
        /// A failed result is never complete, and its status text stays null.
        /// </summary>
        public AsyncProcessResult(string error)
        {
            _error = error;
            _isFailed = true;
            _isComplete = false;
        }

        public string Status
        {
            get => _status;
        }

        public bool IsComplete
        {
            get => _isComplete;
        }

        public string Error
        {
            get => _error;
        }

        public bool IsFailed
        {
            get => _isFailed;
        }
    }
}
