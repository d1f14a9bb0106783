/*
 * Button hook that plays the sound effect with the clicked id through an assigned Audio_Player.
 */
using UnityEngine;

public class SE_Test : MonoBehaviour
{
    [SerializeField]
    private GameObject AudioPlayer = default;
    private Audio_Player Audio = default;
    void Start()
    {
        Audio = AudioPlayer.GetComponent<Audio_Player>();
    }

    public void OnClick(int id) 
    { 
        Audio.SE_Play(id);
    }
}
