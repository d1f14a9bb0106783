/*
 * Button hook that adds a fixed Value to the Player_Life on the assigned HP object each click.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Heel : MonoBehaviour
{
    [SerializeField]
    private GameObject HP;
    [SerializeField]
    private int Value = 5;
    private Player_Life Player_Life;

    void Start()
    {
        this.Player_Life = HP.GetComponent<Player_Life>();
    }

    public void OnClick()
    {
        this.Player_Life.GaugeIncrease(Value);
    }
}
