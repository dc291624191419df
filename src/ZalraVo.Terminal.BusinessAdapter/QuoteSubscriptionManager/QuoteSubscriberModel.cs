/*
 * Holds one subscriber's quote settings: depth, real-time flag and frequency priority. It can be
 * built directly or copied from a module request, and only the request form records the module
 * name.
 */
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;

namespace ZalraVo.Terminal.BusinessAdapter.QuoteSubscriptionManager
{
    public class QuoteSubscriberModel
    {
        public QuoteSubscriberModel(IQuoteSubscriber quoteSubscriber, int depth, bool isRealTime, int frequencyPriority)
        {
            QuoteSubscriber = quoteSubscriber;
            Depth = depth;
            IsRealTime = isRealTime;
            FrequencyPriority = frequencyPriority;
        }

        public QuoteSubscriberModel(ModuleQuoteSubscribeRequest request)
        {
            QuoteSubscriber = request.QuoteSubscriber;
            Depth = request.Depth;
            IsRealTime = request.IsRealTime;
            FrequencyPriority = request.FrequencyPriority;
            // The enum is stored as text, so ToString and logs show the module name. The other
            // constructor leaves it null.
            ModuleName = request.ModuleName.ToString();
        }

        public IQuoteSubscriber QuoteSubscriber { get; private set; }
        public int Depth { get; set; }
        /// <summary>
        /// Fixed at construction, while Depth and FrequencyPriority can be changed later.
        /// </summary>
        public bool IsRealTime { get; }
        public int FrequencyPriority { get; set; }
        public string ModuleName { get; set; }

        internal void Reset()
        {
            // Drops the subscriber reference but keeps the settings, so ToString still works
            // afterwards.
            QuoteSubscriber = null;
        }

        public override string ToString()
        {
            return $"{ModuleName}, depth = {Depth}, IsRealTime = {IsRealTime}, FrequencyPriority = {FrequencyPriority}";
        }
    }
}
