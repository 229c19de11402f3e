using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.UI;

namespace Default
{
    /// <summary>
    /// Checks the network before an action that needs it (the Action in args[0]). With the network
    /// reachable the popup closes and runs the action; otherwise it stays open with its message.
    /// </summary>
    public class CheckConnectionPopup : AbstractPopup
    {
        [SerializeField] private Text message;

        public override void Show(object[] args = null)
        {
            base.Show(args);
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                message.text = Localizator.s("no_connection");
                return;
            }
            OnBackPressed();
            (args[0] as Action)?.Invoke();
        }
    }
}
