/*
 * A barrier that, when hit, swaps its sprite for a particle burst and then deactivates itself.
 * OnEnable and Show restore the sprite. OnHit waits one particle duration through a DOTween
 * delayed call, then hides the object and the particles.
 */
using UnityEngine;
using DG.Tweening;
public class SmallBarrier : MonoBehaviour
{
    public ParticleSystem destroyPartile;
    public SpriteRenderer spriteRenderer;
    public void OnEnable()
    {
        spriteRenderer.enabled = true;
        destroyPartile.gameObject.SetActive(false);
    }
    public bool isActive()
    {
        return gameObject.activeSelf;
    }
    public void OnHit()
    {
        destroyPartile.gameObject.SetActive(true);
        spriteRenderer.enabled = false;
        // Waiting the particle system's duration lets one full cycle of the effect play before the
        // object is deactivated.
        DOVirtual.DelayedCall(destroyPartile.duration, () =>
        {
            Hide();
            destroyPartile.gameObject.SetActive(false);
        });
    }
    public void Show()
    {
        gameObject.SetActive(true);
        spriteRenderer.enabled = true;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void SetPositionX(float x)
    {
        this.transform.position = new Vector3(x, this.transform.position.y, 0);
    }
    public void SetPositionY(float y)
    {
        this.transform.localPosition = new Vector3(transform.localPosition.x, y, 0);
    }
    public Transform GetParent()
    {
        return this.transform.parent;
    }
}
