/*
 * Publishes the player's position in a static field for fireballs to aim at. The arrow keys turn
 * the sprite, S plays a random attack animation, and a fireball that reaches the player counts as
 * a miss.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Animator animator;

    private bool isPunching;
    private bool isKicking;
    private bool isLowKicking;

    public ScoreKeeper ScoreKeeper;

    public static Vector3 pos;

    private SpriteRenderer sr;

    private void Start()
    {
       sr= GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        pos = gameObject.transform.position;
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // A flipX of true means facing left, and Ring compares it with each ring's side.
            sr.flipX = true;
            animator.Play("PlayerIdle");
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            sr.flipX = false;
            animator.Play("PlayerIdle");

        }
        if(Input.GetKeyDown(KeyCode.S))
        {
            // The integer Range excludes 3, so each of the three attacks is equally likely.
            int randomNumber = Random.Range(0, 3);
            if (randomNumber == 0) { 
                animator.Play("Player_Kick"); }
            if (randomNumber == 1)
                animator.Play("Player_Punch");
            if (randomNumber == 2)
                animator.Play("Player_LowKick");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Instantiate names copies "<prefab name>(Clone)", so this matches only spawned copies of
        // a prefab named Fireball.
        if(collision.gameObject.name== "Fireball(Clone)")
        {

            Destroy(collision.gameObject);
            StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.miss));
        }
    }

}
