using System;
using System.Threading;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// Контекст сервера/клиента.
    /// </summary>
    public abstract class Context : IDisposable
    {
        /// <summary>
        /// Null when the context is not waitable.
        /// </summary>
        private readonly AutoResetEvent _event;

        /// <summary>
        /// Пользовательские данные, ассоциированные с контекстом.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Ожидаемый контекст?
        /// </summary>
        public bool Waitable => _event != null;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="waitable">Является ли контекст ожидаемым.</param>
        protected Context(bool waitable)
        {
            if (waitable)
                _event = new AutoResetEvent(false);
        }

        /// <summary>
        /// Close and Dispose both release the same handle; calling both is harmless.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _event?.Close();
                _event?.Dispose();
            }
        }

        /// <summary>
        /// Освобождает ресурсы контекста.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears a pending signal, so a later Wait blocks until the next Complete.
        /// </summary>
        public void Reset()
        {
            _event?.Reset();
        }

        /// <summary>
        /// AutoResetEvent releases a single waiter and then resets itself.
        /// </summary>
        public void Complete()
        {
            _event?.Set();
        }

        /// <summary>
        /// Ждать окончания обработки сообщения сервером/клиентом в течении указанного времени.
        /// </summary>
        /// <param name="timeout">Время ожидания в миллисекундах.</param>
        public bool Wait(int timeout)
        {
            if (_event != null)
                return _event.WaitOne(timeout);

            // Thrown only for contexts created with waitable set to false.
            throw new Exception("Context is not waitable");
        }
    }
}
