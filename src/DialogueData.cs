/*
 * A MonoBehaviour that has no state and only an empty constructor.
 */
using UnityEngine;

public class DialogueData : MonoBehaviour
{

    public DialogueData()
    {

    }
}
