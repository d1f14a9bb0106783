/*
 * Returns to the title scene through the tagged Transition object when joystick button 1 is
 * pressed. It acts once per press, because the returned flag stays false until the button is
 * released.
 */
using UnityEngine;

public class GameOC_OP : MonoBehaviour
{
    private Transition transition;
    private bool ABXYbutton_bool = true;

    void Start()
    {       
        transition = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
    }

    private void GOTO_TitleScene()
    {
        transition.transition("TitleScene");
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
        // While the button is held this returns false, so the next frames ignore it until it is
        // let go.
        return aButton_Push ? false : true;
    }

    void Update()
    {
        ABXYbutton_bool = ABXY_Button(ABXYbutton_bool);
    }
}
