/*
 * Both Unity callbacks have empty bodies, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{

    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
