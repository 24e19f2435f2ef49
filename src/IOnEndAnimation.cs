/// <summary>
/// A panel told by its Animator's event when its closing animation has ended.
/// </summary>
public interface IOnEndAnimation
{
    void OnEndAnimation();
}
