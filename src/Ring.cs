/*
 * Scores fireballs that the player strikes while they overlap this ring. Each ring is marked with
 * a timing colour and a side, and a hit counts only while the player is mid-attack and facing that
 * side. Update samples the player's animation and facing each frame for the trigger callback to
 * use. Red and green give 50 points with the early or late text, and blue gives 100 with perfect.
 */
using UnityEngine;

public class Ring : MonoBehaviour
{
    public bool isRed;
    public bool isBlue;
    public bool isGreen;
    public bool isLeft;
    public ScoreKeeper ScoreKeeper;
    public GameObject Fireball;

    public Player player;
    public bool state;
    public bool isplayerXLeft;
    private void Start()
    {
       
    }

    private void Update()
    {
        // This reads the layer 0 state and is true while idle, so false means one of the attack
        // animations is playing.
        state =player.animator.GetCurrentAnimatorStateInfo(0).IsName("PlayerIdle");
        isplayerXLeft = player.GetComponent<SpriteRenderer>().flipX;
    }

     private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Fireball(Clone)" && state==false)
        {
            print("collision");
            // A left ring needs flipX true, since the left arrow sets it, and a right ring needs
            // it false.
            if (isplayerXLeft == true && isLeft == true)
            {
                // Each colour flag is tested on its own, so a ring with two flags set adds both
                // awards.
                if (isRed == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 50;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.early));
                }
                if (isGreen == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 50;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.late));
                }
                if (isBlue == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 100;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.perfect));

                }
            }
            if (isplayerXLeft == false && isLeft == false)
            {
                if (isRed == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 50;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.early));
                }
                if (isGreen == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 50;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.late));

                }
                if (isBlue == true)
                {
                    Destroy(collision.gameObject);
                    ScoreKeeper.score += 100;
                    StartCoroutine(ScoreKeeper.PrintText(ScoreKeeper.perfect));

                }
            }

        }
    }
}
