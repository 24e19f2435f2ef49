/// <summary>
/// An object that handles the phone's back button. BackManager calls the newest registered one.
/// </summary>
public interface IBackAction
{
    void OnBackAction();
}
