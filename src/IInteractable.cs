/// <summary>
/// Contract for things an Interactor can use, with prompt toggles and an activity check.
/// </summary>
public interface IInteractable
{
    void Interact(Interactor source);
    void EnablePrompt();
    void DisablePrompt();
    bool Active();

}
