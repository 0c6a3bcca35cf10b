/*
 * Switches a drawbridge between its open and closed Animator triggers and moves its sprite behind
 * (sorting order -1) or in front (1) to match.
 */
using UnityEngine;

public class MyBridge : MonoBehaviour {

    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Init(false) has the same effect as OpenBridge and Init(true) the same as CloseBridge.
    /// </summary>
    public void Init(bool on)
    {
        if (on == false)
        {
            GetComponent<Animator>().SetTrigger("open");
            spriteRenderer.sortingOrder = -1;
        }
        else
        {
            GetComponent<Animator>().SetTrigger("close");
            spriteRenderer.sortingOrder = 1;
        }
    }

    public void OpenBridge()
    {
        GetComponent<Animator>().SetTrigger("open");
        spriteRenderer.sortingOrder = -1;
    }

    public void CloseBridge()
    {
        GetComponent<Animator>().SetTrigger("close");
        spriteRenderer.sortingOrder = 1;
    }
}
