/*
 * A spawned projectile that fades in through its material's "_Fade" value. After 1.2 seconds it
 * launches in a straight line toward the player position that Player.pos held on that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fireball : MonoBehaviour
{
    private Rigidbody2D rb;
    private Vector3 direction;
    /// <summary>
    /// Static, so changing it affects every fireball spawned afterwards, until GameManager sets it
    /// back when the level loads.
    /// </summary>
    public static float speed = 0.6f;
    private Material material;
    private bool isDissolving;
    private float fade;
    public Ring ring;

    private void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(Shoot());
    }
    private void Update()
    {
        if (isDissolving)
        {
            fade += Time.deltaTime * 0.5f;

            if (fade >= 1f)
            {
                fade = 1f;
                isDissolving = false;
            }
            material.SetFloat("_Fade", fade);
        }
    }
    IEnumerator Shoot()
    {
        isDissolving = true;
        yield return new WaitForSeconds(1.2f);
        // The direction is not normalized, so velocity grows with distance and every fireball
        // reaches the aimed point in 1/speed seconds: about 1.67 s at 0.6 and 1 s at 1. Speed is
        // read here at launch, not at spawn.
        direction = -transform.position + Player.pos;
        rb.velocity = direction * speed;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
