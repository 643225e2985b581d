/// <summary>
/// Prompt styles: none, interactor, circle, or dialogue, valued 0 to 3.
/// </summary>
public enum PromptType
{
    none,
    interactor,
    circle,
    dialogue
}
