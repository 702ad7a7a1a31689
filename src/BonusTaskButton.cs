/*
 * Fires the Animator's "Click" trigger when Show is called; the Animator is fetched again on each
 * enable.
 */
using UnityEngine;

public class BonusTaskButton : MonoBehaviour
{
    private Animator animator;

    private void OnEnable()
    {
        animator = GetComponent<Animator>();      
    }

    public void Show()
    {
        animator.SetTrigger("Click");
    }
}
