/*
 * While the character's collider stays in the trigger, applies each enabled option once and then
 * deactivates its object. The options turn running off or on, or switch to the depressed, default
 * or snowstorm animation.
 */
using UnityEngine;

public class CanRunDisabler : MonoBehaviour {
    public bool disablesRun;
    public bool enablesRun;
    public bool depressedAnimation;
    public bool defaultAnimation;
    public bool snowStormAnimation;

    void OnTriggerStay2D(Collider2D other)
    {
        if(other.GetComponent<CharacterMovement>()!=null)
        {
            // Setting both disablesRun and enablesRun cancels both, since each branch requires the
            // other flag to be false.
            if(disablesRun && !enablesRun)
            {
                other.GetComponent<CharacterMovement>().SetCanRun(false);
                disablesRun = false;
            }

            if(enablesRun && !disablesRun)
            {
                other.GetComponent<CharacterMovement>().SetCanRun(true);
                enablesRun = false;
            }

            // Several animation options may be set at once, and they are called in the order
            // depressed, default, snowstorm within the same frame.
            if(depressedAnimation)
            {
                other.GetComponent<AnimationMgr>().PlayDepressedAnim();
                depressedAnimation = false;
            }

            if(defaultAnimation)
            {
                other.GetComponent<AnimationMgr>().ResetAnim();
                defaultAnimation = false;
            }

            if(snowStormAnimation)
            {
                other.GetComponent<AnimationMgr>().PlaySnowAnim();
                snowStormAnimation = false;
            }
            gameObject.SetActive(false);
        }
    }
}
