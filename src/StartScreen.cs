/*
 * Shows the last game's score, read from ScoreKeeper's static field. When StartGame is called, it
 * fades the sprite's "_Fade" value from 1 to 0 over two seconds and then loads SampleScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
    private Material material;
    private bool isDissolving;
    private float fade = 1f;
    public Text Score;
    
    private void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
        Score.text = "Score : " + ScoreKeeper.score.ToString();
    }
    private void Update()
    {
        if (isDissolving)
        {
            fade -= Time.deltaTime * 0.5f;

            if (fade <= 0f)
            {
                fade = 0f;
                isDissolving = false;
                
            }
            material.SetFloat("_Fade", fade);
        }
    }
    public void StartGame()
    {
        StartCoroutine(Game());
    }
    public IEnumerator Game()
    {
        isDissolving = true;
        // This wait matches the fade, since 1 at 0.5 per second takes 2 s, so the scene changes
        // just as the fade reaches 0.
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("SampleScene");
    }
    
    public void QuitGame()
    {
        Application.Quit();
    }
}
