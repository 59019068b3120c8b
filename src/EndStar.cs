/*
 * Plays an end-screen star by firing the animator's "activate" trigger.
 */
using UnityEngine;

public class EndStar : MonoBehaviour
{
    public Animator animator;

    public void Show(bool isOn)
    {
        animator.SetTrigger("activate");
    }
}
