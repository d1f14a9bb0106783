/*
 * Button hook that plays the background track with the clicked id through an assigned
 * Audio_Player.
 */
using UnityEngine;

public class BGM_Test : MonoBehaviour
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
        Audio.BGM_Play(id);
    }
}
