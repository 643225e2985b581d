/*
 * On start, picks a random sprite from Icons, shows it on this object's Image and stores the
 * chosen index in IconNumber.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class IconIdentifier : MonoBehaviour
{
   public List<Sprite> Icons;
   public int IconNumber;
   private Image IconImage;

    // Start is called before the first frame update
    void Start()
    {
        IconImage = GetComponent<Image>();
        RandomSprite();
    }
    private void RandomSprite()
    {
        // The integer Random.Range excludes the upper bound, so with 4 icons the index is 0 to 3.
        // Icons must hold at least one sprite.
        IconNumber = Random.Range(0, Icons.Count);
        IconImage.sprite = Icons[IconNumber];
    }

 
}
