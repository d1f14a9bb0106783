/*
 * Keeps the first object carrying this component alive across scene loads and destroys any later
 * copy, so later scenes add no second one. It does nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TransitionDDOL : MonoBehaviour
{
    public static TransitionDDOL instance_TransitionDDOL;

    private void Awake()
    {
        if (instance_TransitionDDOL == null)
        {
            instance_TransitionDDOL = this; //自分自身をインスタンス化してstaticな変数に自分自身を入れる

            DontDestroyOnLoad(gameObject); //わすれないように、これいれる

        }
        else
        {
            Destroy(gameObject); //すでにスタティックにオブジェクトがあった場合は、自分を削除しちゃう
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
