/*
 * Keeps the set of UI screens on show and which one is on top, leaving the finding, showing,
 * hiding and fading of the actual objects to subclasses through the abstract members. ShowScreen,
 * RemoveScreen and RemoveAllScreens first call SetupScreens, which on first use builds screenlist
 * from the constant fields of ScreenList, finds each object by name and then hides them all
 * instantly. currentScreens acts as a stack: ShowScreen appends, RemoveTopScreen takes the last
 * entry, and removals drop the first entry with a matching name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Domain;
using System.Reflection;

namespace Services
{
    public abstract class ScreenService<T> : IScreenService
    {
        /// <summary>
        /// Screens currently on the stack, oldest first; the last entry is treated as the top
        /// screen.
        /// </summary>
        protected IList<T> currentScreens { get; set; }
        /// <summary>
        /// Name to object map, built once; it holds only names that FindObjectByName resolved and
        /// that are not in the non-screen list.
        /// </summary>
        protected IDictionary<string, T> screenlist { get; set; }

        public float FadeTime = 0.2f;
        private int times = 0;

        protected ScreenService()
        {
        }

        public virtual object GetScreen(GameState gs, string name)
        {
            return FindObjectByName(gs, name);
        }

        public virtual IList<string> GetNeverRemoveList(GameState gs)
        {
            return new List<string>();
        }

        protected abstract void SetShowing(GameState gs, T obj, bool val);
        protected abstract T FindObjectByName(GameState gs, string name);
        protected abstract string GetObjectName(GameState gs, T obj);
        protected abstract void FadeOut(GameState gs, T obj);
        protected abstract void FadeIn(GameState gs, T obj);

        public abstract IList<String> GetNonScreenUIList(GameState gs);

        /// <summary>
        /// Runs on every entry call but returns early once screenlist has entries, so the
        /// reflection happens only while no screen has been found.
        /// </summary>
        protected virtual void SetupScreens(GameState gs)
        {
            if (currentScreens == null) currentScreens = new List<T>();

            if (screenlist != null && screenlist.Count > 0) return;
            screenlist = new Dictionary<string, T>();
            IList<FieldInfo> fields = new List<FieldInfo>();
            Type screenListType = typeof(ScreenList);
            if (screenListType == null) return;
            // Only literal fields that are not init-only count; their values are the screen names
            // looked up below.
            FieldInfo[] publicFields = screenListType.GetFields(BindingFlags.FlattenHierarchy |
                                BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo field in publicFields)
                if (field.IsLiteral && !field.IsInitOnly) fields.Add(field);

            IList<string> noScreens = GetNonScreenUIList(gs);
            if (noScreens == null) noScreens = new List<string>();

            foreach (FieldInfo field in fields)
            {
                object val = field.GetValue(null);
                try
                {
                    if (val == null) continue;
                    string name = val.ToString();
                    bool found = false;
                    // Names from GetNonScreenUIList are skipped, so they never enter screenlist
                    // and cannot be shown or removed through it.
                    foreach (string noScreen in noScreens) if (noScreen == name) { found = true; break; }
                    if (found) continue;
                    T obj = FindObjectByName(gs, name);
                    if (obj == null) continue;
                    screenlist[name] = obj;
                    currentScreens.Add(obj);
                }
                catch (Exception ex)
                {

                }
            }

            // Each found object was pushed onto currentScreens so that RemoveAllScreens hides it
            // instantly; that call re-enters SetupScreens, which returns at once because
            // screenlist is now non-empty.
            if (currentScreens.Count > 0)
            {
                RemoveAllScreens(gs, true);
            }
        }

        public virtual void RemoveAllScreens(GameState gs, bool instant, bool leavetop = false)
        {
            SetupScreens(gs);
            if (currentScreens == null) return;

            List<T> screens = new List<T>(currentScreens);
            for (int i = 0; i < screens.Count; i++)
            {
                // With leavetop set, the loop stops at index Count - 2, so of four shown screens
                // only indexes 0 and 1 are removed.
                if (leavetop && i >= screens.Count - 2) break;
                RemoveScreen(gs, screens[i], instant);
            }

            OnRemoveAllScreens(gs);
        }

        public abstract void OnRemoveAllScreens(GameState gs);

        public virtual void ShowScreen(GameState gs, string name, bool instant = false, object data = null)
        {
            SetupScreens(gs);
            if (string.IsNullOrEmpty(name)) return;
            if (name == "None") return; // special name for, umm, none ;p
            // Stripping UIRoot turns an object name into its screenlist key, e.g. MenuUIRoot looks
            // up Menu.
            name = name.Replace("UIRoot", "");

            if (!screenlist.ContainsKey(name)) return;

            T newScreen = screenlist[name];

            if (currentScreens != null)
            {
                // A screen already on the stack is shown again in place, without hiding the others
                // or moving it to the top, and its data is refreshed.
                for (int i = 0; i < currentScreens.Count; i++)
                {
                    T scr = currentScreens[i];
                    if (GetObjectName(gs, scr) == GetObjectName(gs, newScreen))
                    {
                        if (instant) SetShowing(gs, scr, true);
                        else FadeIn(gs, scr);

                        InnerShowScreenData(gs, newScreen, data);
                        return;
                    }
                }
            }

            // A new screen first hides every shown screen instantly, even when it fades itself in,
            // and then goes on top of the stack.
            if (currentScreens != null)
            {
                foreach (T screen in currentScreens) SetShowing(gs, screen, false);
            }

            if (!instant) FadeIn(gs, newScreen);
            else SetShowing(gs, newScreen, true);

            // currentScreens is non-null here because SetupScreens created it.
            currentScreens.Add(newScreen);

            InnerShowScreenData(gs, newScreen, data);
        }

        protected abstract void InnerShowScreenData(GameState gs, T obj, object data);

        public virtual void RemoveScreen(GameState gs, string name, bool instant = false)
        {
            SetupScreens(gs);
            if (string.IsNullOrEmpty(name)) return;
            if (!screenlist.ContainsKey(name)) return;

            T removeScreen = screenlist[name];
            RemoveScreen(gs, removeScreen, instant);

            OnRemoveAllScreens(gs);
        }

        public virtual void RemoveTopScreen(GameState gs, bool instant = false)
        {
            if (gs == null) return;

            if (currentScreens == null || currentScreens.Count < 1) return;

            T remScreen = currentScreens[currentScreens.Count - 1];
            RemoveScreen(gs, remScreen, instant);

            T topScreenPostRemove = default(T);
            string removeScreenName = GetObjectName(gs, remScreen);

            // The highest remaining entry whose name differs from the removed one is passed to
            // ShowScreen, which shows it again in place; an empty stack only raises
            // OnRemoveAllScreens.
            if (currentScreens.Count > 0)
            {
                for (int i = currentScreens.Count - 1; i >= 0; i--)
                {
                    T scr = currentScreens[i];
                    if (GetObjectName(gs, scr) != removeScreenName)
                    {
                        topScreenPostRemove = scr;
                        break;
                    }
                }
                ShowScreen(gs, GetObjectName(gs, topScreenPostRemove), instant);
            }
            else OnRemoveAllScreens(gs);

        }

        protected virtual void RemoveScreen(GameState gs, T obj, bool instant = false)
        {
            if (obj == null) return;
            string name = GetObjectName(gs, obj);

            IList<string> never = GetNeverRemoveList(gs);

            if (never != null)
            {
                // Matching ignores case and any UIRoot in the name, so MenuUIRoot matches a
                // never-remove entry of menu; such a screen stays shown and stays on the stack.
                string compName = name.ToLower().Replace("uiroot", "");
                foreach (string nv in never)
                {
                    if (nv.ToLower() == compName) return;
                }
            }

            if (instant) SetShowing(gs, obj, false);
            else FadeOut(gs, obj);

            if (currentScreens != null)
            {
                // Only the first entry with the same name is removed; breaking right after Remove
                // stops the enumeration from continuing over the changed list.
                foreach (T screen in currentScreens)
                {
                    if (GetObjectName(gs, screen) == GetObjectName(gs, obj))
                    {
                        currentScreens.Remove(screen);
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the stack.
        /// </summary>
        public virtual IList<Object> GetShownScreens(GameState gs)
        {
            IList<Object> res = new List<Object>();
            if (currentScreens == null) return res;

            foreach (T obj in currentScreens) res.Add(obj);
            return res;
        }

        public abstract void SetText(GameState gs, string screenName, string fieldName, string text);
        public abstract string GetText(GameState gs, string screenName, string fieldName);
    }
}
