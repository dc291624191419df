namespace ZalraVo.Terminal.Common.Interfaces
{
    /// <summary>
    /// Interface that the file progress listner must implement
    /// </summary>
    public interface IAlgoFileProgressListener
    {
        /// <summary>
        /// File progress initializer
        /// </summary>
        /// <param name="initialProgress">Initial progress to init</param>
        void Init(long initialProgress);

        /// <summary>
        /// Increment file progress value
        /// </summary>
        /// <param name="progressValue">A progress value that needed to increment</param>
        void IncrementProgress(long progressValue);
    }
}
