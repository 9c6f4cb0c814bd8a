/// <summary>
/// Supplies a sound-effect parameter's current value and takes no arguments.
/// </summary>
public delegate T GetParameterValueDelegate<T>();
