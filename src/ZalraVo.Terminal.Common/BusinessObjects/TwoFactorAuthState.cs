/*
 * Holds a two-factor authentication reason, its text and an expiry time, starting at reason None
 * with a default expiry.
 */
using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
  public class TwoFactorAuthState
  {
    public TwoFactorClientReason Reason { get; set; }
    public string Text { get; set; }
    public DateTime Expire { get; set; }

    public TwoFactorAuthState()
    {
      Reason = TwoFactorClientReason.None;
    }

    public override string ToString()
    {
      return $"Reason={Reason}, Expire={Expire}, Text={Text}";
    }
  }
}
