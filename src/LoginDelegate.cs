/// <summary>
/// Callback that reports whether a login attempt succeeded.
/// </summary>
public delegate void LoginDelegate(bool success);
