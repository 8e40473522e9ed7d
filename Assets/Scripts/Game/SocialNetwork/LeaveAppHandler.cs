using UnityEngine;

/// <summary>
/// On the LeaveApp screen: keeps the address the screen was shown with, shows it, and Continue opens it.
/// </summary>
public class LeaveAppHandler : ScreenHandler {
    private string url = string.Empty;

    public override string GetScreenName() {
        return "LeaveApp";
    }

    public override void ShowData(object obj = null) {
        // Any object is accepted and its ToString() becomes the address. Null gives an empty
        // address, which OnClick ignores.
        url = obj == null ? string.Empty : obj.ToString();
        SetText("LeaveText", url);
    }

    public void OnClick() {
        if (string.IsNullOrEmpty(url)) {
            return;
        }
        Application.OpenURL(url);
    }
}
