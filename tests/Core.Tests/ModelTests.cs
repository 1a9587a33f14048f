/*
 * Tests the model side of Core: BindableBase through a small derived class, the User entity that
 * builds on it, and the shared Store.
 */
using Core.Entities;

namespace Core.Tests;

public class ModelTests
{
    /// <summary>
    /// Makes BindableBase's protected helpers reachable from the tests.
    /// </summary>
    private class Model : BindableBase
    {
        private int _value;

        public int Value => _value;
        public bool Set(int value) => SetProperty(ref _value, value, nameof(Value));
        public void Touch(params string[] names) => SetProperties(names);
        public void Raise(string name) => RaisePropertyChanged(name);
    }

    [Fact]
    public void BindableBase_NotifiesOnlyRealChangesAndNamedProperties()
    {
        var model = new Model();
        var names = new List<string?>();
        model.PropertyChanged += (_, e) => names.Add(e.PropertyName);

        // The second Set with the same value returns false and raises nothing, so "Value" is heard
        // only once.
        Assert.True(model.Set(5));
        Assert.False(model.Set(5));
        Assert.Equal(5, model.Value);
        // The empty name is skipped, so only "A" and "B" are raised.
        model.Touch("A", "", "B");
        model.Raise("C");

        Assert.Equal(new[] { "Value", "A", "B", "C" }, names);
    }

    [Fact]
    public void User_NotifiesEverySetAndChecksItsCredentials()
    {
        var user = new User();
        var names = new List<string?>();
        user.PropertyChanged += (_, e) => names.Add(e.PropertyName);

        // Each setter raises its own name, and setting Role also raises RoleStr and IsAdmin.
        // Assigning the same Name again at the end still raises "Name", unlike SetProperty.
        user.Name = "admin";
        user.Password = "secret";
        user.Role = (int)UserRole.Admin;
        user.Nickname = "管理员";
        user.RememberMe = true;
        user.AutoLogin = true;
        user.CreateTime = DateTime.Now;
        user.UpdateTime = DateTime.Now;
        user.Description = "说明";
        user.Name = "admin";

        Assert.Equal(new[] { "Name", "Password", "Role", "RoleStr", "IsAdmin", "Nickname", "RememberMe", "AutoLogin", "CreateTime", "UpdateTime", "Description", "Name" }, names);
        // A name and a password are both set, so the user is valid.
        Assert.True(user.IsUserValid());
        Assert.True(user.IsAdmin);
        Assert.Equal("管理员", user.RoleStr);

        var plain = new User("guest", "pw", (int)UserRole.User);
        Assert.False(plain.IsAdmin);
        Assert.Equal("普通用户", plain.RoleStr);
        // A whitespace-only name, an empty password or a null name each make the user invalid.
        Assert.False(new User("  ", "pw").IsUserValid());
        Assert.False(new User("guest", "").IsUserValid());
        Assert.False(new User { Name = null }.IsUserValid());
    }

    [Fact]
    public void Store_KeepsValuesByKey()
    {
        // Set returns the value it stored.
        Assert.Equal(42, Store.Set("answer", 42));
        Store.Set("name", "core");
        Assert.Equal(42, Store.Get<int>("answer"));
        Assert.True(Store.IsExist("name"));

        Store.Remove("answer");
        Assert.False(Store.IsExist("answer"));
        // A missing key gives the type's default: 0 for int and null for string.
        Assert.Equal(0, Store.Get<int>("answer"));
        Assert.Null(Store.Get<string>("missing"));

        // Store is reached through the type itself, so its values outlive a test; Clear empties it
        // for the ones that follow.
        Store.Clear();
        Assert.False(Store.IsExist("name"));
        // A null key throws instead of reading as missing.
        Assert.Throws<ArgumentNullException>(() => Store.Get<int>(null!));
    }
}
