using DialogueSystem;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class WDay1SwitchTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
