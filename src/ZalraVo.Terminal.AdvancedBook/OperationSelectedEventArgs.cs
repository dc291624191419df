/*
 * Carries an event payload that pairs a book operation with its trading data and two click flags,
 * all fixed once constructed.
 */
using System;

namespace ZalraVo.Terminal.AdvancedBook
{
    public class OperationSelectedEventArgs : EventArgs
    {
        public BookOperation Operation { get; private set; }

        public BookTradingData TradingData { get; private set; }

        public bool IsOneClick { get; private set; }

        public bool IsDoubleClick { get; private set; }

        /// <summary>
        /// The click flags default to false when omitted; op and td are stored as given.
        /// </summary>
        public OperationSelectedEventArgs(BookOperation op, BookTradingData td, bool isOneClick = false, bool isDoubleClick = false)
        {
            Operation = op;
            TradingData = td;
            IsOneClick = isOneClick;
            IsDoubleClick = isDoubleClick;
        }
    }
}
