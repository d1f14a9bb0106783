/*
 * Holds player life and drives three stacked gauge images: damage drops the health and green
 * gauges at once while red tweens down behind them, and healing raises green and red at once while
 * health tweens up. Life reaching zero starts the GameOver transition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Player_Life : MonoBehaviour
{
    public int MaxLife = 100;
    [SerializeField]
    private Image HPGauge;
    [SerializeField]
    private Image GreenGauge;
    [SerializeField]
    private Image RedGauge;
    public int Life;
    [SerializeField]
    private Audio_Player Audio;
    public float time = 1.0f;
    private Tween RedGaugeTween;
    private Tween HPGaugeTween;
    Transition transition;

    private void Start()
    {
        this.Life = MaxLife;
        transition = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
    }

    public void GaugeReduction(int Damage)
    {
        if(Audio != null) {
            Audio.SE_Play(1);
        }
        // Fractions of MaxLife, e.g. 60 of 100 hit for 15 goes from 0.6 to 0.45.
        float ValueFrom = (float)Life / MaxLife;
        // Damage taking life to zero or below clamps it at zero and starts the scene change.
        if (Life - Damage <= 0)
        {
            Life = 0;
            transition.transition("GameOver");
        } 
        else
        {
            Life = Life - Damage;
        }
        float ValueTo = (float)Life / MaxLife;
        // Stops a running heal tween so it cannot overwrite the gauge just set.
        HPGaugeTween?.Kill();
        this.HPGauge.fillAmount = ValueTo;
        this.GreenGauge.fillAmount = ValueTo;
        RedGaugeTween = DOTween.To(()=> ValueFrom, (float x) => RedGauge.fillAmount = x, ValueTo, time);
    }

    public void GaugeIncrease(int Heel)
    {
        if (Audio != null) {
            Audio.SE_Play(2);
        }
        float ValueFrom = (float)Life / MaxLife;
        // Healing is capped at MaxLife.
        if (Life + Heel > MaxLife)
        {
            Life = MaxLife;
        }
        else
        {
            Life = Life + Heel;
        }
        float ValueTo = (float)Life / MaxLife;
        // Stops a damage tween so red does not keep moving after being set.
        RedGaugeTween?.Kill();
        this.GreenGauge.fillAmount = ValueTo;
        this.RedGauge.fillAmount = ValueTo;
        HPGaugeTween = DOTween.To(() => ValueFrom, (float x) => HPGauge.fillAmount = x, ValueTo, time);
    }
}
