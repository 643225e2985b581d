/*
 * Start and Update have empty bodies, so adding this component changes nothing.
 */
using DialogueSystem;
using UnityEngine;

public class WDay1SwitchTrigger : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
