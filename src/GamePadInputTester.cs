/*
 * Shows a gamepad's live state on screen. Each frame Update polls the sticks, D-pad, menu buttons,
 * triggers, face buttons and shoulder buttons. It stores every reading in a public field that can
 * be watched in the Inspector, then tints or moves the matching UI image. Buttons are read with
 * Input.GetKey on numbered joystick buttons. Sticks, D-pad and triggers use named axes, which must
 * exist in the Input Manager or GetAxis throws. Pressed parts are darkened and released parts
 * restored every frame, so nothing carries over between frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePadInputTester : MonoBehaviour
{
    /// <summary>
    /// World-space distance that a full stick deflection moves its image from the parent. Each axis
    /// is scaled on its own, so the reach is a square of half-width 40 around the parent.
    /// </summary>
    private float Image_Move_Radius = 40f;  // 画像の移動可能半径
    
    [Header("--- L_Stick ---")]
    public float L_Stick_Horizontal;        // 左スティックの水平動作値格納用
    public float L_Stick_Vertical;          // 左スティックの垂直動作値格納用
    public bool L_Stick_Push;               // 左スティック押し込み
    public Transform L_Stick_Parent;        // 左スティック用調整項目の親
    public Image L_Stick_Image;             // L_Stickの画像

    [Header("--- R_Stick ---")]
    public float R_Stick_Horizontal;        // 右スティックの水平動作値格納用
    public float R_Stick_Vertical;          // 右スティックの垂直動作値格納用
    public bool R_Stick_Push;               // 右スティック押し込み
    public Transform R_Stick_Parent;        // 右スティック用調整項目の親
    public Image R_Stick_Image;             // R_Stickの画像

    [Header("--- ABXY_Button ---")]
    public bool A_Button_Push;              // A
    public bool B_Button_Push;              // B
    public bool X_Button_Push;              // X
    public bool Y_Button_Push;              // Y
    /// <summary>
    /// Indexed 0 to 3 as A, B, X, Y, matching joystick buttons 0 to 3 in ABXY_Button.
    /// </summary>
    public Image[] ABXY_Image = new Image[4];    // ABXYボタンの画像

    [Header("--- D_Pad_Button ---")]
    public bool Up_Button_Push;         // 上
    public bool Right_Button_Push;      // 右
    public bool Down_Button_Push;       // 下
    public bool Left_Button_Push;       // 左
    /// <summary>
    /// Indexed 0 to 3 as up, right, down, left, the order in which D_Pad writes them.
    /// </summary>
    public Image[] D_Pad_Image = new Image[4];  // D_Pad_Buttonの画像

    [Header("--- Trigger ---")]
    public float Left_Trigger_Value;    // 左トリガーの動作値格納用
    public float Right_Trigger_Value;   // 右トリガーの動作値格納用
    /// <summary>
    /// Index 0 is the left trigger and index 1 the right; Trigger_Slider uses the same order.
    /// </summary>
    public Image[] Trigger_Image = new Image[2];    // Triggerの画像
    public Slider[] Trigger_Slider = new Slider[2]; // Triggerのスライダー

    [Header("--- Behind_Button ---")]
    public bool LB_Button_Push;             // LBボタン押下
    public bool RB_Button_Push;             // RBボタン押下
    public Image[] Behind_Image = new Image[2];  // Behind_Buttonの画像

    [Header("--- Menu_Button ---")]
    public bool Back_Button_Push;           // BACKボタン押し込み
    public bool Start_Button_Push;          // STARTボタン押し込み
    public Image[] Menu_Image = new Image[2];    // Menu_Buttonの画像

    void Start()
    {}

    private void L_Stick()
    {
        // L_スティック押し込み判定
        if(Input.GetKey("joystick button 8"))
        {
            // Logs on every frame the stick stays pushed in, not only on the first frame.
            Debug.Log("button L_Stick_Push");
            // Grey halves the sprite's own colours, darkening the image while the stick is pushed
            // in; white in the else branch restores it.
            L_Stick_Image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            L_Stick_Push = true;
        }
        else
        {
            L_Stick_Image.color = new Color(1f, 1f, 1f, 1f);
            L_Stick_Push = false;
        }
        
        // 左スティックの動作値格納
        L_Stick_Horizontal = Input.GetAxis("L_Stick_H");
        L_Stick_Vertical = Input.GetAxis("L_Stick_V");

        // 左スティック画像のTransformを取得
        Transform L_StickTransform = L_Stick_Image.transform;
        // 画像の座標を取得
        Vector3 L_StickPosition = L_StickTransform.position;

        // Example: H = 0.5 and V = -1 place the image 20 units right of and 40 units below the
        // parent's position.
        L_StickPosition.x = L_Stick_Parent.position.x + (L_Stick_Horizontal * Image_Move_Radius);
        L_StickPosition.y = L_Stick_Parent.position.y + (L_Stick_Vertical * Image_Move_Radius);
        // z is forced to 0 rather than taken from the parent.
        L_StickPosition.z = 0;

        // 座標を適用
        L_StickTransform.position = L_StickPosition;
    }

    private void R_Stick()
    {
        // R_スティック押し込み判定
        if(Input.GetKey("joystick button 9"))
        {
            Debug.Log("button R_Stick_Push");
            R_Stick_Image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            R_Stick_Push = true;
        }
        else
        {
            R_Stick_Image.color = new Color(1f, 1f, 1f, 1f);
            R_Stick_Push = false;
        }
        
        // 右スティックの動作値格納
        R_Stick_Horizontal = Input.GetAxis("R_Stick_H");
        R_Stick_Vertical = Input.GetAxis("R_Stick_V");

        // 右スティック画像のTransformを取得
        Transform R_StickTransform = R_Stick_Image.transform;
        // 画像の座標を取得
        Vector3 R_StickPosition = R_StickTransform.position;

        // Same mapping as the left stick, centred on R_Stick_Parent instead.
        R_StickPosition.x = R_Stick_Parent.position.x + (R_Stick_Horizontal * Image_Move_Radius);
        R_StickPosition.y = R_Stick_Parent.position.y + (R_Stick_Vertical * Image_Move_Radius);
        R_StickPosition.z = 0;

        // 座標を適用
        R_StickTransform.position = R_StickPosition;
    }

    private void D_Pad()
    {
        // D-Padの動作値格納
        float aHorizontal = Input.GetAxis("D_Pad_H");
        // The D-pad is read as two axes, not buttons; only the sign is tested, so any nonzero
        // value counts as pressed.
        float aVertical = Input.GetAxis("D_Pad_V");

        // 上ボタンが押されているか
        if(aVertical > 0)
        {
            // Each direction keeps its own hue and only halves the HSV value while pressed, so up
            // stays yellow and goes from full brightness to half.
            D_Pad_Image[0].color = Color.HSVToRGB(60 / 360f, 1f, 0.5f);
            Up_Button_Push = true;
        }
        else
        {
            D_Pad_Image[0].color = Color.HSVToRGB(60 / 360f, 1f, 1f);
            Up_Button_Push = false;
        }

        // 右ボタンが押されているか
        if(aHorizontal > 0)
        {
            // Opposite directions test opposite signs of one axis, so up and down, or right and
            // left, are never both flagged in one frame. A diagonal flags one of each.
            D_Pad_Image[1].color = Color.HSVToRGB(0 / 360f, 1f, 0.5f);
            Right_Button_Push = true;
        }
        else
        {
            D_Pad_Image[1].color = Color.HSVToRGB(0 / 360f, 1f, 1f);
            Right_Button_Push = false;
        }

        // 下ボタンが押されているか
        if(aVertical < 0)
        {
            D_Pad_Image[2].color = Color.HSVToRGB(120 / 360f, 1f, 0.5f);
            Down_Button_Push = true;
        }
        else
        {
            D_Pad_Image[2].color = Color.HSVToRGB(120 / 360f, 1f, 1f);
            Down_Button_Push = false;
        }

        // 左ボタンが押されているか
        if(aHorizontal < 0)
        {
            D_Pad_Image[3].color = Color.HSVToRGB(240 / 360f, 1f, 0.5f);
            Left_Button_Push = true;
        }
        else
        {
            D_Pad_Image[3].color = Color.HSVToRGB(240 / 360f, 1f, 1f);
            Left_Button_Push = false;
        }
    }

    private void Trigger()
    {
        // トリガーの動作値格納
        Left_Trigger_Value = Input.GetAxis("L_Trigger");
        Right_Trigger_Value = Input.GetAxis("R_Trigger");

        // Only a positive value is shown. Zero or a negative reading resets the slider to 0 and
        // the image to white, while the public field keeps the raw value.
        if(Left_Trigger_Value > 0)
        {
            Trigger_Image[0].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            Trigger_Slider[0].value = Left_Trigger_Value;
        }
        else
        {
            Trigger_Image[0].color = new Color(1f, 1f, 1f, 1f);
            Trigger_Slider[0].value = 0;
        }

        if(Right_Trigger_Value > 0)
        {
            Trigger_Image[1].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            Trigger_Slider[1].value = Right_Trigger_Value;
        }
        else
        {
            Trigger_Image[1].color = new Color(1f, 1f, 1f, 1f);
            Trigger_Slider[1].value = 0;
        }
    }

    private void ABXY_Button()
    {
        // Buttons 0 to 3 drive A, B, X and Y in order. Their hues of 120, 0, 240 and 60 degrees
        // dim to half value while held.
        if(Input.GetKey("joystick button 0"))
        {
            ABXY_Image[0].color = Color.HSVToRGB(120 / 360f, 1f, 0.5f);
            A_Button_Push = true;
        }
        else
        {
            ABXY_Image[0].color = Color.HSVToRGB(120 / 360f, 1f, 1f);
            A_Button_Push = false;
        }

        if(Input.GetKey("joystick button 1"))
        {
            ABXY_Image[1].color = Color.HSVToRGB(0 / 360f, 1f, 0.5f);
            B_Button_Push = true;
        }
        else
        {
            ABXY_Image[1].color = Color.HSVToRGB(0 / 360f, 1f, 1f);
            B_Button_Push = false;
        }

        if(Input.GetKey("joystick button 2"))
        {
            ABXY_Image[2].color = Color.HSVToRGB(240 / 360f, 1f, 0.5f);
            X_Button_Push = true;
        }
        else
        {
            ABXY_Image[2].color = Color.HSVToRGB(240 / 360f, 1f, 1f);
            X_Button_Push = false;
        }

        if(Input.GetKey("joystick button 3"))
        {
            ABXY_Image[3].color = Color.HSVToRGB(60 / 360f, 1f, 0.5f);
            Y_Button_Push = true;
        }
        else
        {
            ABXY_Image[3].color = Color.HSVToRGB(60 / 360f, 1f, 1f);
            Y_Button_Push = false;
        }
    }
    private void Behind_Button()
    {       
        // Buttons 4 and 5 drive LB and RB, and buttons 6 and 7 in Menu_Button drive BACK and
        // START. All four use the grey-on-press tint.
        if(Input.GetKey("joystick button 4"))
        {
            Behind_Image[0].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            LB_Button_Push = true;
        }
        else
        {
            Behind_Image[0].color = new Color(1f, 1f, 1f, 1f);
            LB_Button_Push = false;
        }

        if(Input.GetKey("joystick button 5"))
        {
            Behind_Image[1].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            RB_Button_Push = true;
        }
        else
        {
            Behind_Image[1].color = new Color(1f, 1f, 1f, 1f);
            RB_Button_Push = false;
        }    
    }

    private void Menu_Button()
    {        
        if(Input.GetKey("joystick button 6"))
        {
            Menu_Image[0].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            Back_Button_Push = true;
        }
        else
        {
            Menu_Image[0].color = new Color(1f, 1f, 1f, 1f);
            Back_Button_Push = false;
        }

        if(Input.GetKey("joystick button 7"))
        {
            Menu_Image[1].color = new Color(0.5f, 0.5f, 0.5f, 1f);
            Start_Button_Push = true;
        }
        else
        {
            Menu_Image[1].color = new Color(1f, 1f, 1f, 1f);
            Start_Button_Push = false;
        }
    }

    /// <summary>
    /// Each call reads its own inputs and writes only its own fields and images, so their order
    /// does not change the result.
    /// </summary>
    void Update()
    {
        // 左スティック
        L_Stick();

        // 右スティック
        R_Stick();

        // 十字キー
        D_Pad();

        // メニューボタン(back/start)
        Menu_Button();

        // トリガーボタン
        Trigger();

        // ABXYボタン
        ABXY_Button();

        // 後ろのボタン
        Behind_Button();
        
    }
}
