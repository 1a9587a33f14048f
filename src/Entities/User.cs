/*
 * Models a login account whose settable properties call RaisePropertyChanged on every assignment,
 * so bound views refresh. The role is stored as an int, and IsAdmin and RoleStr interpret it
 * against UserRole. IsUserValid checks that both a name and a password were entered.
 */
namespace Core.Entities;

/// <summary>
///     User role enumeration.
/// </summary>
public enum UserRole
{
    /// <summary>
    /// User.Role stores these numbers; 0 is the only value IsAdmin treats as admin.
    /// </summary>
    Admin = 0,
    User = 1
}

[Serializable]
public class User : BindableBase
{
    private bool _autoLogin;
    private DateTime _createTime;
    private string? _description;

    private string? _name;

    private string? _nickname;

    private string? _password;

    private int _role;

    private bool _rememberMe;
    private DateTime _updateTime;

    public User()
    {
        Name = string.Empty;
        Password = string.Empty;
        // New accounts default to the ordinary role; the timestamps stay at DateTime.MinValue
        // because no constructor sets them.
        Role = (int)UserRole.User;
        Nickname = string.Empty;
        AutoLogin = false;
        RememberMe = false;
    }

    /// <summary>
    /// Leaves Nickname null, unlike the parameterless constructor.
    /// </summary>
    public User(string name, string password, int role = (int)UserRole.User)
    {
        Name = name;
        Password = password;
        Role = role;
    }

    public string? Name
    {
        get => _name;
        set
        {
            _name = value;
            // Raised on every set, even when the value does not change; the other properties
            // follow the same pattern.
            RaisePropertyChanged(nameof(Name));
        }
    }

    public string? Password
    {
        get => _password;
        set
        {
            _password = value;
            RaisePropertyChanged(nameof(Password));
        }
    }

    public int Role
    {
        get => _role;
        set
        {
            _role = value;
            RaisePropertyChanged(nameof(Role));
            RaisePropertyChanged(nameof(RoleStr));
            RaisePropertyChanged(nameof(IsAdmin));
        }
    }

    public string? Nickname
    {
        get => _nickname;
        set
        {
            _nickname = value;
            RaisePropertyChanged(nameof(Nickname));
        }
    }

    public bool RememberMe
    {
        get => _rememberMe;
        set
        {
            _rememberMe = value;
            RaisePropertyChanged(nameof(RememberMe));
        }
    }

    public bool AutoLogin
    {
        get => _autoLogin;
        set
        {
            _autoLogin = value;
            RaisePropertyChanged(nameof(AutoLogin));
        }
    }

    public DateTime CreateTime
    {
        get => _createTime;
        set
        {
            _createTime = value;
            RaisePropertyChanged(nameof(CreateTime));
        }
    }

    public DateTime UpdateTime
    {
        get => _updateTime;
        set
        {
            _updateTime = value;
            RaisePropertyChanged(nameof(UpdateTime));
        }
    }

    public string? Description
    {
        get => _description;
        set
        {
            _description = value;
            RaisePropertyChanged(nameof(Description));
        }
    }

    /// <summary>
    /// Only 0 maps to the admin label; any other number, including ones outside UserRole, shows as
    /// an ordinary user.
    /// </summary>
    public string RoleStr => Role == (int)UserRole.Admin ? "管理员" : "普通用户";

    public bool IsAdmin => Role == (int)UserRole.Admin;

    /// <summary>
    ///     Determines if the user's credentials are valid.
    /// </summary>
    /// <returns>False if either the username or password are null, empty, or whitespace; otherwise, true.</returns>
    public bool IsUserValid()
    {
        // Trims before checking, so a name of "  " is invalid; the null-conditional access lets
        // null properties count as empty instead of throwing.
        return !string.IsNullOrEmpty(Name?.Trim()) && !string.IsNullOrEmpty(Password?.Trim());
    }
}
