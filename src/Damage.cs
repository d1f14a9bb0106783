/*
 * Button hook that subtracts a fixed Value from the Player_Life on the assigned HP object each
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Damage : MonoBehaviour
{
    [SerializeField]
    private GameObject HP;
    private Player_Life Player_Life;
    [SerializeField]
    private int Value = 5;

    void Start()
    {
        this.Player_Life = HP.GetComponent<Player_Life>();
    }

    public void  OnClick()
    {
        this.Player_Life.GaugeReduction(Value);
    }
}
