/// <summary>
/// Parameterless callback signature that returns a yes-or-no answer to its caller.
/// </summary>
public delegate bool SelectMap();
