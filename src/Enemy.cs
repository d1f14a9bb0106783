/*
 * Moves an enemy toward the player, attacks when close and bounces back to its spawn point, and
 * holds a queue of command sequences shown as icons above it. MagicCommandManager passes entered
 * commands to checkCommand; a matching prefix is consumed, and once every sequence is used up the
 * enemy destroys itself. Each frame the picture child turns to face the player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
    [SerializeField] private float speed = 1;
    [SerializeField] private int power = 10;
    private Rigidbody Rig;
    private GameObject player;
    private CharacterManager characterManager;
    private Vector3 charaImageOriginalScale = new Vector3();
    private bool isWithRightSide = true;
    private bool isBouncing = false;
    [SerializeField] private GameObject[] commandIcon = new GameObject[8];
    /// <summary>
    /// Pending sequences; only the first is shown and matched, and Start needs at least one.
    /// </summary>
    [SerializeField] private List<CommandSet> myCommands = new List<CommandSet>();
    [SerializeField] private List<GameObject> commandIconList = new List<GameObject>();
    private GameObject charaImage;
    [SerializeField] private Transform commandIconParent;
    Vector3 respawnPoint = new Vector3();
    Vector3 originSize = new Vector3();

    // Start is called before the first frame update
    void Start()
    {
        respawnPoint = this.transform.position;
        originSize = this.transform.localScale;
        Rig = GetComponent<Rigidbody>();
        player = GameObject.FindGameObjectWithTag("Player");
        characterManager = player.GetComponent<CharacterManager>();
        // The second child is expected to hold the enemy's Image.
        charaImage = transform.GetChild(1).gameObject;
        charaImageOriginalScale = charaImage.transform.localScale;
        Vector2 spriteSize = charaImage.GetComponent<Image>().sprite.bounds.size;
        Vector2 changeScale = charaImage.GetComponent<RectTransform>().sizeDelta;
        // Keeps the set width and derives height from the sprite's aspect, e.g. width 100 with a
        // 50 by 200 sprite gives height 400.
        Vector2 newSizeDelta = new Vector2(changeScale.x, changeScale.x * spriteSize.y / spriteSize.x);
        charaImage.GetComponent<RectTransform>().sizeDelta = newSizeDelta;
        updateCommandIcon(myCommands[0].command);
    }


    private void updateCommandIcon(List<commandType> command)
    {
        foreach(GameObject item in commandIconList) {
            Destroy(item);
        }
        commandIconList = new List<GameObject>();
        // Icons sit 48 units apart, centred on the parent. For 3 commands the offsets are -48, 0,
        // 48; for 4, integer division gives -2 to 1, so -96 to 48, and the extra 24 shifts them to
        // -72 to 72.
        float evenCountOffset = command.Count % 2 == 0 ? 24 : 0;
        for(int i = 0; i < command.Count; i++) {
            Vector3 pos = new Vector3(commandIconParent.position.x + 48 * (i - command.Count / 2) + evenCountOffset, commandIconParent.position.y, commandIconParent.position.z);
            GameObject gen = Instantiate(commandIcon[(int)command[i]], pos, Quaternion.identity, commandIconParent);
            gen.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            commandIconList.Add(gen);
        }
    }


    private void destroy()
    {
        Destroy(this.gameObject);
    }
    public bool checkCommand(List<commandType> activateCommand)
    {
        // Input longer than the remaining sequence cannot be a prefix, and GetRange would throw.
        if (activateCommand.Count > myCommands[0].command.Count) {            //こちらに入ったCommandが長い場合はfalse
            return false;
        }
        else if (myCommands[0].command.GetRange(0, activateCommand.Count).SequenceEqual(activateCommand)) {

            // Reached when the input equals the start of the current sequence; an empty input
            // matches and consumes nothing.
            Debug.Log("コマンドがマッチしました。");

            //自分のコマンドから余分なコマンドを消去する　{}
            List<commandType> remainingCommand = myCommands[0].command.GetRange(activateCommand.Count, myCommands[0].command.Count - activateCommand.Count);
            // Keeps the unmatched tail, e.g. A, B, Up with input A, B leaves Up.
            myCommands[0].setCommand(remainingCommand);
            this.transform.DOMove(respawnPoint, 1).SetEase(Ease.OutBounce);

            // A used-up sequence is dropped so the next becomes current; with none left the enemy
            // is destroyed and no icons are rebuilt.
            if (myCommands[0].command.Count == 0) {      //コマンドが無くなった場合
                myCommands.RemoveAt(0);
            }
            if (myCommands.Count == 0) {
                destroy();
                return true;
            }
            updateCommandIcon(myCommands[0].command);
            return true;
        }
        return false;
        
    }
    private void attack()
    {
        Debug.Log("攻撃しました。");
        characterManager.getDamage(this.power);
    }
    void FixedUpdate()
    {
        Vector3 distance = (player.transform.position - this.transform.position).normalized;
        Rig.velocity = speed * distance;
        
        // Within 50 units it attacks once; isBouncing blocks further attacks until the one-second
        // bounce back to spawn ends.
        if (!isBouncing && Vector3.Distance(player.transform.position, this.transform.position) <= 50f) {
            isBouncing = true;
            attack();
            this.transform.DOMove(respawnPoint, 1).SetEase(Ease.OutBounce).OnComplete(() => isBouncing = false);
        }
    }
    private void Update()
    {
        // The image mirrors when the enemy is left of the player; at equal x it keeps its original
        // facing.
        this.isWithRightSide = this.transform.position.x >= player.transform.position.x;
       
        charaImage.transform.localScale = new Vector3(this.charaImageOriginalScale.x * (this.isWithRightSide ? 1 : -1), this.charaImageOriginalScale.y, this.charaImageOriginalScale.z);
    }

    [System.Serializable]
    private class CommandSet
    {
        public List<commandType> command;

        public void setCommand(List<commandType> newList)
        {
            this.command = newList;
        }
    }
}
