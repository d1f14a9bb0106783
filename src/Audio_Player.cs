/*
 * Keeps one audio object alive across scene loads and plays background music or sound effects
 * picked by integer id from Inspector-filled tables. The first instance to wake becomes the shared
 * one.
 */
using UnityEngine;

public class Audio_Player : MonoBehaviour
{
    public static Audio_Player instance_Audio_Player;
    public AudioSource BGMSource;
    public AudioSource SESource;
    public BGM_Info[] BGM;
    public SE_Info[] SE;
    [System.Serializable]
    public struct BGM_Info
    {
        public int id;
        public AudioClip BGMClip;
        public float volume;
    }
    [System.Serializable]
    public struct SE_Info
    {
        public int id;
        public AudioClip SEClip;
        public float volume;
    }

    void Awake()
    {
        // Later copies, such as one created by reloading a scene, destroy themselves, so the first
        // object and its tables stay.
        if (instance_Audio_Player == null) {
            instance_Audio_Player = this;
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void BGM_Play(int serch_id)
    {
        // -1 marks no match; with repeated ids the first entry wins.
        int count = -1;
        for(int i=0; i<BGM.Length; i++) {
            if(BGM[i].id == serch_id) {
                count = i;
                break;
            }
        }
        if(count == -1) {
            Debug.Log("BGMが存在しません");
            return;
        }
        // Assigning the clip and calling Play replaces any track already running.
        BGMSource.clip = BGM[count].BGMClip;
        BGMSource.volume = BGM[count].volume;
        BGMSource.Play();
    }

    public void SE_Play(int serch_id)
    {
        int count = -1;
        for (int i = 0; i < SE.Length; i++) {
            Debug.Log("!");
            if (SE[i].id == serch_id) {
                count = i;
                break;
            }
        }
        if (count == -1) {
            Debug.Log("SEが存在しません");
            return;
        }
        // PlayOneShot lets effects overlap, while the volume is set on the shared source.
        SESource.volume = SE[count].volume;
        SESource.PlayOneShot(SE[count].SEClip);
    }
}
