using DG.Tweening;
using UnityEngine;
using Dordevel;

/// <summary>
/// Взрыв
/// </summary>
public class Explosion : MonoBehaviour
{
    [SerializeField] private AudioClip[] sounds;

    private Transform followTarget;

    [SerializeField] private float hideDelay = 2;

    private Tween hideTween;

    /// <summary>
    /// Показать
    /// </summary>
    public virtual void Show(Vector3 position)
    {
        transform.position = position;
        followTarget = null;
        SoundManager.Play(sounds, position, false);
        gameObject.SetActive(true);
        // Hides itself hideDelay seconds after the last Show; an earlier delayed hide is dropped.
        if (hideTween != null)
        {
            hideTween.Kill();
        }
        hideTween = DG.Tweening.DOVirtual.DelayedCall(hideDelay, Hide);
    }

    /// <summary>
    /// Показать
    /// </summary>
    public virtual void Show(Transform target, bool follow)
    {
        // Show(position) clears followTarget first, so following is only set when asked for.
        Show(target.position);
        if (follow)
        {
            followTarget = target;
        }
    }

    /// <summary>
    /// Спрятать
    /// </summary>
    public virtual void Hide()
    {
        // Unity's null check: the delayed call may fire after this object was destroyed.
        if (this != null)
        {
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        if (followTarget != null)
        {
            transform.position = followTarget.position;
        }
    }
}
