/*
 * Returns from the credits to the title scene on a new press of joystick button 1. It loads the
 * scene directly, without the fade, and ignores input while the persistent option-mode flag is
 * set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StaffCredit_OP : MonoBehaviour
{
    private OptionBoolManager optionBoolManager;
    private bool ABXYbutton_bool = true;

    void Start()
    {
        optionBoolManager = GameObject.Find("OptionBoolManager").GetComponent<OptionBoolManager>();
    }

    private void GOTO_TitleScene()
    {
        SceneManager.LoadScene("TitleScene");
    }

    private void UpdateCursorPosition(int index)
    {
    }

    private bool ABXY_Button(bool canAcceptInput)
    {
        bool aButton_Push = Input.GetKey("joystick button 1");

        if(canAcceptInput)
        {
            if(aButton_Push == true)
            {
                GOTO_TitleScene();
            }
        }

        return aButton_Push ? false : true;
    }

    void Update()
    {
        // ABXYbutton_bool keeps its last value while option mode is on, because the button is not
        // polled then.
        if(optionBoolManager.getisOptionMode() == true)
                return;
        
        ABXYbutton_bool = ABXY_Button(ABXYbutton_bool);
    }
}
