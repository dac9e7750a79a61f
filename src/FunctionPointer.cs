/// <summary>
/// Delegate types for callbacks that take and return nothing, an object, or a string.
/// </summary>
public delegate void FunctionPointerVoid_Void();

public delegate void FunctionPointerVoid_Object(object parameter);

public delegate object FunctionPointerObject_Void();

public delegate object FunctionPointerObeject_Object(object parameter);

public delegate void FunctionPointerVoid_String(string str);
