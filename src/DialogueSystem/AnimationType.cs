/*
 * Character animation moods in the dialogue system: idle, happy, sad.
 */
namespace DialogueSystem
{
    public enum AnimationType
    {
        idle,
        happy,
        sad
    }
}
