/*
 * Counts a song timer down from 125 seconds and, in one coroutine, spawns fireballs at random
 * spawn points in phases chosen by the time left, each phase with its own beat gap. Each phase
 * loop checks the timer only at its top, so a pass that began above a boundary finishes after
 * crossing it. Past the song's end it calls ReverseDissolve every frame and then loads the win
 * screen. Pausing freezes both the timer and the spawning through Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    //Spawn positions
    public List<GameObject> SpawnPoints = new List<GameObject>();
    private Vector3 spawnPos = new Vector3(0, 0, 0);
    public GameObject PausePanel;
    public float songTimer = 125;
    public AudioSource song;

    //FireBall Spawner
    public GameObject fireballPrefab;
    public GameObject player;
    private int spawnPosValue;
    /// <summary>
    /// Later phases overwrite this, so the first-phase value holds only until the slow loop ends.
    /// </summary>
    private float beatGap =2.243f; //dont change

    public Dissolve dissolve;

    private void Start()
    {
        // A new game starts at the first phase's speed, whatever the last game raised it to.
        Fireball.speed = 0.6f;
        StartCoroutine(SpawnFireball());
    }

    private void Update()
    {
        // This uses scaled delta time, so a timeScale of 0 during pause stops the countdown.
        songTimer -= Time.deltaTime;

        if (Input.GetMouseButtonDown(1))
        {
            print(songTimer);
        }
        // From -8.5 on, ReverseDissolve runs every frame. At 0.5 per second it takes fade from 1
        // to 0 in 2 s, inside the 2.5 s before the scene change at -11.
        if(songTimer<-8.5f)
        {
            print("dissolve");
            dissolve.ReverseDissolve();
        }
        if (songTimer < -11)
        {
            SceneManager.LoadScene("WinScreen");
        }
    }

    public void OnPauseButton()
    {
        // WaitForSeconds in SpawnFireball also runs on scaled time, so this halts spawning as well
        // as the timer.
        Time.timeScale = 0;
        PausePanel.SetActive(true);
        song.Pause();
    }
    public void OnResumeButton()
    {
        Time.timeScale = 1;
        PausePanel.SetActive(false);
        song.UnPause();
    }
    public void OnQuitButton()
    {
        // Time.timeScale is global and outlives scene loads, so quitting from pause must restore
        // it or the next scene starts frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("StartScreen");

    }
    IEnumerator SpawnFireball()
    {
        // first half

        while (songTimer > 108)
        {
            // Each pass takes 0.4 + 4 × 2.243 ≈ 9.37 s and spawns four fireballs. A pass that
            // starts at 108.5 runs to about 99.1.
            print("SLOW LOOP");
            yield return new WaitForSeconds(0.4f);
            yield return new WaitForSeconds(beatGap);
            // The integer Range excludes its upper bound, giving indices 0 to 13, so SpawnPoints
            // needs at least 14 entries.
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);
            print(spawnPosValue);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);


            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

        }
        //Second half
        while (songTimer > 72)
        {
            print("FAST LOOP");
            // Each pass waits 4 × 0.4 + 0.8 = 2.4 s for four fireballs, about one every 0.6 s.
            beatGap = 0.4f;
            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);


            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(0.8f);
        }

        //Song ending
        while (songTimer > 60)
        {
            print("SuperSlow LOOP");
            // Raised speed stays in effect for every later phase of this game; Start sets it back
            // for the next one.
            Fireball.speed = 1f;
            // Each pass is two 5 s gaps plus a zero-second wait, so it spawns two fireballs per 10
            // s.
            beatGap = 5f;
            yield return new WaitForSeconds(0);
            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);


        }
        // This phase runs until the timer passes 0, at 0.4 + 4 × 2.23 = 9.32 s per pass for four
        // fireballs. A pass started just above 0 keeps spawning into negative time while the
        // dissolve and scene change run.
        while (songTimer > 0)
        {
            beatGap = 2.23f;
            print("SLOW LOOP");
            yield return new WaitForSeconds(0.4f);
            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);
            print(spawnPosValue);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);


            yield return new WaitForSeconds(beatGap);
            spawnPosValue = Random.Range(0, 14);
            spawnPos = SpawnPoints[spawnPosValue].transform.position;
            Instantiate(fireballPrefab, spawnPos, Quaternion.identity);

        }
    }

}
