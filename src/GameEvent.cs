/// <summary>
/// Generic callback signatures taking zero to three arguments and returning nothing.
/// </summary>
public delegate void GameEvent();

public delegate void GameEvent<T>(T t);

public delegate void GameEvent<T1, T2>(T1 t1, T2 t2);

public delegate void GameEvent<T1, T2, T3>(T1 t1, T2 t2, T3 t3);
