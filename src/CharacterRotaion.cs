using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// The half-swings chain on completion, so the image rocks between +5 and -5 degrees about Z
/// without end.
/// </summary>
public class CharacterRotaion : MonoBehaviour
{
    private Image image;
    private Transform transform;

    private float range = 5;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        transform = GetComponent<Transform>();

        rotateImage_right();
    }

    private void rotateImage_right()
    {
        transform.DORotate(Vector3.forward * range, 1f).OnComplete(rotateImage_left);
    }
    private void rotateImage_left()
    {
        transform.DORotate(Vector3.forward * range * -1, 1f).OnComplete(rotateImage_right);
    }
    

    // Update is called once per frame
    void Update()
    {
        
    }
}
