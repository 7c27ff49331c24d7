/// <summary>
/// Lets callers run an object's action through one parameterless Invoke.
/// </summary>
public interface ICallback
{
    void Invoke();
}
