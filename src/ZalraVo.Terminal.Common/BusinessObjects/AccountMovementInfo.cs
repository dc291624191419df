/*
 * Describes one account balance movement, giving its type, amount, resulting balance, currency and
 * comment, as a data contract.
 */
using System;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
	[Obsolete, DataContract]
	public class AccountMovementInfo
	{
		[DataMember]
		public AccMovementTypes MoveType { get; set; }

		[DataMember]
		public decimal Amount { get; set; }

		[DataMember]
		public decimal Balance { get; set; }

		[DataMember]
		public string Currency { get; set; }

		[DataMember]
		public string Comment { get; set; }
	}
}
