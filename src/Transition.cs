/*
 * Plays a scene change as a full-screen fade. transition picks a random colour pair for the Shape
 * fill and fades the image to opaque. After a wait it loads the named scene, then fades back to
 * clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Shapes2D;

public class Transition : MonoBehaviour
{
    [System.Serializable]
    private class GradientColor
    {
        public Color fillColor = Color.white;
        public Color fillColor2 = Color.black;

        private GradientColor()
        {
        }
    }

    private Image image;
    private Shape shape;

    [Header("フェードイン時間"), SerializeField]
    private float fadeInTime = 1f;
    [Header("待機時間"), SerializeField]
    private float duration = 1f;
    [Header("フェードアウト時間"), SerializeField]
    private float fadeOutTime = 1f;

    [SerializeField] private List<GradientColor> gradientColors = new List<GradientColor>();

    void Start()
    {
        image = GetComponent<Image>();
        shape = GetComponent<Shape>();
    }

    public void transition(string name)
    {
        // gradientColors needs at least one entry. The integer Random.Range excludes its upper
        // bound, so any index from 0 to Count - 1 can be picked.
        int ranNum = Random.Range(0, gradientColors.Count);
        shape.settings.fillColor = gradientColors[ranNum].fillColor;
        shape.settings.fillColor2 = gradientColors[ranNum].fillColor2;
        FadeOut(name);
    }
    
    private void FadeOut(string name)
    {
        // The wait and the load start only when the fade to opaque completes, so the screen is
        // covered when the scene changes.
        image.DOFade(1, fadeOutTime).OnComplete(() =>
        {
            StartCoroutine(FadeIn(name));
        });
    }

    public IEnumerator FadeIn(string name)
    {
        yield return new WaitForSeconds(duration);
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        image.DOFade(0, fadeInTime);
    }
}
