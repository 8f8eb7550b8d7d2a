/// <summary>
/// Callback signatures taking no argument or one argument of any type.
/// </summary>
public delegate void AndroidSDKGameEvent();

public delegate void AndroidSDKGameEvent<T>(T obj);
