/// <summary>
/// 无参数委托的自定义名 (委托的声明)
/// </summary>
public delegate void CallBack();
/// <summary>
/// 单参数委托的自定义名（委托的声明）
/// </summary>
/// <typeparam name="T"></typeparam>
/// <param name="arg"></param>
public delegate void CallBack<T>(T arg);
/// <summary>
/// 双参数委托的自定义名（委托的声明）
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
public delegate void CallBack<T, X>(T arg1, X arg2);
/// <summary>
/// 三参数委托的自定义名
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
public delegate void CallBack<T, X, Y>(T arg1, X arg2, Y arg3);
/// <summary>
/// 四参数委托的自定义名
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <typeparam name="Z"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
/// <param name="arg4"></param>
public delegate void CallBack<T, X, Y, Z>(T arg1, X arg2, Y arg3, Z arg4);
/// <summary>
///  5参数委托的自定义名
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <typeparam name="Z"></typeparam>
/// <typeparam name="W"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
/// <param name="arg4"></param>
/// <param name="arg5"></param>
public delegate void CallBack<T, X, Y, Z, W>(T arg1, X arg2, Y arg3, Z arg4, W arg5);
