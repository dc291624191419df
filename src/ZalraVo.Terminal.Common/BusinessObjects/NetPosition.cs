using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// The position of a net account in one symbol. Buy and sell volumes net out into Volume and
    /// Side.
    /// </summary>
    public class NetPosition
    {
        public string PosID { get; set; }

        public Symbol Symbol { get; set; }

        public bool IsUnknownSymbol { get; set; }

        public double BuyVolume { get; set; }

        public double SellVolume { get; set; }

        public double? BuyPrice { get; set; }

        public double? SellPrice { get; set; }

        public double SettlementPrice { get; set; }

        public double Commission { get; set; }

        public double AgentCommission { get; set; }

        public double? Rebate { get; set; }

        public double Swap { get; set; }

        public double? Profit { get; set; }

        public double? Margin { get; set; }

        public double? CurrentBestAsk { get; set; }

        public double? CurrentBestBid { get; set; }

        public DateTime? PosCreated { get; set; }

        public DateTime? PosModified { get; set; }

        /// <summary>
        /// The net volume, always positive; Side tells its direction.
        /// </summary>
        public double Volume => Math.Abs(BuyVolume - SellVolume);

        /// <summary>
        /// Buy when the buy volume outweighs the sell volume, otherwise Sell.
        /// </summary>
        public OrderSide Side => BuyVolume > SellVolume ? OrderSide.Buy : OrderSide.Sell;

        /// <summary>
        /// A position whose buy and sell volumes cancel out is closed.
        /// </summary>
        public bool IsEmpty => Volume == 0;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as NetPosition;
            if (other == null)
                return false;

            return PosID == other.PosID
                && Symbol?.UniqueName == other.Symbol?.UniqueName
                && IsUnknownSymbol == other.IsUnknownSymbol
                && BuyVolume == other.BuyVolume
                && SellVolume == other.SellVolume
                && BuyPrice == other.BuyPrice
                && SellPrice == other.SellPrice
                && SettlementPrice == other.SettlementPrice
                && Commission == other.Commission
                && AgentCommission == other.AgentCommission
                && Rebate == other.Rebate
                && Swap == other.Swap
                && Profit == other.Profit
                && Margin == other.Margin
                && CurrentBestAsk == other.CurrentBestAsk
                && CurrentBestBid == other.CurrentBestBid
                && PosCreated == other.PosCreated
                && PosModified == other.PosModified;
        }

        public override int GetHashCode()
        {
            return Symbol?.UniqueName?.GetHashCode() ?? 0;
        }
    }
}
