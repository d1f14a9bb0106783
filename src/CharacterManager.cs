/*
 * Swaps the player's image among indexed state sprites, mirroring it for some states, and forwards
 * damage and healing to the life gauge.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharacterManager : MonoBehaviour
{
    [SerializeField] private Sprite[] stateSprite;
    [SerializeField] private Image characterImage;
    [SerializeField] private Vector3 originScale;
    [SerializeField] private Player_Life hpVar;
   
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector-assigned image and scale with this object's own, so mirroring is
        // relative to the starting scale.
        this.characterImage = this.GetComponent<Image>();
        this.originScale = characterImage.transform.localScale;
        changeCharacterState(0);
    }
    public void changeCharacterState(int index)
    {
        // Out-of-range indexes are ignored and the current sprite stays.
        if (index < 0 || stateSprite.Length <= index) {
            return;
        }
        characterImage.sprite = stateSprite[index];
        // States 2 and 6 restore the original scale, 3 and 7 negate x to mirror, and other states
        // keep the last facing.
        if(index == 2 || index == 6) {
            //右側
            characterImage.transform.localScale = new Vector3(originScale.x, originScale.y, originScale.z);
        }
        else if(index == 3 || index == 7){
            //左側
            characterImage.transform.localScale = new Vector3(originScale.x * -1, originScale.y, originScale.z);
        }
    }
    public void getDamage(int amount)
    {
       this.hpVar.GaugeReduction(amount);
    }
    public void getHeal(int amount)
    {
        this.hpVar.GaugeIncrease(amount);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
