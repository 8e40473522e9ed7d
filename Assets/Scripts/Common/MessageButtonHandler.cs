/// <summary>
/// The Message screen's Ok button: closes it as the close buttons do.
/// </summary>
public class MessageButtonHandler : CloseButtonHandler {
}
