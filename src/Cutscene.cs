/*
 * Plays a list of cutscene steps once, when an object carrying an Interactor enters the trigger.
 * Update starts the sequence only from standby. Each step is begun and its pan or fade completion
 * routine is started. The sequence then waits for that step to report end before moving on.
 * Afterwards the cutscene UI is switched off and the object deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cutscene : MonoBehaviour
{
    public bool begin;
    public ActionState actionState;
    public CutsceneAction currentAction;
    public int index;
    public List<CutsceneAction> list;

    void Update()
    {
        if(begin && actionState == ActionState.standby)
        {
            begin = false;
            StartCoroutine(PlayActions());
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Interactor>())
        {
            begin = true;
            // Disabling the collider stops further entries from setting begin again while the
            // sequence plays.
            GetComponent<Collider2D>().enabled = false;
        }
    }

    void PlayCutscene(CutsceneAction ac)
    {
        currentAction = ac;
        currentAction.BeginAction();
        if (currentAction.ActionType == ActionType.cinematicPanning)
        {
            StartCoroutine(currentAction.EndCoroutine());
        }
    }

    IEnumerator PlayActions()
    {
        
        actionState = ActionState.inProgress;
        DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(true);
        foreach (CutsceneAction ca in list)
        {
            currentAction = ca;
            currentAction.BeginAction();
            
            if (currentAction.ActionType == ActionType.cinematicPanning)
            {
                StartCoroutine(currentAction.EndCoroutine());
            }
            else if(currentAction.ActionType == ActionType.cinematicFade)
            {
                StartCoroutine(currentAction.EndFadeRoutine());
            }

            // Dialogue steps have no completion routine here; they reach end through their own
            // dialogue-end handler.
            yield return new WaitUntil(() =>
            {
                return currentAction.ActionState == ActionState.end;
            });

            DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(true);
        }

        currentAction = null;
        actionState = ActionState.standby;

        DialogueSystem.DialogueUIMgr.Instance.EnableCutsceneUI(false);
        StopAllCoroutines();
        this.gameObject.SetActive(false);
    }

}
