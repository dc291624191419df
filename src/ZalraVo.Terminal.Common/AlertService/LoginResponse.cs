/*
 * Carries a token together with the moment it expires.
 */
using System;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class LoginResponse
  {
    public string Token { get; set; }
    public DateTime Expires { get; set; }
  }
}
