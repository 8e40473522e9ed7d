/*
 * Drives the login screen. ShowData shows an optional status message and, when no user is set,
 * loads the locally stored user so that the email field can be prefilled. TryLogin validates the
 * email and password and allows one send every three seconds. It then passes the email, the
 * network name "PSA" and a password hash to the login service.
 */
using Domain;
using Domain.CardGame;

using Services;

public class UILoginButtonHandler : ScreenHandler
{
	/// <summary>
	/// Twenty seconds in the past means the three-second throttle in TryLogin passes on the first
	/// attempt.
	/// </summary>
	public System.DateTime LastClickTime = System.DateTime.UtcNow.AddSeconds(-20);   // allow right away
    public override string GetScreenName()
    {
    	return "Login";
    }

    public override void ShowData(object obj = null)
    {
        string dat = string.Empty;
        if (obj != null)
        {
            dat = obj.ToString();
            SetText("StatusText", dat);
        }
        else
        {
            SetText("StatusText", string.Empty);
        }

        // gs.user is filled only when it is null and both factories exist; the repository load by
        // LocalUserId may still return null, and then the email field is left unchanged.
        if (BaseBehaviour.gs.user == null)
        {
            if (BaseBehaviour.gs.repoFact != null)
            {
                if (BaseBehaviour.gs.fact != null)
                {
                    var userService = BaseBehaviour.gs.fact.GetInstance<ICardGameUserService>();
                    var userRepo = BaseBehaviour.gs.repoFact.Find<CardGameUser>();
                    var localUser = userRepo.Load(userService.LocalUserId); 
                    BaseBehaviour.gs.user = localUser;
                }
            }
        }

        string inputEmailName = "1EmailInput";
        if (BaseBehaviour.gs.user != null)
        {
            SetText(inputEmailName, BaseBehaviour.gs.user.Email);
        }
    }



    private void OnClick()
    {
        TryLogin();
    }

    public void TryLogin()
    {
        string emailStr = GetText("1EmailInput");
        string passwordStr = GetText("2PasswordInput");

        var users = BaseBehaviour.gs.fact.GetInstance<ICardGameUserService>();

        // err starts empty so the email check always runs, and the password check runs only when
        // the email is accepted.
        string err = string.Empty;
        if (string.IsNullOrEmpty(err)) err = users.EmailError(BaseBehaviour.gs, emailStr);
        if (string.IsNullOrEmpty(err)) err = users.PasswordError(BaseBehaviour.gs, passwordStr);

        if (!string.IsNullOrEmpty(err))
        {
            SetText("StatusText", err);
            return;
        }

        // Validation runs before this throttle, so invalid input is still reported inside the
        // three-second window.
        if (LastClickTime > System.DateTime.UtcNow.AddSeconds(-3))
        {
            SetText("StatusText", "Still sending data");
            return;
        }
        LastClickTime = System.DateTime.UtcNow;

        SetText("StatusText", "Sending login data");

        var loginService = BaseBehaviour.gs.fact.GetInstance<ClientLoginService>();
        // Only the hash from GetPasswordHash is passed to LoginToServer, not the typed password;
        // "PSA" matches the network name that sign-up registers.
        var passwordHash = users.GetPasswordHash(BaseBehaviour.gs, passwordStr);
        loginService.LoginToServer(BaseBehaviour.gs, emailStr, "PSA", passwordHash);
    }
}
