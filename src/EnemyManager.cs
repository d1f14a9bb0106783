/*
 * Runs a stage's enemy waves: it shows the stage title, spawns the first wave, then every interval
 * seconds counts objects tagged Enemy and spawns the next wave when none remain. Each Phase spends
 * its combinations one per wave and then spawns its bosses. Once every phase is spent and the
 * field is clear, it shows a clear label and moves on to the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class EnemyManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> enemies = new List<GameObject>();
    [SerializeField] private Transform canvas;
    [SerializeField] private Transform player;
    [SerializeField] private float interval = 4;
    [SerializeField] private List<Phase> phase = new List<Phase>();
    [SerializeField] private TextMeshProUGUI label;
    private float time = 0;
    private bool isCheckingEnemies = true;

    private void Start()
    {
        label.text = "";
        label.gameObject.SetActive(false);
        string index = string.Empty;
        // The title comes from the active scene name; any unlisted scene shows ERROR.
        switch (SceneManager.GetActiveScene().name) {
            case "PlayScene_A": { index = "第1ステージ"; break; }
            case "PlayScene_B": { index = "第2ステージ"; break; }
            case "PlayScene_C": { index = "最終ステージ"; break; }
            default: { index = "ERROR"; break; }
        }
        StartCoroutine(changeLabel("～ " + index + " ～"));
        player = GameObject.FindGameObjectWithTag("Player").transform;
        generateMonster();
    }


    private void generateEnemyObject(GameObject gameObject)
    {
        // Picks one of four screen edges (0 top, 1 bottom, 2 right, 3 left) and a random point
        // along it, in screen pixels.
        int position = Random.Range(0, 4);
        float width = 0;
        float height = 0;
        switch(position) {
            case 0: { width = Random.Range(0, Screen.width); height = Screen.height; break; }
            case 1: { width = Random.Range(0, Screen.width); height = 0; break; }
            case 2: { width = Screen.width; height = Random.Range(0, Screen.height); break; }
            case 3: { width = 0; height = Random.Range(0, Screen.height); break; }
        }
        Vector3 inst = new Vector3(width, height, 0);
        Instantiate(gameObject, inst, Quaternion.identity, canvas.transform);
    }
    private void generateMonster()
    {
        Debug.Log("generateMonsterが呼ばれました。");
        // Expects phase to be non-empty. A phase with no combinations left spawns its bosses and
        // is removed in the same call, so its bosses appear once.
        if (phase[0].combination.Count == 0) {        //ボス出現フェーズの場合 ボスを出現させながらフェーズを進める
            for (int i = 0; i < phase[0].boss.Length; i++) {
                generateEnemyObject(phase[0].boss[i]);
            }
            phase.RemoveAt(0);
            return;
            }
        // Otherwise the first combination spawns and is removed; the phase stays until a later
        // call finds it empty.
        for(int i = 0; i < phase[0].combination[0].enemies.Count; i++) {                   //通常の生成
                generateEnemyObject(phase[0].combination[0].enemies[i]);
        }

        phase[0].combination.RemoveAt(0);        
    }
    /// <summary>
    /// Fades in over 2 s, holds 2 s, fades out over 2 s and waits 2 s before hiding, about 8 s in
    /// all; the label always starts transparent.
    /// </summary>
    private IEnumerator changeLabel(string text)
    {
        label.gameObject.SetActive(true);
        label.text = text;
        Color c = label.color;
        label.color = new Color(c.r, c.g, c.b, 0);
        bool fadedIn = false;
        DOTween.ToAlpha(()=> label.color, color => label.color = color, 1, 2).OnComplete(() => fadedIn = true);
        // Polling the flag set by OnComplete makes the coroutine wait for each tween.
        while(!fadedIn) {
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        bool fadedOut = false;
        DOTween.ToAlpha(() => label.color, color => label.color = color, 0, 2).OnComplete(() => fadedOut = true);
        while (!fadedOut) {
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        label.gameObject.SetActive(false);
    }

    private void Update()
    {
        time += Time.deltaTime;
        // Enemies are counted only every interval seconds, so a cleared wave may wait up to that
        // long for the next.
        if (time >= interval && isCheckingEnemies) {
            Debug.Log("Enemyの数を確認します。");
            time = 0;
            GameObject[] list = GameObject.FindGameObjectsWithTag("Enemy");
            // Clearing needs no phases and no tagged enemies; isCheckingEnemies stops this branch
            // from running twice.
            if(phase.Count == 0 && list.Length == 0) {
                isCheckingEnemies = false;
                Debug.Log("ステージクリア！");
                StartCoroutine(goToScene());
                StartCoroutine(changeLabel("STAGE CLEAR"));
            }
            else if (list.Length == 0) {
                generateMonster();
            }
        }
    }

    [System.Serializable]
    private struct EnemyCombination                    //EnemyManagerの引数
    {
        public List<GameObject> enemies;
    }
    [System.Serializable]
    private struct Phase
    {
        public List<EnemyCombination> combination;
        public GameObject[] boss;
    }

    /// <summary>
    /// A leads to B, B to C, C to GameClear and anything else to TitleScene, after a 3 s wait.
    /// </summary>
    IEnumerator goToScene()
    {
        string next = string.Empty;
        Transition transition = GameObject.FindGameObjectWithTag("Transition").GetComponent<Transition>();
        switch (SceneManager.GetActiveScene().name) {
            case "PlayScene_A": { next = "PlayScene_B"; break; }
            case "PlayScene_B": { next = "PlayScene_C"; break; }
            case "PlayScene_C": { next = "GameClear"; break; }
            default: { next = "TitleScene"; break; }
            }
        yield return new WaitForSeconds(3f);
        transition.transition(next);
    }
}
