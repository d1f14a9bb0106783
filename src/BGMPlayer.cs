using UnityEngine;

public class BGMPlayer : MonoBehaviour
{
    [SerializeField] private int bgmID = 0;
    private Audio_Player audio_Player;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named "AudioManager" that carries an Audio_Player.
        audio_Player = GameObject.Find("AudioManager").GetComponent<Audio_Player>();
        audio_Player.BGM_Play(bgmID);
    }
}
