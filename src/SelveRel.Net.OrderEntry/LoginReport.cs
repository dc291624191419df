/*
 * Typed view over the login report message, whose only field is the TwoFactorLogin boolean at byte
 * offset 8. It is built fresh from Info.LoginReport or by wrapping a matching info and data pair,
 * and converts implicitly to Message.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public struct LoginReport
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(LoginReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public LoginReport(int i)
        {
            info_ = SelveRel.Net.OrderEntry.Info.LoginReport;
            data_ = SelveRel.Net.OrderEntry.Info.LoginReport.CreateData();
        }

        public LoginReport(MessageInfo info, MessageData data)
        {
            // Wrapping data whose info is not Info.LoginReport throws here, before the flag can be
            // read.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.LoginReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public Boolean TwoFactorLogin
        {
            get { return data_.GetBool(8); }
            set { data_.SetBool(8, value); }
        }

        public MessageInfo Info => info_;

        public MessageData Data => data_;

        public LoginReport Clone()
        {
            // The clone keeps the same info_, so the type check in the wrapping constructor
            // passes.
            var d = data_.Clone();
            return new LoginReport(info_, d);
        }

        public void Reset()
        {
            // Resets the data to the MinSize recorded in info_.
            data_.Reset(info_.MinSize);
        }

        public override String ToString()
        {
            return data_.ToString(info_);
        }
    }
}
