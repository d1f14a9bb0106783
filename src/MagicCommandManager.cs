/*
 * Reads gamepad input each frame and builds the player's spell command. D-pad directions and ABXY
 * buttons each append a command with an icon, sound, animation trigger and effect, and the right
 * trigger removes the last one. Turning the right stick through all four quadrants three times
 * within one window casts the spell: the list goes to every tagged Enemy's checkCommand, then the
 * list and icons are cleared. Update also fits a backing panel behind the icon row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MagicCommandManager : MonoBehaviour
{
    //InspectorのUI
    [SerializeField] private GameObject[] originCommandIcon = new GameObject[8];
    [SerializeField] private Transform canvas;
    [SerializeField] private Transform originOfGeneratedCommandIcon;
    /// <summary>
    /// Icons in entry order, kept in step with command so deleteCommand can pop both from the end.
    /// </summary>
    [SerializeField] private List<GameObject> generatedCommandIcon = new List<GameObject>();
    [SerializeField] private List<commandType> command = new List<commandType>();
    [SerializeField] private CharacterManager characterManager;
    [SerializeField] private Image commandBace;
    [SerializeField] private Animator CharacterAnimator;
    private Audio_Player Audio;
    /// <summary>
    /// Effects share the icon indexes: 0 to 3 for A, B, X, Y and 4 to 7 for Down, Right, Left, Up.
    /// </summary>
    [SerializeField] private GameObject[] MagicEffect = new GameObject[8];

    /// <summary>
    /// Remembered so it can be reset before the next trigger, keeping a pending one from firing
    /// late.
    /// </summary>
    private string nowTrigger = string.Empty;
    private float time = 0;
    private const float interval = 2;
    /// <summary>
    /// Stick deflection at or below this magnitude is ignored.
    /// </summary>
    private const float threshold = .125f;
    /// <summary>
    /// Each flag is true only when its input group was released on the previous frame, so holding
    /// adds one command, not one per frame.
    /// </summary>
    bool d_padBool = true;
    bool ABXYbutton_bool = true;
    bool RightTriggerBool = true;
    [SerializeField] private bool[] quadrant = new bool[4];
    int rotationNumber = 0;
    [SerializeField] private List<GameObject> enemies = new List<GameObject>();

    private void Start()
    {
        Audio = GameObject.Find("AudioManager").GetComponent<Audio_Player>();
    }
    private void generateCommandIcon(int index)
    {
        if (index <= 0 && originCommandIcon.Length <= index) {
            return;
        }
        // Icons go 60 units apart to the right of the origin, one slot per existing icon.
        Vector3 pos = new Vector3(originOfGeneratedCommandIcon.position.x + generatedCommandIcon.Count * 60, originOfGeneratedCommandIcon.position.y, 0);
        GameObject generated = Instantiate(originCommandIcon[index], pos, Quaternion.identity, canvas.transform);
        generatedCommandIcon.Add(generated);
        // Character states are icon indexes plus one, leaving 0 as idle; e.g. Right (icon 5) shows
        // state 6, facing right, and Left (6) shows 7, mirrored.
        characterManager.changeCharacterState(index + 1);
    }
    private void deleteCommand(int length)
    {
        // Zero or negative length does nothing; popping stops quietly once the lists are empty.
        if (length <= 0) {
            return;
        }
        for (int i = 0; i < length; i++) {
            if (command.Count != 0) {
                command = command.GetRange(0, command.Count - 1);
            }
            if (generatedCommandIcon.Count != 0) {
                GameObject destroyingObj = generatedCommandIcon[generatedCommandIcon.Count - 1];
                generatedCommandIcon.RemoveAt(generatedCommandIcon.Count - 1);
                Destroy(destroyingObj);
                Debug.Log("アイコンを消去しました。");
            }
        }
    }
    private void setAnimeTrigger(string triggerName)
    {
        if (nowTrigger != string.Empty) {
            CharacterAnimator.ResetTrigger(nowTrigger);
        }
        this.nowTrigger = triggerName;
        CharacterAnimator.SetTrigger(triggerName);
    }

    private void generateMagicEffect(int index)
    {
        // Effects appear at a random offset of up to about 100 units around the screen centre.
        float x = Random.Range(-100, 100);
        float y = Random.Range(-100, 100);
        Vector3 pos = new Vector3(Screen.width / 2 + x, Screen.height / 2 + y, 0);
        Instantiate(MagicEffect[index], pos, Quaternion.identity, canvas);
    }

    private bool D_Pad(bool canAcceptInput)
    {
        float hori = Input.GetAxis("D_Pad_H");
        float vert = Input.GetAxis("D_Pad_V");
        // Several directions can register in one frame, e.g. down and right on a diagonal, each
        // adding a command in the order Down, Right, Left, Up.
        if (canAcceptInput) {
            if (vert < 0) {
                generateCommandIcon(4);
                if(Audio != null) {
                    Audio.SE_Play(12);
                }
                command.Add(commandType.Down);
                setAnimeTrigger("A_Down");
                generateMagicEffect(4);
            }
            if (hori > 0) {
                generateCommandIcon(5);
                if (Audio != null) {
                    Audio.SE_Play(5);
                }
                command.Add(commandType.Right);
                setAnimeTrigger("B_Right");
                generateMagicEffect(5);
            }
            if (hori < 0) {
                generateCommandIcon(6);
                if (Audio != null) {
                    Audio.SE_Play(7);
                }
                command.Add(commandType.Left);
                setAnimeTrigger("X_Left");
                generateMagicEffect(6);
            }
            if (vert > 0) {
                generateCommandIcon(7);
                if (Audio != null) {
                    Audio.SE_Play(10);
                }
                command.Add(commandType.Up);
                setAnimeTrigger("Y_Up");
                generateMagicEffect(7);
            }
        }
        // Returning true only when the pad is centred re-arms input for the next press.
        if (hori != 0 || vert != 0) {
            return false;
        }
        else {
            return true;
        }
    }
    private bool ABXY_Button(bool canAcceptInput)
    {
        bool A = Input.GetKey("joystick button 0");
        bool B = Input.GetKey("joystick button 1");
        bool X = Input.GetKey("joystick button 2");
        bool Y = Input.GetKey("joystick button 3");
        // Several buttons pressed together are added in A, B, X, Y order; each shares its
        // animation trigger with a d-pad direction.
        if (canAcceptInput) {
            if (A) {
                generateCommandIcon(0);
                if (Audio != null) {
                    Audio.SE_Play(9);
                }
                command.Add(commandType.A);
                setAnimeTrigger("A_Down");
                generateMagicEffect(0);
            }
            if (B) {
                generateCommandIcon(1);
                if (Audio != null) {
                    Audio.SE_Play(6);
                }
                command.Add(commandType.B);
                setAnimeTrigger("B_Right");
                generateMagicEffect(1);
            }
            if (X) {
                generateCommandIcon(2);
                if (Audio != null) {
                    Audio.SE_Play(8);
                }
                command.Add(commandType.X);
                setAnimeTrigger("X_Left");
                generateMagicEffect(2);
            }
            if (Y) {
                generateCommandIcon(3);
                if (Audio != null) {
                    Audio.SE_Play(11);
                }
                command.Add(commandType.Y);
                setAnimeTrigger("Y_Up");
                generateMagicEffect(3);
            }
        }
        if (A || B || X || Y) {
            return false;
        }
        else {
            return true;
        }
    }
    private bool Trigger(bool canAcceptInput)
    {
        float R = Input.GetAxis("R_Trigger");
        // One pull removes one command; holding does not repeat until the trigger returns to zero.
        if (R > 0 && canAcceptInput) {
            deleteCommand(1);
        }
        if (R > 0) {
            return false;
        }
        else {
            return true;
        }
    }
    private void R_Stick()
    {
        float horiR = Input.GetAxis("R_Stick_H");
        float vertR = Input.GetAxis("R_Stick_V");
        // time runs on every frame, so each 2 s window ends with a frame that resets the turn
        // count and quadrants; three full turns must fit inside one window.
        if (time < interval) {
            time += Time.deltaTime;
            if (Vector2.Distance(Vector2.zero, new Vector2(horiR, vertR)) > MagicCommandManager.threshold) {
                // A reading exactly on an axis counts for no quadrant.
                if (horiR > 0 && vertR > 0) {
                    quadrant[0] = true;
                }
                else if (horiR < 0 && vertR > 0) {
                    quadrant[1] = true;
                }
                else if (horiR < 0 && vertR < 0) {
                    quadrant[2] = true;
                }
                else if (horiR > 0 && vertR < 0) {
                    quadrant[3] = true;
                }
            }
            // All four quadrants in any order make one turn, and the flags are then cleared for
            // the next.
            if (quadrant[0] && quadrant[1] && quadrant[2] && quadrant[3]) {
                rotationNumber++;
                if(rotationNumber == 1 && Audio != null) {
                    Audio.SE_Play(14);
                }
                if (rotationNumber == 2 && Audio != null) {
                    Audio.SE_Play(15);
                }
                // On the third turn the spell is cast if at least one command exists; icons and
                // pose are reset either way.
                if (rotationNumber >= 3) {
                    if (command.Count >= 1) {
                        if (Audio != null) {
                            Audio.SE_Play(16);
                        }
                        Debug.Log("魔法を発動しました。");
                        activateTheMagic(command);
                        command = new List<commandType>();
                    }
                    deleteCommand(generatedCommandIcon.Count);
                    rotationNumber = 0;
                    characterManager.changeCharacterState(0);
                }
                for(int i = 0; i < quadrant.Length; i++) {
                    quadrant[i] = false;
                }
            }
        }
        else {
            time = 0;
            rotationNumber = 0;
            for (int i = 0; i < quadrant.Length; i++) {
                quadrant[i] = false;
            }
        }
    }
    private void activateTheMagic(List<commandType> command)
    {
        // Rebuilt per cast from objects tagged Enemy, each of which must carry an Enemy component.
        enemies = new List<GameObject>();
        enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        bool[] isMatched = new bool[enemies.Count];
        for(int i = 0; i < isMatched.Length; i++) {
            isMatched[i] = false;
        }
        for(int i = 0; i < enemies.Count; i++) {
            Enemy enemy = enemies[i].GetComponent<Enemy>();
            // Every enemy is checked, so one spell can hit several enemies sharing the prefix.
            isMatched[i] =  enemy.checkCommand(command);
        }
        if (isMatched.Any(v => v) == true) {
            Debug.Log("コマンドが少なくとも1つはマッチしました。");
        }
        else {
            Debug.Log("コマンドがマッチしませんでした。");
            if (Audio != null) {
                Audio.SE_Play(13);
            }
        }
    }
    void Update()
    {
        // Each handler's result becomes its next-frame permission, so one press registers once.
        d_padBool = D_Pad(d_padBool);
        ABXYbutton_bool = ABXY_Button(ABXYbutton_bool);
        RightTriggerBool = Trigger(RightTriggerBool);
        R_Stick();
        // The panel is 60 units per icon plus 30 wide and 70 high, centred between the first and
        // last icons.
        if (generatedCommandIcon.Count > 0) {
            commandBace.gameObject.SetActive(true);
            float size = generatedCommandIcon.Count * 60;
            commandBace.rectTransform.sizeDelta = new Vector2(size + 30, 70);
            Vector3 pos = (generatedCommandIcon[generatedCommandIcon.Count - 1].transform.position + generatedCommandIcon[0].transform.position) / 2;
            commandBace.rectTransform.position = pos;
        }
        else {
            commandBace.gameObject.SetActive(false);
        }
    }
}
