// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: a plugin's quote and bar subscriptions, changed with the Domain's subscription updates.
using System;
using System.Collections.Generic;
using ZalraVo.Algo.Domain;

namespace ZalraVo.Algo.Core.Subscriptions
{
    public interface IQuoteSub : IDisposable
    {
        IDisposable AddHandler(Action<QuoteInfo> handler);
        void Modify(QuoteSubUpdate update);
        void Modify(List<QuoteSubUpdate> updates);
    }

    public interface IBarSub : IDisposable
    {
        IDisposable AddHandler(Action<BarUpdate> handler);
        void Modify(BarSubUpdate update);
        void Modify(List<BarSubUpdate> updates);
    }
}
