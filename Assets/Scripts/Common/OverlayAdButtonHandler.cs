/// <summary>
/// The OverlayAd screen's Play Now button: closes it as the close buttons do.
/// </summary>
public class OverlayAdButtonHandler : CloseButtonHandler {
}
