/*
 * Handles a registration result passed in as JSON: it raises RegistrationCompleted, then sends a
 * LoginMessage built from the login, password and server fields through the DevExpress default
 * messenger.
 */
using System;
using DevExpress.Mvvm;
using ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Models;

namespace ZalraVo.Terminal.PagesCollection.ServiceWizardDialogs.Helpers
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class RegistrationWizardHelper
    {
        public event Action RegistrationCompleted;
        public void OnRegistrationComplete(string jsonData)
        {
            // Because the JSON is parsed dynamically, missing fields come through as null;
            // malformed JSON throws before either notification is sent.
            dynamic data = Newtonsoft.Json.JsonConvert.DeserializeObject(jsonData);

            RegistrationCompleted?.Invoke();
            Messenger.Default.Send(new LoginMessage
            {
                Login = data.login,
                Password = data.password,
                ServerName = data.server,
            });
        }
    }
}
