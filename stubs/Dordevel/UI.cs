// Stand-in for the studio's screen framework (Dordevel.UI). A screen is found in the scene or
// instantiated from Resources/<TypeName>.json and initialised once; a screen replaces the current
// one, a popup opens over it, and OnBackPressed closes it and returns to the screen below.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dordevel.UI
{
    public abstract class AbstractScreen : MonoBehaviour
    {
        public virtual void Init() { }
        public virtual void Show(object[] args = null) => gameObject.SetActive(true);

        public virtual void Hide(Action onHideCallback)
        {
            gameObject.SetActive(false);
            onHideCallback?.Invoke();
        }

        public virtual void InstantShow() => gameObject.SetActive(true);
        public virtual void InstantHide() => gameObject.SetActive(false);
        public virtual void OnBackPressed() => ScreenController.Close(this);
    }

    public abstract class AbstractPopup : AbstractScreen { }

    public abstract class AbstractPanel : MonoBehaviour { }

    public static class ScreenController
    {
        private static readonly Dictionary<Type, AbstractScreen> screens = new Dictionary<Type, AbstractScreen>();
        private static readonly List<AbstractScreen> open = new List<AbstractScreen>();

        public static void Show<T>(object[] args = null) where T : AbstractScreen
        {
            open.RemoveAll(s => s == null);
            if (!screens.TryGetValue(typeof(T), out AbstractScreen screen) || screen == null)
            {
                screen = Object.FindObjectOfType<T>() ?? Object.Instantiate(Resources.Load<T>(typeof(T).Name));
                screens[typeof(T)] = screen;
                screen.Init();
            }
            open.Remove(screen);
            if (!(screen is AbstractPopup))
                foreach (AbstractScreen s in open.ToList())
                {
                    s.Hide(null);
                    if (s is AbstractPopup) open.Remove(s);
                }
            open.Add(screen);
            screen.Show(args);
        }

        internal static void Close(AbstractScreen screen)
        {
            screen.Hide(null);
            open.Remove(screen);
            open.RemoveAll(s => s == null);
            if (!(screen is AbstractPopup) && open.LastOrDefault(s => !(s is AbstractPopup)) is AbstractScreen below)
                below.Show();
        }
    }
}
