/*
 * Copies a LoginInfo's server address, login name and password into a flat request object.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.AlertService
{
  public class LoginPostMessage
  {
    public LoginPostMessage(LoginInfo login)
    {
      // A missing server leaves Tts null instead of throwing.
      Tts = login.Server?.Address;
      Login = login.Login;
      Password = login.GetPassword();
    }

    public string Tts { get; set; }
    public string Login { get; set; }
    public string Password { get; set; }
  }
}
