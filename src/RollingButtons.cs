/*
 * Toggles a panel in and out through the Animator float Move, which is set to 1 to show and -1 to
 * hide, starting hidden.
 */
using UnityEngine;

public class RollingButtons : MonoBehaviour
{

    private Animator animator;

    private bool isShowed;

    private void Start()
    {
        animator = GetComponent<Animator>();
        isShowed = false;
    }

    public void Roll()
    {
        if (isShowed)
        {
            animator.SetFloat("Move", -1);
        }
        else
        {
            animator.SetFloat("Move", 1);
        }
        isShowed = !isShowed;
    }
}
