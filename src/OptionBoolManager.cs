/*
 * Keeps one persistent holder of an option-mode flag across scene loads and flips the flag once
 * per press of joystick button 7. The title and credits scripts read it through getisOptionMode
 * and skip their own input while it is true.
 */
using UnityEngine;

public class OptionBoolManager : MonoBehaviour
{
    public static OptionBoolManager instance_OBM;

    private bool isOptionMode;
    private bool MenuButtonBACK_bool = true;

    private void Awake()
    {
        // The first instance to wake claims the static slot and survives scene loads. A copy in a
        // later scene removes its own GameObject.
        if (instance_OBM == null)
        {
            instance_OBM = this; //自分自身をインスタンス化してstaticな変数に自分自身を入れる

            DontDestroyOnLoad(gameObject); //わすれないように、これいれる

        }
        else
        {
            Destroy(gameObject); //すでにスタティックにオブジェクトがあった場合は、自分を削除しちゃう
        }
    }

    void Start()
    {       
        isOptionMode = false;
    }

    private bool Menu_Button(bool canAcceptInput)
    {       
        bool Back_Button_Push = Input.GetKey("joystick button 7");
        if(canAcceptInput)
        {
            if(Back_Button_Push == true)
            {
                isOptionMode = !isOptionMode;
            }
        }
        // False while the button is held, so one long press toggles the mode only once.
        return Back_Button_Push ? false : true;
    }

    void Update()
    {
        MenuButtonBACK_bool = Menu_Button(MenuButtonBACK_bool);
    }

    public bool getisOptionMode()
    {
        return isOptionMode;
    }

    public void setisOptionMode(bool b)
    {
        isOptionMode = b;
    }

}
