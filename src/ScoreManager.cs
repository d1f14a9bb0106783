using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private int score;

    void Start()
    {
        score = 0;
    }

    /// <summary>
    /// A negative variation lowers the score; nothing clamps it.
    /// </summary>
    public void changeScore(int variation)
    {
        score += variation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
