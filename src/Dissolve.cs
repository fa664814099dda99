/*
 * Drives a sprite's dissolve effect by feeding a 0-to-1 value into its material's "_Fade"
 * property. The value rises by itself from Start and falls only while something calls
 * ReverseDissolve every frame.
 */
using UnityEngine;

public class Dissolve : MonoBehaviour
{
    private Material material;
    private bool isDissolving;
    private float fade;

    private void Start()
    {
        material = GetComponent<SpriteRenderer>().material;
        isDissolving = true;
    }

    private void Update()
    {
        if (isDissolving)
        {
            // At 0.5 per second, going from 0 to 1 takes two seconds.
            fade += Time.deltaTime * 0.5f;

            if (fade >= 1f)
            {
                fade = 1f;
                isDissolving = false;
            }
            material.SetFloat("_Fade", fade);
        }
    }
    public void ReverseDissolve()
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
