/*
 * Dialogue system modes: Default at 0 and Static at 1.
 */
namespace DialogueSystem
{ 
    public enum DialogueType
{
    Default,
    Static
}
}
