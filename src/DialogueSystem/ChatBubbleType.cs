/*
 * Chat bubble styles in the dialogue system: def and alt, valued 0 and 1.
 */
namespace DialogueSystem
{
    public enum ChatBubbleType
    {
        def,
        alt
    }
}
