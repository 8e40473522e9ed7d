/// <summary>
/// Clicking this object calls Logout, which comes from LogoutService.
/// </summary>
public class LogoutButtonHandler : LogoutService
{
    void OnClick()
    {
        Logout();
    }
}
