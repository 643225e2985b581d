/// <summary>
/// File names with a leading slash, ready to append to a directory path. They cover test dialogue,
/// dialogue, diary choices, the diary log and dialogue choices.
/// </summary>
public static class Constants
{
    public const string DialogTestPath =  "/testDialogue.txt";
    public const string ChoicestTestPath = "/testChoices.txt";
    public const string ConvoTestPath = "/testDialogueConvo.txt";
    public const string DialogueTextPath = "/dialogues.txt";
    public const string DiaryChoicesPath = "/diarychoices.txt";
    public const string DiaryLogPath = "/diarylog.txt";
    public const string DialogChoicesPath = "/dialogchoices.txt";
}
