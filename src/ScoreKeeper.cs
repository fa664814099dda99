/*
 * Keeps the score in a static field that survives scene loads, resets it in Start, and shows it
 * every frame. On request it flashes one feedback text for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreKeeper : MonoBehaviour
{
    public static int score;
    public Text early;
    public Text late;
    public Text miss;
    public Text perfect;
    public Text myScore;

    private void Start()
    {
        score = 0;
        early.gameObject.SetActive(false);
        late.gameObject.SetActive(false);
        miss.gameObject.SetActive(false);
        perfect.gameObject.SetActive(false);
    }

    private void Update()
    {
        print("Score = "+score.ToString());
        myScore.text = "Score : " + score.ToString();
    }

    /// <summary>
    /// This is static so Player and Ring can run it on themselves. A repeat within 0.5 s is hidden
    /// by the earlier run's timer.
    /// </summary>
    public static IEnumerator PrintText(Text text)
    {
        text.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        text.gameObject.SetActive(false);

    }
}
