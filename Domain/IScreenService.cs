using System.Collections.Generic;

namespace Domain
{
    public interface IScreenService
    {
        /// <summary>
        /// The name is the screen class name without "Screen", as GetScreen states. instant
        /// defaults to false, and data is optional.
        /// </summary>
        void ShowScreen(GameState gs, string name, bool instant = false, object data = null);
        void RemoveScreen(GameState gs, string name, bool instant = false);
        /// <summary>
        /// UI named by GetNonScreenUIList and GetNeverRemoveList is meant to survive this removal.
        /// </summary>
        void RemoveAllScreens(GameState gs, bool instant = false, bool leaveTop = false);
        void RemoveTopScreen(GameState gs, bool instant = false);
        void OnRemoveAllScreens(GameState gs);

        /// <summary>
        /// Gets the screen object described by the class name (same as passed to ShowScreen but with "Screen" removed)
        /// </summary>
        /// <returns></returns>
        object GetScreen(GameState gs, string name);

        /// <summary>
        /// Get a list of UI objects that should not be removed when screens are removed.
        /// </summary>
        /// <returns></returns>
        IList<string> GetNonScreenUIList(GameState gs);

        /// <summary>
        /// intended for UIAlertBox.
        /// </summary>
        /// <returns></returns>
        IList<string> GetNeverRemoveList(GameState gs);

        /// <summary>
        /// Text is addressed by screen name plus field name. GetText is the matching read.
        /// </summary>
        void SetText(GameState gs, string screenName, string fieldName, string text);
        string GetText(GameState gs, string screenName, string fieldName);

        /// <summary>
        /// Returns list of all the currently shown screens, in order from
        /// bottom of display to top.
        /// </summary>
        /// <param name="gs"></param>
        /// <returns></returns>
        IList<object> GetShownScreens(GameState gs);
    }
}
