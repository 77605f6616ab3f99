/*
 * Holds an optional login and password hash as plain settable properties, each backed by a private
 * field with no checks or conversion.
 */
namespace CyneRex.OpenMetrics.Autorization;

public class CredentialsOptions
{
    private string loginOverride;
    private string passwordHashOverride;

	public string LoginOverride
    {
        get { return loginOverride; }
        set { loginOverride = value; }
    }
    public string PasswordHashOverride
    {
        get { return passwordHashOverride; }
        set { passwordHashOverride = value; }
    }

}
