/// <summary>
/// Lets callers fire an object's event through one TriggerEvent method.
/// </summary>
public interface IAnimationEvent
{
    void TriggerEvent();
}
