/*
 * Whenever any collider enters, stores a direction string under the Location dialogue key, chosen
 * from transitionType: Left, Right, Down or Up. Other TransitionType values write nothing.
 */
using DialogueSystem;
using UnityEngine;

public class LocationSetter : MonoBehaviour
{
    public TransitionType transitionType;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (transitionType == TransitionType.left)
        {
            Singleton<DialogueMgr>.Instance.AddToDictionary("Location", "Left");
        }
        else if (transitionType == TransitionType.right)
        {
            Singleton<DialogueMgr>.Instance.AddToDictionary("Location", "Right");
        }
        else if (transitionType == TransitionType.down)
        {
            Singleton<DialogueMgr>.Instance.AddToDictionary("Location", "Down");
        }
        else if (transitionType == TransitionType.up)
        {
            Singleton<DialogueMgr>.Instance.AddToDictionary("Location", "Up");
        }
    }
}
