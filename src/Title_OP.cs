using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Drives the title menu. The D-pad's vertical axis steps a cursor through a serialized list of
/// entries, animating it to each entry's marker, and joystick button 0 opens the chosen entry's
/// scene or quits. Each handler returns false while its input is held, so it acts once per press.
/// Both handlers are skipped while option mode is set.
/// </summary>
public class Title_OP : MonoBehaviour
{
    [System.Serializable]
    private struct element
    {
        public Image image;
        public Transform cursorPosition;
    }

    [SerializeField] private Image Cursor;
    [SerializeField] private List<element> elements = new List<element>();
    [SerializeField] private int cursorIndex;
    private Transition transition;
    private OptionBoolManager optionBoolManager;
    private bool ABXYbutton_bool = true;
    private bool d_padBool = true;

    void Start()
    {
        optionBoolManager = GameObject.Find("OptionBoolManager").GetComponent<OptionBoolManager>();
        transition = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
        // Animates the cursor to the first entry; cursorIndex keeps its serialized value.
        UpdateCursorPosition(0);
    }

    private void GOTO_Scene(string name)
    {
        transition.transition(name);
    }

    private void UpdateCursorPosition(int index)
    {
        Cursor.transform.DOMove(elements[index].cursorPosition.position, 0.25f).SetEase(Ease.OutQuad);
    }

    private bool ABXY_Button(bool canAcceptInput)
    {
        bool aButton_Push = Input.GetKey("joystick button 0");
        bool bButton_Push = Input.GetKey("joystick button 1");
        if(canAcceptInput)
        {
            if(aButton_Push == true)
            {
                // Index 0 starts play, 1 opens the credits and 2 quits; any other index does
                // nothing.
                if(cursorIndex == 0)
                {
                    GOTO_Scene("PlayScene_A");
                }
                else if(cursorIndex == 1)
                {
                    GOTO_Scene("StaffCredit");
                }
                else if(cursorIndex == 2)
                {
                    Application.Quit();
                }
            }
        }
        // Holding B also returns false, so A is not accepted until both buttons are up.
        return aButton_Push || bButton_Push ? false : true;
    }

    private bool D_Pad(bool canAcceptInput)
    {
        float aVertical = Input.GetAxis("D_Pad_V");

        if(canAcceptInput)
        {
            // Down moves toward the end of the list and up toward the start, clamped at both ends.
            // With three entries, down at index 2 changes nothing.
            if(aVertical < 0 && cursorIndex < elements.Count - 1)
            {
                cursorIndex++;
                UpdateCursorPosition(cursorIndex);
            }
            if(aVertical > 0 && cursorIndex > 0)
            {
                cursorIndex--;
                UpdateCursorPosition(cursorIndex);
            }
        }

        // Only an axis back at exactly 0 re-arms the D-pad.
        return aVertical == 0;
    }

    void Update()
    {
        if(optionBoolManager.getisOptionMode() == true)
                return;
        
        // The D-pad runs first, so a confirm in the same frame uses the newly selected index.
        d_padBool = D_Pad(d_padBool);
        ABXYbutton_bool = ABXY_Button(ABXYbutton_bool);
    }
}
